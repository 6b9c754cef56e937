/*
 * Drives the character detail dialog. Open reads master and user data for one character,
 * classifies it as locked, purchasable or owned, and lays out captions, shot and skill info,
 * buttons and frame size to match. Open starts the tweens at zero, and Update plays them forward
 * after a short wait. Handlers ignore input until OnTweenFinish ends the fade-in, and while a
 * close runs. Close plays the tweens in reverse. When that ends, the root is hidden, and OnClose
 * fires unless a follow-up dialog was opened.
 */
using UnityEngine;

public class MenuCharaSelectDialogManager : MonoBehaviour
{
	/// <summary>
	/// Open assigns one of these. LOCK and BUY_ENABLE both hide the real shot and skill info; they
	/// differ in whether a purchase button shows.
	/// </summary>
	protected enum CHARA_STATE
	{
		LOCK,
		BUY_ENABLE,
		LEVELUP_ENABLE,
		LEVELMAX
	}

	private const float				APPEAR_WAIT_TIME = 0.5f;

	public MenuCharaSelectManager	menuCharaSelectManager;
	public GameObject				charaInfoBase;
	public GameObject				buttonBase;
	public GameObject				buttonBase2;
	public UISprite					frame;
	public GameObject				lockCaption;
	public UILabel					lockCaptionSerifu;
	public MenuCharaProfile			charaProfile;
	public GameObject				charaCaption;
	public UILabel					charaCaptionSerifu;
	public UITexture				shotIcon;
	public UILabel					labelShotName;
	public UILabel					labelShotCaption;
	public UITexture				skillIcon;
	public UILabel					labelSkillName;
	public UILabel					labelSkillCaption;
	public UIButton					buttonBuyCoin;
	public UIButton					buttonBuyJem;
	public UIButton					button4Comma;
	public UIButton					buttonDecide;
	public UILabel					labelButtonBuyCoin;
	public UILabel					labelButtonBuyJem;
	public UILabel					labelButtonBuyCoinNum;
	public UILabel					labelButtonBuyJemNum;
	public UISprite					spriteCoin;
	public UISprite					spriteJem;
	[SerializeField]
	private UILabel					labelButtonBuyCoinColon_;
	[SerializeField]
	private UILabel					labelButtonBuyGemColon_;
	public MenuShotPreviewManager	shotPreview;
	public GameObject				renderShotPreview;
	public GameObject				unknownShotPreview;
	public MenuCharaBuyOrLevelupConfirmDialog	menuCharaBuyOrLevelupConfirmDialog;
	public MenuChara4CommaDialog	MangaDialog;
	public EventDelegate			OnClose;

	public Transform				transRoot;
	
	public TweenAlpha				backgroundTween;
	public TweenAlpha				alphaTween;
	public TweenScale				scaleTween;
	public TweenScale				lockFukidasiTween;

	public AudioClip				SeDecided;
	public AudioClip				SeCancel;
	public AudioClip				SeOpen;
	public AudioClip				SeClose;
	public AudioClip				SeFormBack;
	
	protected int					charaID;
	protected bool					isLevelup;
	protected bool					isNextDialog;	// 他のダイアログが開くか？ = falseならトップ画面に戻る
	/// <summary>
	/// True from Open until the countdown in mOpenWait runs out and the forward tweens start.
	/// </summary>
	protected bool					isOpenState;
	/// <summary>
	/// True while the opening tweens play. The guarded handlers return early while it is set.
	/// </summary>
	protected bool					isOpenDialogState;
	/// <summary>
	/// Set by Close and cleared when the reverse tweens finish, so a second close or purchase
	/// cannot start during the fade-out.
	/// </summary>
	protected bool					isCloseState;
	protected float					mOpenWait;
	protected bool					isNetworkConnect;
	protected CHARA_STATE			charaState;

	/// <summary>
	/// Static copy of the last id passed to Open.
	/// </summary>
	public static int				NowCatId;

	private MasterCharacter.Detail	masterDetail;
	private MasterShot.Detail		mastarShotDetail;
	private CharacterData.Detail	characterDataDetail;

