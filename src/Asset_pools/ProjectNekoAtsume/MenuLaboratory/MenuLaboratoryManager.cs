/*
 * Runs the laboratory screen, where the player picks one of four card items, sees its current and
 * next bonus and price, and starts a level-up. The four select buttons toggle the choice through
 * SelectItem. SelectItem resets every button, level label and labware sprite, fills the detail
 * board for the chosen item and records it in selectItem. The level-up button disables the
 * contents and opens the confirm dialog. OnDialogClose re-enables the contents, redraws the same
 * selection and reports any network error that was flagged. Open and Close slide the contents in
 * and out, and the tween's finish callback hides the contents and unlocks the screen.
 */
using System.Text;
using UnityEngine;

// メインメニュー - 研究所
public class MenuLaboratoryManager : MonoBehaviour
{
	public MenuManager Manager;						// メインメニュー
	public GameObject  ContentsRoot;				// コンテンツルート
	public GameObject  ContentsDisable;				// コンテンツ非アクティブ化
	public GameObject  BoardItemDataRoot;			// レベルアップ前後データボードルート
	public MenuLaboratoryLevelupConfirmDialog LevelupConfirmDialog;	// レベルアップ確認ダイアログ
	public UILabel     ItemName;					// アイテム名
	public UILabel     ItemCaption;					// アイテム説明
	public UILabel     ItemCurrentLevel;			// アイテムレベル(現在)
	public UILabel     ItemCurrentPercent;			// アイテムレベル(現在)％
	public UILabel     ItemNextLevel;				// アイテムレベル(次)
	public UILabel     ItemNextPercent;				// アイテムレベル(次)％
	public GameObject  ItemNextLevelMax;			// アイテムレベル(次)MAX
	public UILabel     ItemLevelupPrice;			// アイテムレベルアップ金額
	public UISprite[]  ItemButtonSprite;			// 各アイテム ボタンスプライト
	public UISprite[]  ItemSpr;						// 各アイテム スプライト
	public GameObject  BoardItemDataLevelNormalRoot;// レベルアップ前後ルート
	public UISprite    CoinIconSpr;					// 必要なコインアイコンスプライト
	public UILabel[]   ItemCurrentLavels;			// 現在のレベル表示
	public GameObject[]ItemCurrentMaxLavels;		// 現在のレベル表示 ＭＡＸレベル表示
	public UILabel     ItemMaxLevel;				// アイテムレベル(MAX)
	public UILabel     ItemMaxPercent;				// アイテムレベル(MAX)％
	public GameObject  BoardItemDataLevelMaxRoot;	// マックスレベル表示ルート
	public GameObject  HelpMessage;					// ヘルプメッセージ
	public UILabel     HelpMessageHeadLabel;		// ヘルプメッセージ（見出し）
	public UILabel     HelpMessageBodyLabel;		// ヘルプメッセージ（本文）
	public GameObject  CursorHand;					// カーソルハンドルアニメ
	public GameObject  Hakase;						// 博士イラスト（新規の場合表示）
	public GameObject  MaxLevelMessage;				// 最大レベルメッセージ
	public GameObject  ButtonLevelUp;				// レベルアップボタン
	public UILabel     LabelLevelUp;				// レベルアップボタン
	public MenuContentsTweener ContentsPositionTweener;//コンテンツ位置移動トゥイーナ

	public MenuLaboratoryNetworkManager menuLaboratoryNetworkManager;
	/// <summary>
	/// OnDialogClose reads this flag, shows a connection error when it is set, and then clears it.
	/// </summary>
	public bool  IsNetworkError;		// ネットワークエラー
	/// <summary>
	/// This picks which status OnDialogClose reports: the server's return status when true,
	/// otherwise the connection status.
	/// </summary>
	public bool  IsNetworkErrorGetResponse;	// レスポンスが得られた

	// Work
	protected MasterCardItem.TYPE selectItem;
	protected int                 TmpArg;

