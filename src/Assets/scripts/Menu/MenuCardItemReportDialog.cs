/*
 * Info dialog showing a card item's bonus at the user's current level. Open creates the icon
 * sprite once, plays the fade and scale tweens forward, and picks the rank background and icon. It
 * then fills the stat name and value labels; card 20 instead lists three entries taken from master
 * IDs 1001 to 1003. OK refreshes the list page and plays the tweens in reverse. When the reverse
 * tween finishes, the dialog releases the list's buttons, disables the tweens, deactivates itself
 * and runs OnClose.
 */
using UnityEngine;
using static ZDatabase;

public class MenuCardItemReportDialog : MonoBehaviour {
	[SerializeField]
	MenuCardItemListPageManager	mCardItemList;
	[SerializeField]
	UILabel		afterStateLabel;
	[SerializeField]
	UILabel		stateNameLabel;
	[SerializeField]
	UISprite	rareRankBg;
	
	UISprite	ItemCardItem;

	protected	TweenAlpha		alphaTween;		//アルファトゥイーン（半透明黒）
	protected	TweenScale		scaleTween;		//スケールトゥイーン（ウインドウ）

	protected	int				cardItemID;	//カードアイテムID
	public	EventDelegate	OnClose;
	
	public AudioClip			SeDecided;
	public AudioClip			SeOpen;
	public AudioClip			SeClose;

	protected	bool			isNextDialog;	// 確認ダイアログからダイアログに移ったかどうか
	
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	}

	
	/// <summary>
	/// カードアイテム情報ウインドウを開く
	/// </summary>
	/// <param name="cardID">開くカードアイテムID</param>
	public void Open(int cardID) {

		LoadCardItemImageSprite ();

		//自身のオブジェクトを有効化
		gameObject.SetActive(true);
		cardItemID = cardID;
		
		//トゥイーンコンポーネントを取得		
		alphaTween = gameObject.GetComponent<TweenAlpha>();
		scaleTween = gameObject.GetComponent<TweenScale>();
		
		//トゥイーンコンポーネントを有効化
		alphaTween.enabled = true;
		scaleTween.enabled = true;
		
		//フォワードアニメーションを再生する
		alphaTween.PlayForward();
		
		//スケールトゥイーンコンポーネントを有効化
		scaleTween.enabled = true;
		//フォワードアニメーションを再生する
		scaleTween.PlayForward();
		
		//SEを鳴らす
		TinyAudio.PlaySE(SeOpen);
				
		//カードアイテムデータを取得
		MasterCardItem.Detail data = SingletonMonoBehaviour<MasterData>.Instance.CardItems.FindID(cardItemID);
		UserCardItemData.Detail itemData= SingletonMonoBehaviour<Global>.Instance.User.CardItems.Details[cardItemID];
		
		switch(data.Rank){
		case 1:
			rareRankBg.spriteName = "itemcard_bg_normal";
			break;
		case 2:
			rareRankBg.spriteName = "itemcard_bg_rare";
			break;
		case 3:
			rareRankBg.spriteName = "itemcard_bg_superrare";
			break;
		}
		ItemCardItem.spriteName = "itemcard_icon_" + cardItemID.ToString("00");
		
		// UpNum is indexed by level − 1, so the user's level must be at least 1: level 1 reads
		// UpNum[0].
		float addParam = data.UpNum[itemData.Level - 1];
		
		switch(cardID){
		case 20:	//オールアップ
			afterStateLabel.text = string.Empty;
			stateNameLabel.text = string.Empty;
			string br = "\n";
			
			// br is cleared on the last pass, so the three lines are joined by two newlines and
			// the text has no trailing newline.
			for(int i=0;i<3;i++){
				if(i == 2){
					br = string.Empty;
				}
				data = SingletonMonoBehaviour<MasterData>.Instance.CardItems.FindID(1001 + i);
				// The level of card 20 selects the value in each of the three master entries.
				addParam = data.UpNum[itemData.Level - 1];
				
				afterStateLabel.text += data.CardType + addParam.ToString() + data.NumType + br;
				stateNameLabel.text += data.CardTypeName +  br;
			}
			break;
		default:
			//装着練習生補正値
			stateNameLabel.text = data.CardTypeName;
			//最後の文字列を修正
			afterStateLabel.text = data.CardType + addParam.ToString() + data.NumType;
			break;
		}
	}
	
	void LoadCardItemImageSprite(){
		
		// Reuses the sprite created on an earlier Open, so opening the dialog again does not add
		// another icon.
		if(ItemCardItem != null){
			return;
		}
		
		GameObject equipItemImageObject = Resources.Load ("Menu/CardItemImage") as GameObject;
		
		GameObject object2 = GameObject.Instantiate (equipItemImageObject) as GameObject;
		object2.transform.parent = rareRankBg.transform;
		object2.transform.localPosition = Vector3.zero;
		object2.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		object2.name = "CardItemImage";
		
		ItemCardItem = object2.GetComponent<UISprite>();
		ItemCardItem.depth = 21;
		ItemCardItem.SetDimensions(91,87);
	}
	
	/// <summary>
	/// カードアイテム情報ウインドウを閉じる
	/// </summary>
	public void Close() {
		//リバースアニメーションを再生する
		alphaTween.PlayReverse();
		scaleTween.PlayReverse();
	}
	
	/// <summary>
	/// OKボタンが押された時の処理
	/// </summary>
	public void OnButtonClickOK()
	{
		//カードリストを更新
		mCardItemList.UpdateListPage ();



		//ウインドウを閉じる
		Close();
		// The close sound starts after the reverse tweens have begun.
		TinyAudio.PlaySE(SeClose);
	}

	/// <summary>
	/// アニメーションが終了した時の処理
	/// </summary>
	public void OnTweenFinish() {
		// Only the end of the reverse (closing) animation tears the dialog down; the end of the
		// forward animation does nothing.
		if(alphaTween.direction == AnimationOrTween.Direction.Reverse) {
			
			//ボタンを解除
			mCardItemList.HoldButton (false);
			
			//トゥイーンコンポーネントを無効化
			scaleTween.enabled = false;
			alphaTween.enabled = false;
			
			//親を無効化
			gameObject.SetActive(false);

			// 閉じる時の処理を実行
			OnClose.Execute ();
		}
		else {
		}
	}
}
