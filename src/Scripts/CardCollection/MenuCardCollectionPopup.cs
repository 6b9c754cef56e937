/*
 * Shows the detail popup for one collection card. Open fills the number, body image, name, caption
 * and rarity icon from master data, then plays the open tweens. Close reverses them, and
 * OnTweenFinish uses the background tween's direction to either hide the popup and run OnClose or
 * end the open state. BackButtonClick is ignored while either tween is running.
 */
using UnityEngine;

public class MenuCardCollectionPopup : MonoBehaviour {

	public GameObject contextsRoot;
	public GameObject Background;
	
	public UITexture collectionChara;
	public UILabel nameLabel;
	public UILabel caption;
	public UILabel no;
	public UISprite rare;

	public EventDelegate OnClose;

	public AudioClip SeOpen;
	public AudioClip SeClose;
	
	protected bool isCloseState = false;
	protected bool isOpenState = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Open( int collectionId , bool IsNewFalgDown )
	{
		int OpenFlag = 0;

		// 敵のキャラを表示する
		contextsRoot.SetActive(true);
		Background.SetActive(true);

		no.text = string.Format("No.{0}", collectionId );
		// The id is formatted to two digits, so card 3 loads collectioncard_body_03.
		collectionChara.mainTexture = Resources.Load( string.Format("Collection/CatIcon_Body/collectioncard_body_{0:00}", collectionId  ) ) as Texture2D;
		
		MasterCardCollection.Detail collectionCat = SingletonMonoBehaviour<MasterData>.Instance.CardCollection.FindID( collectionId );
		
		nameLabel.text = collectionCat.Name;
		caption.text   = collectionCat.Caption;

		// Rare values 0 to 2 pick a sprite; any other value leaves the sprite from the previous
		// card.
		OpenFlag = (int)collectionCat.Rare;
		switch ( OpenFlag )
		{
		case 0:
			rare.spriteName = "icon_rarity_normal";
			break;
		case 1:
			rare.spriteName = "icon_rarity_rare";
			break;
		case 2:
			rare.spriteName = "icon_rarity_superrare";
			break;
		}

		
		Background.GetComponent<TweenAlpha>().PlayForward();
		contextsRoot.GetComponent<TweenScale>().PlayForward();
		contextsRoot.GetComponent<TweenAlpha>().PlayForward();
		
		TinyAudio.PlaySE(SeOpen);
		isOpenState = true;
	}
	
	public void Close()
	{
		contextsRoot.GetComponent<TweenScale>().PlayReverse();
		contextsRoot.GetComponent<TweenAlpha>().PlayReverse ();

		Background.GetComponent<TweenAlpha>().PlayReverse();

		isCloseState = true;
	}
	
	public void OnTweenFinich()
	{
		// Reverse on the background alpha tween marks the end of closing; OnClose then lets the
		// collection screen redraw and unblock input.
		if( Background.GetComponent<TweenAlpha>().direction == AnimationOrTween.Direction.Reverse )
		{
			contextsRoot.SetActive(false);
			Background.SetActive(false);		
			isCloseState = false;
			
			OnClose.Execute();
		}
		else
		{
			isOpenState = false;
		}
	}
	
	public void BackButtonClick()
	{
		if( isCloseState ) { return; }
		// Both flags are cleared only by OnTweenFinish, so input is blocked until an animation
		// completes.
		if( isOpenState  ) { return; }
		
		Close();
		TinyAudio.PlaySE(SeClose);
	}
}
