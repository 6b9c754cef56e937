/*
 * Drives the team-order overlay as a four-state machine. Open (only from NONE) fills the card
 * slots from the game's card item data, shows the background, title, characters and cards, pauses
 * the game, and starts a fade-in. Update counts timeCounter down and fades alpha up in OPEN and
 * down in CLOSE, moving to WAIT or NONE when the counter reaches zero. Close (only from WAIT)
 * starts the fade-out. When the fade-out finishes, Update tells the player that leader-change mode
 * has ended and hides everything. The card arrays must all be as long as card.
 */
using UnityEngine;

/*
 *チームオーダー画面コントローラー
*/
public class GamePlayerLeaderChange : MonoBehaviour
{
	// 背景アルファ値
	protected const float BG_ALPHA = 0.75f;
	// アルファ変更に必要な時間
	protected const float ALPHA_TIME = 0.5f;

	// 背景画像
	public GameObject			backGround;

	// カード
	public GameObject[]			card;		// カードの親
	
	// タイトル画像
	public tk2dSprite			title;

	// カード構成要素
	public tk2dSlicedSprite[]	cardBaseSprite;         // カード土台
    public tk2dSprite[]			cardIconSprite;         // アイテム絵
	public tk2dTextMesh[]		cardLevelText;          // アイテムレベル
    public tk2dSlicedSprite[]	cardNameBgSprite;       // アイテム名背景
    public tk2dTextMesh[]		cardItemNameText;       // アイテム名

	public GameObject			shotIcon;
	public GameObject			skillIcon;

    // アイテムのID（設置されたインデックスの対応）
    protected int[]				cardID;
	// アイテムのレベル
	protected int[]				cardLevel;

	// 画面の状態
	protected enum STATE
	{
		NONE,			// 無し
		OPEN,			// 開く
		WAIT,			// 待機
		CLOSE,			// 閉じる
	}
	/// <summary>
	/// NONE means hidden; OPEN and CLOSE are fades; WAIT means fully shown and ready to close.
	/// </summary>
	protected STATE		state;

	// 時間カウンター
	protected float		timeCounter;
	// 背景色
	protected Color		backGroundColor = new Color();
	// キャラの色
	protected Color		charaColor = new Color();

	// カードのアイテムIDをセットする
    public void SetItemCard(int i, int id, int level)
    {
        cardID[i] = id;
		cardLevel[i] = level;
	}

	// 画面が開かれているか
	public bool isOpen()
	{
		if( state == STATE.OPEN || state == STATE.WAIT ){
			return true;
		}
		return false;
	}

	/************************************************************/

	// Start
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// カウンターを更新
		if( timeCounter > 0f ) {
			// This keeps the counter at 0 once the fade time is used up, so the alpha formulas
			// stay within range.
			timeCounter -= Time.deltaTime;
			if( timeCounter < 0f ) {
				timeCounter = 0f;
			}
		}

