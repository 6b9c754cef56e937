/*
 * Displays one trick row: the Id setter fills its labels from master data, and IsClear switches
 * its plate sprite and caption color.
 */
using UnityEngine;

public class MenuTrickDetail : MonoBehaviour 
{
	private int id;
	
	/// <summary> Colors </summary>
	public Color OpenFontColor;
	public Color CloseFontColor;

	/// <summary> Controll Components Variables </summary>
	public UILabel LabelId;
	public UILabel LabelCaption;
	public UISprite PlateSprite;
	
	private bool isClear;


	public int Id
	{ 
		get {  return id; }
		set 
		{
			id = value;
	
			// Id indexes the master trick details. The label shows that entry's Id padded to three
			// digits, so 7 becomes 007.
			LabelId.text = SingletonMonoBehaviour<MasterData>.Instance.Trick.Details[id].Id.ToString ("D3");
			LabelCaption.text = SingletonMonoBehaviour<MasterData>.Instance.Trick.Details[id].Caption;
		}
	}
	
	public bool IsClear
	{
		get {  return isClear; }
		set 
		{
			isClear = value;
			
			if (value == true) 
			{
				PlateSprite.spriteName = "urawaza_plate01";
				LabelCaption.color = OpenFontColor;
			}
			else 
			{
				PlateSprite.spriteName = "urawaza_plate02";	
				LabelCaption.color = CloseFontColor;	
			}
				
		}
	}

	[ContextMenu ("Reset State")]
	public void ResetPosition() 
	{
		IsClear = false;
	}
}