	[SerializeField]
	private MenuRecoveryStaminaDialogManager	attentionDialog;

	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		OnUpdate_Open();
	}
	
	/// <summary>
	/// Open the specified charaID.
	/// </summary>
	/// <param name="charaID">Chara I.</param>
	public void Open( int charaID )
	{
		NowCatId = charaID;
		transRoot.gameObject.SetActive( true );
		this.charaID = charaID;
		// Zeroing the tweens keeps the dialog invisible and collapsed during the open wait.
		scaleTween.value = Vector3.zero;
		alphaTween.value = 0.0f;
		backgroundTween.value = 0.0f;
		
		charaProfile.Set( this.charaID );

		masterDetail = SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID( this.charaID );
		// The shot is looked up through the character's shotTypeID, so masterDetail must be
		// assigned first.
		mastarShotDetail = SingletonMonoBehaviour<MasterData>.Instance.Shots.FindID( masterDetail.shotTypeID );
		characterDataDetail = SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID( this.charaID );
		MasterCharacter.CHARA_LOCK_STATE lock_state = MasterCharacter.IsBuyEnable( charaID );
		buttonBuyCoin.gameObject.SetActive( true );
		buttonBuyJem.gameObject.SetActive( true );
		bool is_buy_enable = true;

		isOpenState = true;
		// OnUpdate_Open subtracts frame time from this each frame. The tweens start once it
		// reaches zero, about half a second later.
		mOpenWait = 0.5f;

		// CharacterDataを見て、未解放ならcharaState = CHARA_STATE.LOCK、解放済み ならcharaState = CHARA_STATE.LEVELUP_ENABLEにします。
		if( characterDataDetail.Unlock == false ) {
			charaState = CHARA_STATE.LOCK;
			is_buy_enable = ( lock_state == MasterCharacter.CHARA_LOCK_STATE.BUY_ENABLE );

			if( is_buy_enable == true ) {
				charaState = CHARA_STATE.BUY_ENABLE;
			}
		} else {
			isLevelup = true;
			charaState = CHARA_STATE.LEVELUP_ENABLE;
		}

		bool isShot = true;
		// A shotTypeID of 99 is treated as having no shot. The shot labels are cleared, and in the
		// owned layout the decide button is hidden and the frame drops to 630 high.
		if( masterDetail.shotTypeID == 99 ) {
			isShot = false;
		}
		
		lockCaption.gameObject.SetActive( charaState == CHARA_STATE.LOCK );
		// Purchasable characters also count as unknown, so only owned characters get the live
		// preview through shotPreview.Play.
		bool isUnknown = ( charaState == CHARA_STATE.LOCK ) || ( charaState == CHARA_STATE.BUY_ENABLE );
		if( isUnknown == true ) {
			shotPreview.gameObject.SetActive( false );
			renderShotPreview.gameObject.SetActive( false );
			unknownShotPreview.gameObject.SetActive( true );
		} else {
			shotPreview.gameObject.SetActive( true );
			renderShotPreview.gameObject.SetActive( true );
			shotPreview.Play( this.charaID );
			unknownShotPreview.gameObject.SetActive( false );
		}

		// 名言設定 ////////////////////////////////////////
		// 未解放
		if( charaState == CHARA_STATE.LOCK ) {
			charaCaption.gameObject.SetActive( false );
		} else {
			charaCaption.gameObject.SetActive( true );
			charaCaptionSerifu.text = masterDetail.caption;
		}

		// Each branch sets positions and frame height for its own button set. For example, LOCK
		// uses a 590x775 frame with only the manga button, and BUY_ENABLE uses 590x755 with one
		// price button.
		switch( charaState ) {
		case CHARA_STATE.LOCK:
			buttonBuyCoin.gameObject.SetActive( false );
			buttonBuyJem.gameObject.SetActive( false );
			button4Comma.gameObject.SetActive( true );
			buttonDecide.gameObject.SetActive( false );
				
			charaInfoBase.transform.localPosition	= new Vector3( 0.0f, 380.0f, 0.0f );
			buttonBase.transform.localPosition		= new Vector3( 0.0f, 400.0f, 0.0f );
			buttonBase2.transform.localPosition		= new Vector3( 0.0f, 400.0f, 0.0f );
			lockCaption.transform.localPosition		= new Vector3( 0.0f, -192.0f, 0.0f );
			lockCaption.gameObject.SetActive( true );
			if( charaID == 8 ) {
				lockCaptionSerifu.text = "ログインボーナスで\nもらえるにゃ！";
			} else {
				lockCaptionSerifu.text = ConstData.GetString( ConstData.CONST_STRING.UNLOCK_CHARA_CAPTION );
			}

			frame.SetDimensions( 590, 775 );
			lockFukidasiTween.ResetToBeginning();
			lockFukidasiTween.PlayForward();
			break;
		case CHARA_STATE.BUY_ENABLE:
			// Only one currency button shows: coin when price_coin is above zero, otherwise gem.
			// Coin wins when both prices are set.
			if( masterDetail.price_coin > 0 ) {
				buttonBuyCoin.gameObject.SetActive( true );
				buttonBuyJem.gameObject.SetActive( false );
			} else {
				buttonBuyCoin.gameObject.SetActive( false );
				buttonBuyJem.gameObject.SetActive( true );
			}
			buttonBase.gameObject.SetActive( true );
			button4Comma.gameObject.SetActive( true );
			buttonDecide.gameObject.SetActive( false );
				
			lockCaption.gameObject.SetActive( false );
				
			charaInfoBase.transform.localPosition	= new Vector3( 0.0f, 370.0f, 0.0f );
			buttonBase.transform.localPosition		= new Vector3( 0.0f, 365.0f, 0.0f );
			buttonBase2.transform.localPosition		= new Vector3( 0.0f, 410.0f, 0.0f );
			frame.SetDimensions( 590, 755 );
			// Both buttons get the same unlock label, and both price texts are filled whichever
			// button is visible.
			string UNLOCK = ConstData.GetString( ConstData.CONST_STRING.CHARA_UNLOCK );
			labelButtonBuyCoin.text = UNLOCK;
			labelButtonBuyJem.text = UNLOCK;
			labelButtonBuyCoinNum.text = masterDetail.price_coin.ToString();
			labelButtonBuyJemNum.text = masterDetail.price_jem.ToString();
			break;
		case CHARA_STATE.LEVELUP_ENABLE:		// レベルアップ可能か？
			buttonBase.gameObject.SetActive( false );
			button4Comma.gameObject.SetActive( true );
			buttonDecide.gameObject.SetActive( isShot );
				
			lockCaption.gameObject.SetActive( false );
			if( isShot == true ) {
				charaInfoBase.transform.localPosition	= new Vector3( 0.0f, 380.0f, 0.0f );
				buttonBase2.transform.localPosition		= new Vector3( 0.0f, 400.0f, 0.0f );
				frame.SetDimensions( 590, 770 );
			} else {
				charaInfoBase.transform.localPosition	= new Vector3( 0.0f, 310.0f, 0.0f );
				buttonBase2.transform.localPosition		= new Vector3( 0.0f, 470.0f, 0.0f );
				frame.SetDimensions( 590, 630 );
			}
			break;
		}
		

		// ショットアイコン
		if(!isShot)
		{
			labelShotName.text = string.Empty;
			labelShotCaption.text = string.Empty;
			shotIcon.gameObject.SetActive(false);
		}
		else
		{
			// ショット名称
			if( charaState == CHARA_STATE.LOCK ) {
				labelShotName.text = ConstData.GetString( ConstData.CONST_STRING.UNKNOWN_NAME );
				labelShotCaption.text = ConstData.GetString( ConstData.CONST_STRING.UNKNOWN_CAPTION );
			} else if( charaState == CHARA_STATE.BUY_ENABLE ) {
				labelShotName.text = ConstData.GetString( ConstData.CONST_STRING.LOCK_SHOT_NAME );
				labelShotCaption.text = ConstData.GetString( ConstData.CONST_STRING.LOCK_SHOT_CAPTION );
			} else {
				labelShotName.text = masterDetail.shotTypeSubView;
				labelShotCaption.text = mastarShotDetail.caption;
			}
		}
		// スキルアイコンとスキル説明文
		if( masterDetail.skill.ID > 0 ) {
			if( charaState == CHARA_STATE.LOCK ) {
				labelSkillName.text = ConstData.GetString( ConstData.CONST_STRING.UNKNOWN_NAME );
				labelSkillCaption.text = ConstData.GetString( ConstData.CONST_STRING.UNKNOWN_CAPTION );
			} else if( charaState == CHARA_STATE.BUY_ENABLE ) {
				labelSkillName.text = ConstData.GetString( ConstData.CONST_STRING.LOCK_SKILL_NAME );
				labelSkillCaption.text = ConstData.GetString( ConstData.CONST_STRING.LOCK_SKILL_CAPTION );
			} else {
				// A null skill name or caption is shown as empty text.
				labelSkillName.text = masterDetail.skill.name != null ? masterDetail.skill.name : string.Empty;
				labelSkillCaption.text = masterDetail.skill.caption != null ? masterDetail.skill.caption : string.Empty;
			}

			skillIcon.gameObject.SetActive( true );
		} else {
			skillIcon.gameObject.SetActive( false );
		}
		shotIcon.gameObject.SetActive( true );

		// ショットアイコン
		if( shotIcon != null ) {
			var name = string.Empty;
			// Locked and purchasable characters both load the unknown shot texture. Owned ones
			// load the super-rare shot icon, so ID 12 gives shot_i_12_3.
			if( isUnknown == true ) {
				name = string.Format( "Collection/shot_icom/unknown_shottype" );
			} else {
				name = string.Format( "Collection/shot_icom/shot_i_{0:00}_{1}", masterDetail.ID, 3 );
			} 
			shotIcon.GetComponent<UITexture>().mainTexture = Resources.Load( name ) as Texture2D;
		}
		// スキルアイコン
		if( skillIcon != null ) {
			var name = string.Empty;
			if( isUnknown == true ) {
				name = string.Format( "Collection/skill_icom/unknown_skill" );
			} else {
			    name = string.Format( "Collection/skill_icom/{0}", masterDetail.skill.filename );
			}

			// The skill texture is loaded only when a skill exists, the same visibility rule
			// applied above.
			if( masterDetail.skill.ID > 0 ) {
				skillIcon.GetComponent<UITexture>().mainTexture = Resources.Load( name ) as Texture2D;
				skillIcon.gameObject.SetActive( true );
			} else {
				skillIcon.gameObject.SetActive( false );
			}
		}
		
		// Cleared so that a plain close ends by firing OnClose.
		isNextDialog = false;
		AdManager.ShowBanner( AdManager.BannerType.Game );
		
		TinyAudio.PlaySE( SeOpen );
	}
	
	
	/// <summary>
	/// Close this instance.
	/// </summary>
	public void	Close()
	{
		// Only starts the reverse tweens. Hiding the root and firing OnClose happen in
		// OnTweenFinish when they end.
		AdManager.HideBanner( AdManager.BannerType.Game );
		
		alphaTween.PlayReverse();
		scaleTween.PlayReverse();
		backgroundTween.PlayReverse();
		isCloseState = true;
	}


	/// <summary>
	/// Raises the back button click event.
	/// </summary>
	public void	OnBackButtonClick()
	{
		// Input is ignored while the opening tweens play or a close is already under way.
		if( isOpenDialogState == true ) {
			return;
		}
		if( isCloseState == true ) {
			return;
		}
		
		Close();
		isNextDialog = false;
		
		TinyAudio.PlaySE( SeFormBack );
	}

	
	public void	OnButtonSelectDecide()
	{
		if( isOpenDialogState == true ) {
			return;
		}
		if( isCloseState == true ) {
			return;
		}

		// The chosen character becomes the active one immediately. MenuCharaSelectManager.Close
		// later saves if this differs from the id it captured on open.
		SingletonMonoBehaviour<Global>.Instance.User.UseCharacterId = charaID;
		Close();
		isNextDialog = false;
		isNetworkConnect = false;	// 一時的に通信をしないようにしています。

		// Reports the SET_LEADER achievement condition for this character id.
		AchievementManager.UnlockAchievement( MasterAchievement.CLEAR_CONDITION.SET_LEADER, charaID );

		TinyAudio.PlaySE( SeDecided );
		AdManager.HideBanner( AdManager.BannerType.Game );
	}
	
	
	public void	OnButtonBuyOrLevelupCoin()
	{
		if( isOpenDialogState == true ) {
			return;
		}
		if( isCloseState == true ) {
			return;
		}

		// With 80 coins against a price of 100, the attention dialog opens with the price instead.
		// With exactly 100, the confirmation opens. In the shortage case isNextDialog stays false,
		// so OnClose also fires after the fade-out.
		if( SingletonMonoBehaviour<Global>.Instance.User.Coin < masterDetail.price_coin ) {
			attentionDialog.InitializeDialog(MenuRecoveryStaminaDialogManager.Type.shopforcoin, MenuRecoveryStaminaDialogManager.From.catunlock, masterDetail.price_coin, 0);
			attentionDialog.Open();
			
			Close();
			isNextDialog = false;
		} else {
			// false selects the coin variant of the confirmation; the gem handler passes true.
			// Setting isNextDialog to true stops OnClose from firing when this dialog finishes
			// closing.
			menuCharaBuyOrLevelupConfirmDialog.Open( charaID, false );
			Close();
			isNextDialog = true;
		}
	}
	
	public void OnButtonBuyOrLevelupJem() {
		if( isOpenDialogState == true ) {
			return;
		}
		if( isCloseState == true ) {
			return;
		}

		// Same flow as the coin handler, checked against the gem balance and price_jem.
		if( SingletonMonoBehaviour<Global>.Instance.User.Gem < masterDetail.price_jem ) {
			attentionDialog.InitializeDialog(MenuRecoveryStaminaDialogManager.Type.shopforgem, MenuRecoveryStaminaDialogManager.From.catunlock, masterDetail.price_jem, 0);
			attentionDialog.Open();
			
			Close();
			isNextDialog = false;
		} else {
			menuCharaBuyOrLevelupConfirmDialog.Open( charaID, true );
			Close();
			isNextDialog = true;
		}
	}
	
	public void OnButtonTicket() {
	}
	
	public void OnButton4comma() {
		// Opens the manga dialog with the character's unlock flag, then closes this dialog without
		// letting OnClose fire.
		MangaDialog.Open( charaID, characterDataDetail.Unlock );
		Close();
		isNextDialog = true;
		AdManager.HideBanner( AdManager.BannerType.Game );
	}
	
	/// <summary>
	/// Runs each frame but acts only after Open. Once the wait is used up, it enables all three
	/// tweens, plays them forward once, and moves into the opening state until OnTweenFinish.
	/// </summary>
	private void OnUpdate_Open() {
		if( isOpenState == false ) {
			return;
		}
		
		mOpenWait -= Time.deltaTime;
		if( mOpenWait > 0.0f ) {
			return;
		}

		alphaTween.enabled = true;
		alphaTween.PlayForward();
		scaleTween.enabled = true;
		scaleTween.PlayForward();
		backgroundTween.enabled = true;
		backgroundTween.PlayForward();
		isOpenState = false;
		isOpenDialogState = true;
	}

	public void	OnTweenFinish()
	{
		// Uses alphaTween's direction to tell a finished close from a finished open. After a
		// reverse run it disables the tweens, hides the root, stops the preview and may fire
		// OnClose. After a forward run it re-enables input.
		if( alphaTween.direction == AnimationOrTween.Direction.Reverse ) {
			backgroundTween.enabled = false;
			scaleTween.enabled = false;
			alphaTween.enabled = false;
			transRoot.gameObject.SetActive( false );
			shotPreview.Stop();
			shotPreview.gameObject.SetActive( false );

			isCloseState = false;
			if( isNextDialog == false ) {
				OnClose.Execute();
			}
		} else {
			isOpenDialogState = false;
		}
	}

}