	// サウンド
	public AudioClip SeOpen;
	public AudioClip SeDecided;
	public AudioClip SeFormback;

	// 左から中央へスライドさせる
	protected void LeftIn()
	{
		Debug.Log( "this.ContentsPositionTweener.RightToCenter()" );
		ContentsPositionTweener.LeftToCenter();
	}

	// 中央から左へスライドさせます
	protected void LeftOut()
	{
		Debug.Log( "this.ContentsPositionTweener.CenterToRight()" );
		ContentsPositionTweener.CenterToLeft();
	}

	// 位置移動が終わったとき 
	public void OnFinishContentsPositionTweener()
	{
		Debug.Log( "OnFinishContentsPositionTweener" );
		// The contents are hidden only after sliding out; after sliding in, only the screen unlock
		// runs.
		if( ContentsPositionTweener.Direction == MenuContentsTweener.TweenDirection.CenterToLeft ){
			// 見えないところまで行ったのでオフにする
			ContentsRoot.SetActive( false );
			ContentsDisable.SetActive( false );
		}
		else{
		}

		// スクリーンを触れるようにする
		Manager.ScreenUnlock();
	}

	// 関数
	void Start()
	{
		// Contents that start active in the scene are opened in the usual way.
		if( ContentsRoot.activeSelf ){
			Open();
		}
	}

	void Update()
	{
		// なし
	}

	// 開く
	public void Open()
	{
		ContentsDisable.SetActive( false );
		ContentsRoot.SetActive( true );
		// The screen starts with nothing selected, which shows the help message and the professor
		// illustration.
		SelectItem( MasterCardItem.TYPE.NONE );
		HelpMessageHeadLabel.text = ConstData.GetString( ConstData.CONST_STRING.LABORATORY_HELP_MESSAGE_HEAD );
		HelpMessageBodyLabel.text = ConstData.GetString( ConstData.CONST_STRING.LABORATORY_HELP_MESSAGE_BODY );
		menuLaboratoryNetworkManager.Init();
		LeftIn();
		TinyAudio.PlaySE( this.SeOpen );
	}

	// 閉じる
	public void Close()
	{
		Manager.ScreenLock();
		LeftOut();
	}

	// ダイアログ閉じる
	public void OnDialogClose()
	{
		ContentsDisable.SetActive( false );
		LevelupConfirmDialog.gameObject.SetActive( false );
		// Redrawing the same item refreshes the levels, bonuses and price after a level-up.
		SelectItem( selectItem );

		// ネットワークエラー発生
		if( IsNetworkError ){
			Manager.MessageBox( MasterErrorMessage.MessageId.ConnectionError,
			                    (int)(IsNetworkErrorGetResponse ? menuLaboratoryNetworkManager.ReturnStatus : (uint)menuLaboratoryNetworkManager.Status) );
		}
		IsNetworkError = false;
	}

	// 戻るボタン押した
	public void OnBackButtonClick()
	{
		Manager.PreviousMenuOpen();
		TinyAudio.PlaySE( this.SeFormback );
	}

	// レベルアップボタンを押した
	public void OnButtonLevelup()
	{
		ContentsDisable.SetActive( true );
		LevelupConfirmDialog.Open( selectItem );
	}

	/* 選択アイテムボタンイベント */
	// 1つめ
	public void OnButtonSelectItem00()
	{
		// Tapping the selected item again clears the choice; the four handlers work the same way,
		// each for its own item.
		if( this.selectItem == MasterCardItem.TYPE.NEKO_PLUS )
			SelectItem( MasterCardItem.TYPE.NONE );
		else
			SelectItem( MasterCardItem.TYPE.NEKO_PLUS );
	}

	// 2つめ
	public void OnButtonSelectItem01()
	{
		if( this.selectItem == MasterCardItem.TYPE.SCORE_UP )
			SelectItem( MasterCardItem.TYPE.NONE );
		else
			SelectItem( MasterCardItem.TYPE.SCORE_UP );
	}

