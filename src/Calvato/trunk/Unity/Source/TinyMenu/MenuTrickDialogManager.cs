/*
 * Runs the trick list dialog. On the first finished open it builds one MenuTrickDetail row per
 * master trick under the grid, then lays out the grid and resets the scroll. The scroll view and
 * bar are hidden while the dialog animates and shown once opening ends.
 */
using UnityEngine;

public class MenuTrickDialogManager : MenuBaseDialog 
{
	public GameObject ScrollView;
	public GameObject ScrollViewGrid;
	public GameObject ScrollBar;
	
	public GameObject RecourceTrickDetail;

	private bool isFirstOpen;
	
	/// <summary> Unity3D Default Method </summary>
	private void Start () 
	{
		// Rows are built on the first OnOpenFinish rather than here, and only once.
		isFirstOpen = true;
	}
	
	/// <summary> Trick詳細を生成 </summary>
	private void CreateTrickItems() 
	{
		int count = SingletonMonoBehaviour<MasterData>.Instance.Trick.Details.Length;

		for (int i = 0; i < count; i++) 
		{
			var obj = Instantiate(RecourceTrickDetail) as GameObject;
			
			obj.transform.parent = ScrollViewGrid.transform;
			obj.transform.Identify();
			// The index is padded to two digits in the name, so index 3 gives 03_TrickDetail.
			obj.name = i.ToString ("D2") + "_TrickDetail";
			
			var ctrl = obj.GetComponent<MenuTrickDetail>();
			
			ctrl.Id = i;
			
			//なしにしておく
			ctrl.IsClear = false;
			
			obj.SetActive(true);
		}	
		
	}
	
	/// <summary> Trick詳細 を状態を更新 </summary>
	private void UpdateTrickState() 
	{
		var ctrls = ScrollViewGrid.GetComponentsInChildren<MenuTrickDetail>();
		
		foreach (var ctrl in ctrls) 
		{
			//なしにしておく
			ctrl.IsClear = false;
		}
		
	}
	
	public override void Open ()
	{
		base.Open();
		
		// The scroll view and bar stay hidden during the open and close animations and appear
		// again in OnOpenFinish.
		ScrollView.SetActive(false);
		ScrollBar.SetActive(false);
		
	}
	
	public override void Close ()
	{
		base.Close();
		
		ScrollView.SetActive(false);
		ScrollBar.SetActive(false);
	}
	
	public override void OnOpenFinish()
	{
		base.OnOpenFinish();
		
		ScrollBar.SetActive(true);
		ScrollView.SetActive(true);
		
		if (isFirstOpen == true) 
		{
			CreateTrickItems();
			
			// 再設置
			var grid = ScrollViewGrid.GetComponent<UIGrid>();
			// After the rows are added, the grid is repositioned and the scroll view reset to its
			// start.
			grid.Reposition();
			
			var scrollView = ScrollView.GetComponent<UIScrollView>();
			scrollView.ResetPosition();
			
			isFirstOpen = false;
		}

	}


}