		if( state == STATE.OPEN ) {
			int         num = ConstData.GetIntNum( ConstData.INT_NUM.USE_CARD_MAX );

			// 画面を開く
			backGroundColor.a = BG_ALPHA * ( 0.5f - timeCounter ) / ALPHA_TIME;
			charaColor.a      = backGroundColor.a / BG_ALPHA;
			backGround.GetComponent<tk2dSprite>().color = backGroundColor;
			title.color = backGroundColor;
			GamePlayerLeaderChangeChara[] playerCharas = GetComponentsInChildren<GamePlayerLeaderChangeChara>();
			foreach( GamePlayerLeaderChangeChara chara in playerCharas ) {
				chara.SetColor( charaColor );
			}
			for( int i = 0 ; i < num ; ++i ) {
				// Only slots holding an item get their icon and level text faded here.
				if( cardID[i] > 0 ) {
					cardIconSprite[i].GetComponent<tk2dSprite>().color = charaColor;
					Color c = cardLevelText[i].color;
					c.a = charaColor.a;
					cardLevelText[i].color = c;
				}
			}
			// 時間が過ぎたら待機状態に移行
			if( timeCounter <= 0f ) {
				state = GamePlayerLeaderChange.STATE.WAIT;
			}
		} else
		if( state == STATE.CLOSE ) {
			int         num = ConstData.GetIntNum( ConstData.INT_NUM.USE_CARD_MAX );

			// 画面を閉じる
			backGroundColor.a = BG_ALPHA * timeCounter / ALPHA_TIME;
			charaColor.a      = backGroundColor.a / BG_ALPHA;
			backGround.GetComponent<tk2dSprite>().color = backGroundColor;
			title.color = backGroundColor;
			GamePlayerLeaderChangeChara[] playerCharas = GetComponentsInChildren<GamePlayerLeaderChangeChara>();
			foreach( GamePlayerLeaderChangeChara chara in playerCharas ) {
				chara.SetColor( charaColor );
			}
			for( int i = 0 ; i < num ; ++i ) {
				if( cardID[i] > 0 ) {
					cardIconSprite[i].GetComponent<tk2dSprite>().color = charaColor;
					Color c = cardLevelText[i].color;
					c.a = charaColor.a;
					cardLevelText[i].color = c;
				}
			}
			// 時間が過ぎたら背景を非表示にし、ノーマルの待機状態に移行
			if( timeCounter <= 0f ) {
				// The player is notified before the overlay is hidden and the state returns to
				// NONE, which lets Open run again.
				GameMainController.GetInstance().player.OnLeaderChangeModeEnd();
				backGround.SetActive( false );
				title.gameObject.SetActive( false );
				for( int i = 0 ; i < card.Length ; i++ ) {
					card[i].SetActive( false );
				}
				state = GamePlayerLeaderChange.STATE.NONE;
			}
		}
		// 各カードの色を上書きしておく
		for( int i = 0 ; i < card.Length ; i++ ) {
			cardBaseSprite[i].color = charaColor;
			cardIconSprite[i].color = charaColor;
			cardNameBgSprite[i].color = charaColor;
			Color c;
			c = cardLevelText[i].color;
			c.a = charaColor.a;
			cardLevelText[i].color = c;
			cardItemNameText[i].color = c;
		}
	}

	// 画面を開く
	public void Open()
	{
		// Open is ignored while the overlay is fading or shown.
		if( state != STATE.NONE )	return;

		backGroundColor.r = backGroundColor.g = backGroundColor.b = 1f;
		backGroundColor.a = 0f;
		charaColor = backGroundColor;

        // 初期化
        int         num = ConstData.GetIntNum( ConstData.INT_NUM.USE_CARD_MAX );
        // The arrays are sized once to USE_CARD_MAX and reused on later opens.
        if( cardID == null ) {
            cardID = new int[num];
        }
		if( cardLevel == null ) {
			cardLevel = new int[num];
		}

		// 内容を取得する
		GameMainController controller = GameMainController.GetInstance();
		// カードIDを格納する
        for( int i = 0 ; i < num ; ++i ) {
            // Every slot is cleared first so that slots without an item end with ID 0 and level 0.
            SetItemCard( i , 0 , 0 );
        }
		for( int i = 0 ; i < controller.cardItem.UseCardItemId.Length ; i++ ) {
            int id = (int)controller.cardItem.UseCardItemId[i];
            if( id > 0 ) {
                // Items go to the slot given by their ID rather than by list position: ID 3 lands
                // in slot 2, with the level taken from the same list index.
                SetItemCard( id - 1 , id , controller.cardItem.UserCardItemLevel[i] );
            }
		}

		// 背景を表示
		state = GamePlayerLeaderChange.STATE.OPEN;
		timeCounter = ALPHA_TIME;
		backGround.SetActive( true );
		title.gameObject.SetActive( true );

		// ポーズ
		GameMainController.GetInstance().SetMainGamePause( true );
		GamePlayerLeaderChangeChara[] playerCharas = GetComponentsInChildren<GamePlayerLeaderChangeChara>();
		foreach( GamePlayerLeaderChangeChara chara in playerCharas ) {
			chara.Init( shotIcon , skillIcon );
			chara.Disp( true );
			chara.SetColor( backGroundColor );
		}
		for( int i = 0 ; i < card.Length ; i++ ) {
			// Slots with no level stay hidden.
			if( cardLevel[i] <= 0 )	continue;

			card[i].SetActive( true );
			if( cardID[i] > 0 ) {
				cardLevelText[i].text = string.Format( "Lv.{0}" , cardLevel[i] );
				// The sprite number comes from the slot index: slot 1 gives
				// "item_select_labware12", and the else branch gives "item_select_labware11".
				cardIconSprite[i].SetSprite( string.Format( "item_select_labware{0:00}", (i*10)+2 ) );
			} else {
				cardLevelText[i].text = string.Format( "Lv.{0}" , 0 );
				cardIconSprite[i].SetSprite( string.Format( "item_select_labware{0:00}", (i*10)+1 ) );
			}
			cardIconSprite[i].gameObject.SetActive( true );
			cardLevelText[i].gameObject.SetActive( true );
			cardBaseSprite[i].color = backGroundColor;
			cardIconSprite[i].color = backGroundColor;
			Color c;
			c = cardLevelText[i].color;
			c.a = backGroundColor.a;
			cardLevelText[i].color = c;
			cardItemNameText[i].color = c;
		}
	}

	// 画面を閉じる
	public void Close()
	{
		// Close works only once the fade-in has finished; it plays the close sound and then
		// reverses the fade.
		if( state != STATE.WAIT )	return;

		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.CAT_FORMATION_CLOSE );

		// 閉じる状態に変更
		state = GamePlayerLeaderChange.STATE.CLOSE;
		timeCounter = ALPHA_TIME;
	}
}