	// 3つめ
	public void OnButtonSelectItem02()
	{
		if( this.selectItem == MasterCardItem.TYPE.ATK_UP )
			SelectItem( MasterCardItem.TYPE.NONE );
		else
			SelectItem( MasterCardItem.TYPE.ATK_UP );
	}

	// 4つめ
	public void OnButtonSelectItem03()
	{
		if( this.selectItem == MasterCardItem.TYPE.COIN_UP )
			SelectItem( MasterCardItem.TYPE.NONE );
		else
			SelectItem( MasterCardItem.TYPE.COIN_UP );
	}

	// 指定アイテム情報表示（MasterCardItem.TYPE.NONE で表示解除）
	protected void SelectItem( MasterCardItem.TYPE item )
	{
		int index;

		// 全部の表示を消す
		for( index=0; index<4; index++ ){
			UILabel    label = ItemCurrentLavels[index];
			GameObject max = ItemCurrentMaxLavels[index];
			MasterCardItem.TYPE tmp_type = MasterCardItem.TYPE.NONE;
			switch( index ){
			case  0:
				tmp_type = MasterCardItem.TYPE.NEKO_PLUS;
				break;
			case  1:
				tmp_type = MasterCardItem.TYPE.SCORE_UP;
				break;
			case  2:
				tmp_type = MasterCardItem.TYPE.ATK_UP;
				break;
			case  3:
				tmp_type = MasterCardItem.TYPE.COIN_UP;
				break;
			}
			MasterCardItem.Detail tmp_id = SingletonMonoBehaviour<MasterData>.Instance.CardItems.FindID( (int)tmp_type );
			int tmp_max_level = tmp_id.MaxLevel;
			UserCardItemData.Detail tmp_uid = SingletonMonoBehaviour<Global>.Instance.User.CardItems.FindType( tmp_type );
			int tmp_user_level = tmp_uid.Level;

			// ラベル表示
			if( tmp_user_level >= tmp_max_level ){
				// マックスなので最大ラベルを表示
				label.gameObject.SetActive( false );
				max.gameObject.SetActive( true );
			}
			else{
				// {0,2} right-aligns the level in two characters, so level 5 becomes "Lv. 5".
				label.text = string.Format( "Lv.{0,2}", tmp_user_level );
				label.gameObject.SetActive( true );
				max.gameObject.SetActive( false );
			}

			// ボタン表示
			ItemButtonSprite[index].gameObject.SetActive( true );
			ItemButtonSprite[index].spriteName = "button_pink_choice";
		}

		// ユーザーのアイテムレベルを取得する
		UserCardItemData.Detail udata = SingletonMonoBehaviour<Global>.Instance.User.CardItems.FindType( item );
		// An item with no user entry, including NONE, counts as level 0.
		int ulevel = 0;
		if( udata != null ){
			ulevel = udata.Level;	// レベル
		}

		// 研究所の装置のスプライトの切り替え
		// 全部もとに戻す
		int idx = 0;
		// The slot index is the enum value minus one, so these item types must have values 1 to 4
		// in slot order; for example, ATK_UP at slot 2 needs the value 3.
		int item_id = ((int)item) - 1;
		foreach( var i in ItemSpr ){
			// Closed sprites step by ten starting at 1: lab_labware01, 11, 21 and 31. The open
			// sprite for slot n is n*10+2, so slot 2 opens as lab_labware22.
			i.spriteName = string.Format( "lab_labware{0:00}", idx+1 );	// とじている
			i.GetComponent<TweenScale>().ResetToBeginning();
			i.GetComponent<TweenScale>().enabled = false;
			idx += 10;
		}

		// 未選択
		if( item == MasterCardItem.TYPE.NONE ){
			BoardItemDataRoot.SetActive( false );
			HelpMessage.SetActive( true );
			Hakase.SetActive( true );
			MaxLevelMessage.SetActive( false );
		}
		else{
			Hakase.SetActive( false );
			// 選択
			MasterCardItem.Detail id = SingletonMonoBehaviour<MasterData>.Instance.CardItems.FindID( (int)item );
			int max_level = id.MaxLevel;
			HelpMessage.SetActive( false );
			Vector3 v = ItemSpr[item_id].transform.localPosition;
			v.x = v.x;
			v.y = v.y + (-50.0f);

			// ボタン変更
			ItemButtonSprite[item_id].spriteName = "buttan_blue_stop";
			// このアイテムの画像を開いた状態に変更する
			ItemSpr[item_id].spriteName = string.Format( "lab_labware{0:00}", item_id*10+2 );
			ItemSpr[item_id].GetComponent<TweenScale>().enabled = true;

			// 選択中アイテム名表示
			ItemName.text    = id.Name;
			ItemCaption.text = id.ItemText;
			// index_lv keeps the real user level for the table lookups, even where ulevel is
			// clamped below.
			int index_lv = ulevel;

			// ユーザーがマックスなので
			// 最大に書き換えてレベルアップボタンを表示しないようにダイアログを作り直す
			if( ulevel >= max_level ){
				ulevel = max_level;
				BoardItemDataRoot.SetActive( true );
				this.BoardItemDataLevelNormalRoot.SetActive( false );
				this.BoardItemDataLevelMaxRoot.SetActive( true );
				ItemMaxLevel.text = string.Format( "Lv.{0,2}", ulevel );
				// At max level, the bonus is read from UpNum at the user's level, so UpNum must
				// have an entry at the index equal to the max level.
				ItemMaxPercent.text = "+ " + id.UpNum[index_lv] + id.NumType;
				MaxLevelMessage.SetActive( true );
			}
			else{
				MaxLevelMessage.SetActive( false);
				BoardItemDataRoot.SetActive( true );
				BoardItemDataLevelNormalRoot.SetActive( true );
				BoardItemDataLevelMaxRoot.SetActive( false );
				// カレント
				ItemCurrentLevel.text = string.Format( "Lv.{0,2}", ulevel );
				// The current bonus reads UpNum at the level and the next bonus reads it at level
				// + 1; level 3 shows UpNum[3] now and UpNum[4] next, and both are truncated to int
				// for display.
				float num2 = id.UpNum[index_lv+1];
				float num1 = id.UpNum[index_lv];
				ItemCurrentPercent.text = "+ " + ((int)num1) + id.NumType;
				// 次のレベル
				if( ulevel+1 >= max_level ){
					// When the next level is the last, the MAX marker replaces the next-level
					// label, though that label's text and the next bonus are still written.
					ItemNextLevelMax.gameObject.SetActive( true );
					ItemNextLevel.gameObject.SetActive( false );
				}
				else{
					ItemNextLevelMax.gameObject.SetActive( false );
					ItemNextLevel.gameObject.SetActive( true );
				}
				ItemNextLevel.text    = string.Format( "Lv.{0,2}", ulevel+1 );
				ItemNextPercent.text = "+ " + ((int)num2) + id.NumType;
				// The price and currency for leveling up from the current level both come from
				// that level's index. PriceType 0 shows the coin icon, and any other value shows
				// the gold tuna icon.
				int price = id.LevelupPrice[index_lv];
				ItemLevelupPrice.text = price.ToString();
				if( id.PriceType[index_lv] == 0 ){
					CoinIconSpr.spriteName = "home_coin";
					CoinIconSpr.MakePixelPerfect();
				}
				else{
					CoinIconSpr.spriteName = "goldtuna";
					CoinIconSpr.MakePixelPerfect();
				}

			}
		}

		// 現在のアイテムIDの保存
		this.selectItem = item;
	}
}
