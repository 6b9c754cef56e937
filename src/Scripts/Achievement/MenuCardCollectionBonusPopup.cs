/*
 * Shows the popup announcing the reward for completing a page of the card collection. Open
 * activates the popup, plays its alpha and scale tweens forward, looks up that page's bonus in
 * master data and fills the icon and labels. Close plays the same tweens in reverse. OnTweenFinich
 * runs after a tween ends and uses the background tween's direction to tell a finished close from
 * a finished open. BackButtonClick ignores input while either animation is still running.
 */
using UnityEngine;

public class MenuCardCollectionBonusPopup : MonoBehaviour {

	public GameObject contextsRoot;
	public GameObject Background;

	public UILabel PageNumMessageLabel;
	public UILabel GetItemNumLabel;
	public UISprite GetItemSprite;

	public AudioClip SeOpen;
	public AudioClip SeClose;

	public EventDelegate OnClose;

	/// <summary>
	/// True from Open until the opening tween finishes, and false again from then on; isClose works
	/// the same way for the closing tween.
	/// </summary>
	protected bool isOpen = false;
	protected bool isClose = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Open( int bonusPageNum )
	{
		isOpen = true;
		contextsRoot.SetActive(true);
		Background.SetActive(true);
		
		Background.GetComponent<TweenAlpha>().PlayForward();
		contextsRoot.GetComponent<TweenScale>().PlayForward();
		contextsRoot.GetComponent<TweenAlpha>().PlayForward();

		
		// ページ完成報酬個数.
		MasterTreasureCompleteBonus.Detail data = 
			SingletonMonoBehaviour<MasterData> .Instance.treasureCompleteBonus.FindPage(bonusPageNum);
		
		string bonusItemNum                               = data.bonusNum.ToString();
		string SpriteName = string.Empty;
		
		// A bonus type not listed here leaves SpriteName empty, so the icon sprite is cleared.
		switch( data.bonusType )
		{
		case MasterTreasureCompleteBonus.TREASURE_BONUS_TYPE.COIN:
			SpriteName = "message_icon_coin";
			break;
		case MasterTreasureCompleteBonus.TREASURE_BONUS_TYPE.TUNA:
			SpriteName = "message_icon_goldtuna";
			break;
		case MasterTreasureCompleteBonus.TREASURE_BONUS_TYPE.ITEM_ATK_UP:
			SpriteName = "message_icon_item03";
			break;
		case MasterTreasureCompleteBonus.TREASURE_BONUS_TYPE.ITEM_COIN_UP:
			SpriteName = "message_icon_item04";
			break;
		case MasterTreasureCompleteBonus.TREASURE_BONUS_TYPE.ITEM_NEKO_PLUS:
			SpriteName = "message_icon_item01";
			break;
		case MasterTreasureCompleteBonus.TREASURE_BONUS_TYPE.ITEM_SCORE_UP:
			SpriteName = "message_icon_item02";
			break;
		}
		GetItemSprite.spriteName = SpriteName;


		
		
		PageNumMessageLabel.text  = string.Format( "カード図鑑  {0}ページ目", bonusPageNum );
		GetItemNumLabel.text      = string.Format( "{0}", bonusItemNum );
		
		TinyAudio.PlaySE(SeOpen);
	}
	
	public void Close()
	{
		isClose = true;

		// 全ての部品にてぃんである。

		contextsRoot.GetComponent<TweenAlpha>().PlayReverse();
		contextsRoot.GetComponent<TweenScale>().PlayReverse();
		
		Background.GetComponent<TweenAlpha>().PlayReverse();
	}
	
	/// <summary>
	/// A Reverse direction on the background alpha tween means the close animation ended; any other
	/// direction means the open animation ended.
	/// </summary>
	public void OnTweenFinich()
	{
		// 背景のAlphaでチェックする
		if( Background.GetComponent<TweenAlpha>().direction == AnimationOrTween.Direction.Reverse )
		{
			//ゲームオブジェクトを非表示に戻す
			contextsRoot.SetActive(false);
			Background.SetActive(false);		
			isClose = false;
			// OnClose runs only after the objects are hidden, so the owner can safely re-enable
			// its own input.
			OnClose.Execute();
		}
		else
		{
			isOpen = false;
		}
	}
	
	public void BackButtonClick()
	{
		// Either flag set means a tween is still playing, so a second Close or sound is
		// suppressed.
		if( isOpen ) { return; }
		if( isClose ) { return; }

		Close();
		TinyAudio.PlaySE(SeClose);
	}
}
