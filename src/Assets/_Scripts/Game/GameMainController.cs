/*
 * Runs one play session as a per-frame state machine. Start registers the static instance and sets
 * INIT, and Initialize then reads the global game arguments, fills the card item slots, sets up
 * the player, stage and starting characters, and moves to READY or TUTORIAL. Update calls one
 * handler per STATE, skipping most of them while MainGamePause is set, then runs the screen shake
 * and copies player values to the HUD. The stage calls back through events wired in Initialize to
 * spawn enemies and change state, and the ending states show an ad and then upload the result
 * through PutPlayResultNetworkController, whose callbacks open dialogs or leave the scene. Setting
 * state always resets subState to 0, so each handler uses subState as its own step counter,
 * starting from 0 on entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ゲームメインの制御
// カードアイテムの管理、装備にも使用
public class GameMainController : MonoBehaviour
{
	// 表示範囲
	public const float CLIP_MIN_X = -80.0f;
	public const float CLIP_MAX_X = 720.0f;
	public const float CLIP_MIN_Y = -80.0f;
	/// <summary>
	/// CLIP_MAX_Y is also the spawn height for kill-reward presents, 80 units above FIELD_MAX_Y.
	/// </summary>
	public const float CLIP_MAX_Y = 1040.0f;
	// プレイフィールド
	public const float FIELD_MIN_X = 0.0f;
	public const float FIELD_MAX_X = 640.0f;
	public const float FIELD_MIN_Y = 0.0f;
	public const float FIELD_MAX_Y = 960.0f;
	public const float FIELD_WIDTH = 640.0f;
	public const float FIELD_HEIGHT = 960.0f;
	public const float FIELD_CENTER_X = 320.0f;
	public const float FIELD_CENTER_Y = 480.0f;
	// プレイヤーキャラ最大数
	public const int PLAYER_CHARA_MAX = 10;

	/// <summary>
	/// Added to currentPos of each starting or summoned character after it has been placed at the
	/// leader's next position.
	/// </summary>
	public const float PLAYER_START_OFFSET_POS_X = 160.0f;
	public const float PLAYER_START_OFFSET_POS_Y = -180.0f;

	public const int PLAYER_DEFAULT_LEADERSHOT_CHARANUM = 1;
	public const int PLAYER_DEFAULT_SELECT_MAX_NUM = 3;

	public const int PLAYER_CHARA_FEVER_CHARAID = 24;

	private const float GAME_END_WAIT_TIME = 2.0f;

	// 画面の状態
	public enum STATE
	{
		PRE_INIT,
		INIT,
		READY,
		STAGE,
		WARNING,
		STAGECLEAR,
		BONUSGET,
		/// <summary>
		/// ROUTE_SELECT has no case in Update, so in that state a frame only runs the shake and the
		/// HUD refresh.
		/// </summary>
		ROUTE_SELECT,
		GAMEOVER,
		TUTORIAL,
	}
	// 当たり判定対象レイヤー
	public enum LAYER
	{
		LEADER_CHANGE	= 30,
		PLAYER			= 31,
	};



	/// <summary>
	/// StageClear and Gameover step 1 both add to this as a minimum 2-second wait alongside the ad;
	/// the shown code only ever increases it.
	/// </summary>
	private float mGameEndWaitTime = 0.0f;

	/// <summary>
	/// Set in Start. The Get*Transform accessors read through it rather than through this.
	/// </summary>
	protected static GameMainController gGameMainContoroller = null;
	//	メイン対象のオブジェクト
	public Transform transField;
	public Transform transItem;
	public Transform transEffect;
	public Transform transEnemy;
	public Transform transEnemyEntry;
	public Transform transLeaderChange;
	/// <summary>
	/// Assigned in Initialize. Update reaches the HUD copy that reads it only after INIT has
	/// passed.
	/// </summary>
	public GamePlayer player { get; protected set; }
	public GameHUDManager hudManager { get; protected set; }
	public GameTelop telop;
	public GameCutIn cutin;
	public GameStageControlBase stage;
	public GamePlayerCardItem cardItem;
	public TransitionFootStamp		mFootStamp;

	protected STATE stateValue;
	protected STATE state
	{
		get { return this.stateValue; }
		set
		{
			// Every handler's step 0 depends on this reset, so any state change, even to the same
			// state, restarts that handler from its first step.
			this.stateValue = value;
			this.subState = 0;
		}
	}
	protected int subState = 0;
	/// <summary>
	/// BonusGet uses this as a count-up timer while fading in, then as a countdown between coin
	/// drops and during the fade-out.
	/// </summary>
	protected float timeCounter = 0;
	/// <summary>
	/// Set to (-300, -300) in Initialize and passed to every route-moving enemy spawned here.
	/// </summary>
	protected Vector3 startEnemyPos;

	/// <summary>
	/// The inspector values of mStageLv and mStageNo are overwritten in Initialize, while mPhaseNo
	/// is passed to the stage unchanged.
	/// </summary>
	[SerializeField]
	private int mStageLv = 1;
	[SerializeField]
	private int mStageNo = 1;
	[SerializeField]
	private int mPhaseNo = 0;
	// 画面表示サイズ
	public tk2dCamera camera2d;

	/// <summary>
	/// Update checks this for READY through BONUSGET only, so GAMEOVER and TUTORIAL keep running
	/// while paused, which they need because both are entered with the pause on.
	/// </summary>
	public bool MainGamePause { get; set; }

	protected bool isInit = false;

	// 結果通信
	public PutPlayResultNetworkController mPutPlayResultNetWorkController;
	public ConnectingIndicator NetworkIndicator;

	/// <summary>
	/// OnConnect_Retire and OnConnect_Result combine handlers into these fields, and
	/// OnConnect_Result_RetryConnect resends with whatever they hold.
	/// </summary>
	private PutPlayResultNetworkController.DelegateNetworkHandler Connection_Success;
	private PutPlayResultNetworkController.DelegateNetworkHandler Connection_Error;
	private PutPlayResultNetworkController.DelegateNetworkHandler Connection_Maintenance;
	private PutPlayResultNetworkController.DelegateNetworkHandler Connection_VersionDifference;

	// 画面揺らし関連
	protected bool isShakeFlag = false;
	/// <summary>
	/// Shake state read by OnUpdate_Shake; SetShake resets all of it.
	/// </summary>
	protected float mShakeTime;
	protected float mShakeTimeMax;
	protected float mShakeWidth;
	protected int mShakeCount;

	public bool EnableBGM;
	public bool EnableSE;

	private GameResultAchievementController mGameResultAchievement;
	public GameTutorialManager TutorialManager;

	/// <summary>
	/// Cleared when DoShowAd starts and set by ad close, ad failure or the Escape key. StageClear
	/// and Gameover poll it before moving on.
	/// </summary>
	private bool resultAdFlag = false;

	public static GameMainController GetInstance()
	{
		return gGameMainContoroller;
	}

	public Transform GetFieldTransform()
	{
		return gGameMainContoroller.transField;
	}
	public Transform GetItemTransform()
	{
		return gGameMainContoroller.transItem;
	}
	public Transform GetEnemyTransform()
	{
		return gGameMainContoroller.transEnemy;
	}

	/// <summary>
	/// The back-key handlers are registered here and removed with the same pair in OnDestroy.
	/// Setting INIT makes the first Update run Initialize.
	/// </summary>
	private void Start()
	{
        // ゲーム中は戻るキーでポーズメニュー
        BackKeyChecker.EnableQuit = true;
        BackKeyChecker.AddHandler(OnBackKeyDialogOpen, OnBackKeyDialogClose);

		gGameMainContoroller = this;
		MainGamePause = false;
		state = STATE.INIT;
	}

	private void OnDestroy()
	{
        BackKeyChecker.DeleteHandler(OnBackKeyDialogOpen, OnBackKeyDialogClose);
	}

	/// <summary>
	/// The boss WARNING sequence counts as in-stage here.
	/// </summary>
	public bool IsStage()
	{
		return state == STATE.STAGE || state == STATE.WARNING;
	}

	// Update is called once per frame
	void Update()
	{
		GameMainController inst = GameMainController.GetInstance();
		bool isPause = inst.MainGamePause;

		switch (state)
		{
		// PRE_INIT counts frames: subState goes 0 to 1 on the first frame and to 2 on the second,
		// which switches to INIT, so Initialize runs on the third frame. Start sets INIT directly,
		// so this state is reached only through SetState.
		case STATE.PRE_INIT:
			subState++;
			if (subState > 1)
			{
				subState = 0;
				state = STATE.INIT;
			}
			// Returning here skips the shake and the HUD copy, which need player and hudManager
			// from Initialize.
			return;

		case STATE.INIT:
			// Initialize ends by changing state, so it runs only once.
			Initialize();
			return;

		case STATE.READY:
			// A paused frame returns early, so the shake and the HUD values are frozen as well.
			if (isPause)
			{	//ポーズ中だったら終了
				return;
			}
			Ready();
			break;

		case STATE.STAGE:
			if (isPause)
			{	//ポーズ中だったら終了
				return;
			}
		
			Stage();
			break;

		case STATE.WARNING:
			if (isPause)
			{	//ポーズ中だったら終了
				return;
			}

			Warning();
			break;

		case STATE.STAGECLEAR:
			if (isPause)
			{	//ポーズ中だったら終了
				return;
			}
		
			StageClear();
			break;

		case STATE.BONUSGET:
			if (isPause)
			{	//ポーズ中だったら終了
				return;
			}
			BonusGet();
			break;

		// GAMEOVER and TUTORIAL are not gated by the pause flag.
		case STATE.GAMEOVER:
			Gameover();
			break;

		case STATE.TUTORIAL:
			Tutorial();
			break;

		default:
			break;
		}

		OnUpdate_Shake();

		// The player's coin and score are cast to int for the HUD, dropping any fraction.
		hudManager.Coins = (int)player.coin;
		hudManager.Score = (int)player.score;
		hudManager.PowerUpMaxTime = player.powerUpMaxTime;
		hudManager.PowerUpTime = player.powerUpTime;

		hudManager.AutoCaptureMaxTime = player.autoCaptureMaxTime;
		hudManager.AutoCaptureTime = player.autoCaptureTime;


	}

	// 初期化
	protected void Initialize()
	{
		mGameResultAchievement = new GameResultAchievementController();
		EnableBGM = SingletonMonoBehaviour<Global>.Instance.Options.EnableBGM;
		EnableSE = SingletonMonoBehaviour<Global>.Instance.Options.EnableSE;

		mPutPlayResultNetWorkController.Init();

		// レベル設定
		mStageLv = SingletonMonoBehaviour<Global>.Instance.GameArgument.Level;
		// The level is clamped to 1..PLAYER_CHARA_MAX, so 12 becomes 10 and 0 becomes 1.
		if( mStageLv > PLAYER_CHARA_MAX )
		{
			mStageLv = PLAYER_CHARA_MAX;
		}
		if( mStageLv <= 0 )
		{
			mStageLv = 1;
		}

		// ステージ数設定
		mStageNo = SingletonMonoBehaviour<Global>.Instance.GameArgument.Stage;
		// The stage number is clamped to 1..6.
		if (mStageNo <= 0)
		{
			mStageNo = 1;
		}

		if (mStageNo > 6)
		{
			mStageNo = 6;
		}

		cardItem = new GamePlayerCardItem();
		
		// Slots 0 to 3 are cleared to id 0, level 0, then filled in UseItem order from slot 0,
		// looking up each item type in the user's card items.
		for(int i = 0; i < 4; ++i)
		{
			cardItem.SetCardItemId(i, 0, 0);
		}

		int slot = 0;
		foreach (MasterCardItem.TYPE type in SingletonMonoBehaviour<Global>.Instance.GameArgument.UseItem)
		{
			UserCardItemData.Detail useData = SingletonMonoBehaviour<Global>.Instance.User.CardItems.FindType(type);
			cardItem.SetCardItemId(slot, useData.MasterCardItemId, useData.Level);
			++slot;
		}

		// フィールド参照
		transField = this.transform.Find("Field");
		Transform field = transField;

		// プレイヤー参照
		Transform player = field.Find("Player");

		GameAudioController.GetInstance().LoadSound();

		// UI参照
		hudManager = base.transform.Find("PauseMenu").Find("HUDManager").GetComponent<GameHUDManager>();

		// プレイヤー初期化
		{
			// A character id of 0 falls back to 1.
			int playerCharaId = SingletonMonoBehaviour<Global>.Instance.GameArgument.CharacterId;
			if (playerCharaId == 0)
			{
				playerCharaId = 1;
			}
			this.player = player.GetComponent<GamePlayer>();
			// Movement stays blocked until Ready's first step, and isEvent stays set until the
			// READY telop ends.
			this.player.isDontMove = true;
			this.player.Initialize(field, playerCharaId);
			this.player.play();
			this.player.isEvent = true;
		}
		// レディー表示中y. 移動可能(操作反映はされない)
		this.player.leaderPlayerChara.transform.position = new Vector3(-30000, -30000, 0);

        // 召喚時の背景
        Transform transBg = this.transform.FindChild("Field/RootBackground");

		// The stage requests spawns and state changes through these events, and the handlers for
		// them are in this class.
		stage.CreateEnemy += CreateEnemy;
		stage.CreateMeteoright += CreateMeteoright;
		stage.CreateUFO += CreateUFO;
		stage.CreateBoss += CreateBoss;
		stage.SetState += SetState;
 
		// 敵系初期化
		stage.Init(transEnemy, transEnemyEntry, transBg);
		// Receives the clamped level and stage and the inspector phase number.
		stage.SetStageState(mStageLv, mStageNo, mPhaseNo);
		stage.StartSetBackGround();
		stage.SetMstStage();

		// 命令できるキャラの数を足す
		int addNum = 0;
		// Only the first NEKO_PLUS slot is counted. With its power at 2 and a default start count
		// of 3, AddCharaRandom2 gets 2 + (3 - 1) = 4.
		for(int i = 0; i < cardItem.UseCardItemId.Length; ++i)
		{
			if (cardItem.UseCardItemId[i] == 0)
			{
				continue;
			}

			if (cardItem.UseCardItemId[i] == MasterCardItem.TYPE.NEKO_PLUS)
			{
				addNum += (int)cardItem.UserCardItemPower[i];
				break;
			}
		}
		AddCharaRandom2(addNum + ( (int)ConstData.GetIntNum(ConstData.INT_NUM.PLAYER_START_CHARA_NUM_DEFAULT) - 1 ) );
		// The leader skill is refreshed after the starting characters exist.
		this.player.LeaderSkillUpdate();

		GameItemEntryController.GetInstance().Initialize();
		GameEffectController.GetInstance().Initialize();

		//	BGMの設定
		GameAudioController.GetInstance().SetEnableBGM(SingletonMonoBehaviour<Global>.Instance.Options.EnableBGM);
		

		// Reset so that kill rewards and the bonus coin count start from zero.
		TotalKillNum = 0;

		startEnemyPos = new Vector3(-300.0f, -300.0f, 0.0f);

		// チュートリアルかフィーバー展開か
		int available = SingletonMonoBehaviour<Global>.Instance.User.StageInfo.GetAvailableTutorialNum();
		// The tutorial runs only when the available tutorial number equals the stage number and is
		// at most 2. With available 1 on stage 1 it runs; with available 3 it never does.
		// OnTutorialEnd restores the pause button and unpauses.
		if(available == mStageNo && available <= 2)
		{
			hudManager.ButtonPause.SetActive(false);
			SetMainGamePause(true);
			state = STATE.TUTORIAL;
		}
		else
		{
			state = STATE.READY;
		}
	}

	protected void SettingUpdateStartItem()
	{
        this.player.SettingCardItem();
	}

	//	Ready演出
	//	アクションと演出いれる
	protected void Ready()
	{
		// Step 0 runs once and starts the telop and BGM; each frame after that only waits for the
		// telop to end.
		if (this.subState == 0)
		{
			this.player.isDontMove = false;
			this.telop.StartTelop(GameTelop.TYPE.READY);	// TEXT演出
			//		BGMの再生
			GameAudioController.GetInstance().PlayBGM(GameAudioController.BGM.NORMAL);
			++this.subState;
		}

		if (this.telop.isEnd)
		{	
			//	ゲームプレイ画面へ遷移
			this.state = STATE.STAGE;
			this.player.isDontMove = false;
			this.player.isEvent = false;
			// Switching to STAGE resets subState, and PlayTimeCounter starts the stage's time
			// count.
			this.stage.PlayTimeCounter = true;

		}

	}

	//	警告演出
	protected void Warning()
	{
		//	警告演出内容の初期化
		if (this.subState == 0)
		{
			this.player.isDontPlayTimeDec = true;
			GameAudioController.GetInstance().StopBGM();
			GameAudioController.GetInstance().PlayJingle(GameAudioController.SE.WARNING, false);
			// Lowered here and restored at step 1 once the telop ends.
			GameAudioController.GetInstance().DownVolumeJingle(true);
			this.telop.StartTelop(GameTelop.TYPE.WARNING);
			++this.subState;
			
			if(stage.CheckLastBoss())
			{
				// 最終ボスワープ系の演出
				stage.PlayLastBossChange();
			}
		}

		// 演出が終わったら状態切り替えと終了
		if (this.telop.isEnd && subState == 1)
		{
			if(stage.CheckLastBoss())
			{
				GameAudioController.GetInstance().PlayBGM(GameAudioController.BGM.LAST_BOSS);
				// The last boss moves on to step 2 instead of going back to STAGE.
				++this.subState;
			}
			else 
			{
				GameAudioController.GetInstance().PlayBGM(GameAudioController.BGM.BOSS);
				this.state = STATE.STAGE;
			}
			this.player.isDontMove = false;
			stage.BossPhase = true;

			GameAudioController.GetInstance().DownVolumeJingle(false);

			if(stage.CheckLastBoss())
			{
				// The last boss skips EntryBossEnemy in this handler.
				return;
			}

			stage.EntryBossEnemy();
			
		}

		// 最終ボス演出の進行が出来ていたら終了
		if( subState == 2 && stage.OnUpdate_LastBossBgChange() )
		{
			this.state = STATE.STAGE;
		}

        // Called on every WARNING frame, including step 0.
        stage.SpeedUpBg_LastStage();
	}

	/// <summary>
	/// Both ad callbacks set the flag, so a closed ad and a failed ad both let the ending continue.
	/// </summary>
	private void OnAdClosed()
	{
		// 広告表示の終了
		resultAdFlag = true;
	}
	private void OnAdFailed(string message)
	{
		// 広告表示の終了
		resultAdFlag = true;
	}
	/// <summary>
	/// When RequestForecast returns true, there is a 2-second wait before the request. The loop
	/// then polls every frame, and Escape hides the interstitial and ends the wait. It is started
	/// by name through StartCoroutine, so renaming this method breaks both callers.
	/// </summary>
	private IEnumerator DoShowAd()
	{
		// アドモブ広告の呼び出し
		AdMobManager.Instance.SetTarget(AdMobManager.AdMobData.Target.wall);
		resultAdFlag = false;
		if (AdMobManager.Instance.RequestForecast())
		{
			yield return new WaitForSeconds(2.0f);
		}
		AdMobManager.Instance.Request(OnAdFailed, OnAdClosed, null, null, true);

		while(resultAdFlag == false)
		{
			yield return null;
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				AdMobManager.Instance.AdInterstitialHide();
				resultAdFlag = true;
			}
		}
	}

	// ステージクリア演出(ステージ上の演出)
	public void StageClear()
	{
		// Step 0 stops the audio, hides the pause button and starts the ad. Step 1 waits for both
		// the ad and the 2-second minimum, then sends a winning result. From step 2 nothing runs,
		// and the network callbacks take over.
		switch (this.subState)
		{
			case 0:
				//		単発音：ステージクリア音
				//		再生済：各種音 ボーナス以降 を止める
				GameAudioController.GetInstance().StopBGM();
				GameAudioController.GetInstance().StopJingle(GameAudioController.SE.JINGLE_BONUS_TIME);
				GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.JINGLE_STAGECLEAR);
				hudManager.ButtonPause.SetActive(false);

				// 広告の表示
				++this.subState;
				StartCoroutine("DoShowAd");
				break;
			case 1:
				mGameEndWaitTime += Time.deltaTime;
				if (resultAdFlag && mGameEndWaitTime >= 2.0f)
				{
					// 広告が終了したか
					mGameResultAchievement.SetGameAchivementParam_StageLv();
					OnConnect_Result(1);
					++this.subState;
				}
				break;
		}
	}

	//　ゲームオーバー時の演出
	protected void Gameover()
	{
		// Steps: 0 starts the ad; 1 waits, then opens the game over dialog; 2 waits for
		// AddGameoverSubStateFromDialog; 3 sends a losing result; 4 is idle.
		switch (this.subState)
		{
			case 0:
				++this.subState;
				StartCoroutine("DoShowAd");
				break;
				
			case 1:
				mGameEndWaitTime += Time.deltaTime;
				if (resultAdFlag && mGameEndWaitTime >= 2.0f)
				{
					// 広告が表示終了したか
					hudManager.PopUp_GameOverDialog.SetOpen(GamePopUpDialog.DIALOG_BUTTON_TYPE.OK);
					++this.subState;
				}
				break;
			case 2:
				// OKボタンが押されたら
				break;
			case 3:
				OnConnect_Result(0);
				++this.subState;
				break;
				
		}
	}

	/// <summary>
	/// Gameover→connection_result通信でダイアログ開いているので強制的にconnection_result送信になるよう
	/// substate == 2のときはかならず受信で次にいけるようにする
	/// </summary>
	public void AddGameoverSubStateFromDialog()
	{
		// Calls outside GAMEOVER step 2 are ignored, so repeated dialog callbacks cannot skip
		// steps.
		if( state != STATE.GAMEOVER || subState != 2 )
		{
			return;
		}

		++subState;
	}

	protected void Tutorial()
	{
		// The IsOpen check keeps the tutorial from reopening each frame. Initialize only enters
		// this state when the available number is 1 or 2, so the else branch covers 2.
		if(!TutorialManager.IsOpen())
		{
			SetMainGamePause(true);

			if (SingletonMonoBehaviour<Global>.Instance.User.StageInfo.GetAvailableTutorialNum() == 1)
			{
				TutorialManager.Open(GameTutorialManager.TUTORIAL_TYPE.TUTORIAL_01);
			}
			else
			{
				TutorialManager.Open(GameTutorialManager.TUTORIAL_TYPE.TUTORIAL_02);
			}
		}
	}


	public void OnTutorialEnd()
	{
		Debug.Log("OnTutorialEnd");
		hudManager.ButtonPause.SetActive(true);
		SetMainGamePause(false);
		// Returning to READY makes Ready start the telop and BGM from step 0.
		state = STATE.READY;
	}

	protected void Stage()
	{
		// During STAGE the stage object drives play, and it leaves STAGE through its SetState
		// event, BossDestory or SetGameover.
		stage.OnUpdate();
	}

	//	ゲームオーバー
	public void SetGameover()
	{
		GameAudioController.GetInstance().StopBGM();
		GameAudioController.GetInstance().PlayJingle(GameAudioController.SE.JINGLE_TIMEUP, false);
		// The pause is set before entering GAMEOVER; Gameover still runs because Update does not
		// gate that state.
		SetMainGamePause(true);
		hudManager.ButtonPause.SetActive(false);
		hudManager.PoUp_GameOverMessage.SetGameOverMessage(GameHUDGameOverMessage.GAMEOVER_MESSAGE_TYPE.CAT_ZERO);
		this.player.isDontMove = true;
		this.player.isEvent = true;
		state = STATE.GAMEOVER;
	}

	/*
		ステージ共通の敵などの設定
	*/
	private void CreateEnemy(GameEnemyGroupBase childGroup)
	{
		// Templates are collected including inactive ones, and EntryNum is raised to at least 1.
		// Each repetition clones only enemies whose grandparent is named EnemyEntry, passing the
		// repetition index as order; EntryNum 3 with two templates gives six clones with orders 0,
		// 0, 1, 1, 2, 2.
		GameEnemyBase[] inst = childGroup.transform.GetComponentsInChildren<GameEnemyBase>(true);
		int entryNum = childGroup.EntryNum;
		if( entryNum < 1 )
		{
			entryNum = 1;
		}
		for (int loop2 = 0; loop2 < entryNum; loop2++)
		{
			foreach (GameEnemyBase obj in inst)
			{
				if (obj.transform.parent.parent.name != "EnemyEntry")
				{
					continue;
				}

				// The route root is fetched again for each clone.
				Transform routeRoot = stage.GetNowTransform();
				GameObject pSlave = Instantiate(obj.gameObject, obj.gameObject.transform.localPosition, Quaternion.identity) as GameObject;
				int	order = loop2;
				pSlave.SetActive(true);
				pSlave.GetComponent<GameEnemyBase>().Initialize_RouteMove(transField, routeRoot, startEnemyPos, order);
			}
		}
	}

	protected void CreateUFO()
	{
		// The first GameUFO template is cloned, given a random route from the group and started at
		// order 0.
		GameUfoGroup group = transEnemyEntry.GetComponentInChildren<GameUfoGroup>();
		GameUFO[] ufoList = transEnemyEntry.GetComponentsInChildren<GameUFO>(true);
		GameObject pSlave = Instantiate(ufoList[0].gameObject, ufoList[0].gameObject.transform.localPosition, Quaternion.identity) as GameObject;

		GameObject basePointObj = group.GetRouteObject_Random();
		pSlave.SetActive(true);
		pSlave.GetComponent<GameEnemyBase>().SetMoveRoute(ref basePointObj, 0);
		pSlave.GetComponent<GameEnemyBase>().Initialize_RouteMove(transField, transEnemy, startEnemyPos, 0);
	}

	protected void CreateBoss()
	{
		stage.EntryBossEnemy();
	}

	public void CreateMeteoright(Vector3 startPos, Vector3 targetPos, GameMeteorite.METEORITE_TYPE size)
	{
		GameMeteorite.METEORITE_TYPE sizeValue = size;
		// Every meteorite template whose type matches size is cloned, so two matching templates
		// spawn two meteorites and none spawns nothing.
		GameMeteorite[] ufoList = transEnemyEntry.GetComponentsInChildren<GameMeteorite>(true);
		foreach (GameMeteorite childObj in ufoList)
		{
			if (childObj.mMeteoriteType != sizeValue)
			{
				continue;
			}

			GameObject pSlave = Instantiate(childObj.gameObject, childObj.gameObject.transform.localPosition, Quaternion.identity) as GameObject;
			pSlave.SetActive(true);
			pSlave.GetComponent<GameEnemyBase>().Initialize_NotRouteMove(transField, transEnemy, startPos);
			pSlave.GetComponent<GameMeteorite>().SetMoveParam(startPos, targetPos);
		}
	}

	// 特例　敵が死んで進行できないときに進行させる
	public void CallEnemyScreenOut(Transform groupObj)
	{
		stage.CallEnemyScreenOut(groupObj);
	}

	// ボス破壊時の移行処理
	public void BossDestory( bool escapeFlag = false )
	{

        // A boss that is not the stage boss is cleared, BGM returns to normal, and the state is
        // left unchanged.
        if( !stage.CheckStageBoss() )
        {
            // 現在ステージのボスではない場合
	        stage.BossDestory();
	        GameAudioController.GetInstance().PlayBGM(GameAudioController.BGM.NORMAL);
			return;
        }


        // An escape ends the game with the boss-escape message; a defeat goes to the bonus coin
        // sequence. Both then stop the time decrease and set isEvent.
        if ( escapeFlag )
        {
            // ボスに触ったか、ボス到着で離脱
            GameAudioController.GetInstance().StopBGM();
            GameAudioController.GetInstance().PlayJingle(GameAudioController.SE.JINGLE_TIMEUP, false);
            hudManager.ButtonPause.SetActive(false);
            hudManager.PoUp_GameOverMessage.SetGameOverMessage(GameHUDGameOverMessage.GAMEOVER_MESSAGE_TYPE.BOSS_ESCAPE);
            state = STATE.GAMEOVER;
        }
        else
        {
            // ボス撃破でボーナス
            state = STATE.BONUSGET;
        }

        player.isDontPlayTimeDec = true;
        player.isEvent = true;
        stage.BossDestory();
        subState = 0;
	}


	// ボスの攻撃中の場合は、実行中の攻撃を止める
	public void TimeStopByBossDestory()
	{
		// isEvent is set only when the stage reports that it stopped an attack.
		if(!stage.TimeStopByBossDestory())
		{
			return;
		}

		this.player.isEvent = true;
	}


	/// <summary>
	/// Used as the stage's SetState event handler; it goes through the setter, so subState resets.
	/// </summary>
	public void SetState(STATE gameSt)
	{
		state = gameSt;
	}
	
	// ピッタリ止まるかは微妙
	public void SetMainGamePause(bool flag)
	{
		// Only active children are found, so objects inactive at the time are not paused or
		// resumed. SE is stopped when pausing, and nothing here restarts it on resume.
		MainGamePause = flag;

		tk2dSpriteAnimator[] list = GetComponentsInChildren<tk2dSpriteAnimator>();
		foreach (tk2dSpriteAnimator obj in list)
		{
			obj.Paused = MainGamePause;
		}

		GameBackground[] list2 = GetComponentsInChildren<GameBackground>();
		foreach (GameBackground obj in list2)
		{
			if (MainGamePause)
			{
				obj.ScrollStop();
			}
			else
			{
				obj.ScrollStart();
			}
		}

		// 背景生成オブジェクト
		GameBackgroundRandomObject[] list3 = GetComponentsInChildren<GameBackgroundRandomObject>();
		foreach (GameBackgroundRandomObject obj in list3)
		{
			if (MainGamePause)
			{
				obj.ScrollStop();
			}
			else
			{
				obj.ScrollStart();
			}
		}

		if (flag)
		{
			GameAudioController.GetInstance().AllStopSE();
		}
	}
	/// <summary>
	/// Affects GameBackground scrolling only, not animators or random background objects; the
	/// network error handlers call it before pausing.
	/// </summary>
	public void BgScrollStop(bool flag)
	{
		GameBackground[] list2 = GetComponentsInChildren<GameBackground>();
		foreach (GameBackground obj in list2)
		{
			if (flag)
			{
				obj.ScrollStop();
			}
			else
			{
				obj.ScrollStart();
			}
		}
	}

	public void CallTransition()
	{
		// Does nothing when no footstamp transition is assigned.
		if (mFootStamp == null)
		{
			return;
		}
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_WIPE);
		mFootStamp.gameObject.SetActive(true);
		mFootStamp.Play();
	}
	
	// キャラをランダムで召喚
	protected void AddCharaRandom()
	{
		// Nothing is added at 9 characters. The id is drawn with Random.Range(0, Count), whose
		// upper bound is excluded, so an id can repeat across calls.
		if (player.charaCount >= 9)
        {
            return;
        }

        List<int> ufoCharaIDList = player.ufoCharaIDList;
        int index = Random.Range(0, ufoCharaIDList.Count);
        int id = ufoCharaIDList[index];

        GamePlayerCharaBase obj = AddChara(id);
        obj.currentPos.x += PLAYER_START_OFFSET_POS_X;
        obj.currentPos.y += PLAYER_START_OFFSET_POS_Y;
	}

	// キャラをランダムで召喚
	protected void AddCharaRandom2(int addNum)
	{
        List<int> ufoCharaIDList = player.ufoCharaIDList;

		// An index table 0..n-1 is shuffled by 1000 random swaps, so the first addNum entries give
		// distinct ids.
		int[] randTbl = new int[ufoCharaIDList.Count];
		int len = randTbl.Length;
		for (int loop = 0; loop < len; ++loop)
		{
			randTbl[loop] = loop;
		}
		for (int loop = 0; loop < 1000; loop++)
		{
			int index0 = Random.Range(0, len);
			int index1 = Random.Range(0, len);
			int swap = randTbl[index0];
			randTbl[index0] = randTbl[index1];
			randTbl[index1] = swap;
		}

		// A list shorter than addNum is used whole, and the rest comes from AddCharaRandom: with 5
		// ids and addNum 7, that is 5 distinct ids, then 2 random ones with repeats allowed. Only
		// the distinct ones are moved off-screen.
		if (ufoCharaIDList.Count < addNum)
		{
			for (int loop = 0; loop < ufoCharaIDList.Count; loop++)
			{
				GamePlayerCharaBase obj = AddStartChara(ufoCharaIDList[randTbl[loop]]);
				obj.currentPos.x += PLAYER_START_OFFSET_POS_X;
				obj.currentPos.y += PLAYER_START_OFFSET_POS_Y;
				// (-30000, -30000) is far outside the clip range.
				obj.transform.position = new Vector3(-30000, -30000, 0);
			}

			
            // 足りない分をユーフォからランダムで召喚
			int ld = addNum - ufoCharaIDList.Count;
            for(int loop = 0; loop < ld; ++loop )
            {
            	AddCharaRandom();
            }
		}
		else
		{
			for (int loop = 0; loop < addNum; loop++)
			{
				GamePlayerCharaBase obj = AddStartChara(ufoCharaIDList[randTbl[loop]]);
				obj.currentPos.x += PLAYER_START_OFFSET_POS_X;
				obj.currentPos.y += PLAYER_START_OFFSET_POS_Y;
				obj.transform.position = new Vector3(-30000, -30000, 0);
			}
		}
	}

	// キャラの追加(追加したキャラを返します)
	protected GamePlayerCharaBase AddStartChara(int no)
    {
	    // AddStartChara and AddChara differ only in calling AddStartSupport or AddSupport. Both
	    // return null at 9 characters; otherwise they place the new character at the leader's next
	    // position and refresh all character positions.
	    if (player.charaCount >= 9)
        {
            return null;
        }

        GameObject p = this.player.AddStartSupport(no);
        p.transform.localPosition = Vector3.zero;
        GamePlayerCharaBase playerChara = p.GetComponent<GamePlayerCharaBase>();
        Vector3 leaderPos = (Vector3)this.player.leaderPlayerChara.nextLocalPos;
        playerChara.currentPos.x = leaderPos.x;
        playerChara.currentPos.y = leaderPos.y;
        playerChara.ResetNextPos();
        this.player.UpdateAllPlayerCharaPos();
        return playerChara;
	}

	// キャラの追加(追加したキャラを返します)
	protected GamePlayerCharaBase AddChara(int no)
	{
	    if (player.charaCount >= 9)
        {
            return null;
        }

        GameObject p = this.player.AddSupport(no);
        p.transform.localPosition = Vector3.zero;
        GamePlayerCharaBase playerChara = p.GetComponent<GamePlayerCharaBase>();
        Vector3 leaderPos = (Vector3)this.player.leaderPlayerChara.nextLocalPos;
        playerChara.currentPos.x = leaderPos.x;
        playerChara.currentPos.y = leaderPos.y;
        playerChara.ResetNextPos();
        this.player.UpdateAllPlayerCharaPos();
        return playerChara;
	}

	/// <summary>
	/// The sprite of the bonus coin effect, faded and scaled by BonusGet and destroyed at its end.
	/// </summary>
	protected GameObject bonusCoinAppearEffect = null;

    protected const float BONUS_COIN_POS_X = 320.0f;
    protected const float BONUS_COIN_POS_Y = 760.0f;
    protected const float BONUS_COIN_POS_Z = 300.0f;
    protected const int BONUS_COIN_APPEAR_EFFECTID = 8;
	protected Color bonusCoinAppearEffectColor = Color.white;
	protected Vector3 bonusCoinAppearEffectScale = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// Steps: 0 sets up the effect and audio; 1 fades in over 2 s; 100 plus N then drops one item
	/// every 0.1 s and counts down; 9999 fades out over 1 s, then moves to STAGECLEAR.
	/// </summary>
	protected void BonusGet()
	{
		if (MainGamePause)
		{
			return;
		}

		if (subState == 0)
		{
		    // Fever is ended, and power-up and auto capture are reset, before the bonus starts.
		    if( player.isFever )
		    {
		        player.FeverEnd();
        	}
            player.SetPowerUpRate(0.0f, 1.0f);	//	powerupの掛け算値設定
			player.SetAutoCapture(0.0f);

			hudManager.GameClearBonus.PlayLaseStageClearBonus();
			timeCounter = 0;
			subState = 1;

			Vector3 currentPos = Vector2.zero;
			currentPos.x = BONUS_COIN_POS_X;
			currentPos.y = 744.0f;
			currentPos.z = BONUS_COIN_POS_Z;
			GameObject effect = GameEffectController.GetInstance().UseEffectObject(BONUS_COIN_APPEAR_EFFECTID, currentPos, 0.0f);
			bonusCoinAppearEffect = effect.GetComponentInChildren<tk2dSprite>().gameObject;
			bonusCoinAppearEffectColor.a = 0;
			bonusCoinAppearEffect.GetComponent<tk2dSprite>().color = bonusCoinAppearEffectColor;
			bonusCoinAppearEffect.transform.localScale = bonusCoinAppearEffectScale;

	        GameAudioController.GetInstance().StopBGM();
			GameAudioController.GetInstance().StopJingle(GameAudioController.SE.JINGLE_FERVER);
			GameAudioController.GetInstance().PlayJingle(GameAudioController.SE.JINGLE_BONUS_TIME, true);
		}
		else if (subState == 1)
		{
            timeCounter += Time.deltaTime;
			float fadeInTime = 2.0f;
			if (timeCounter <= fadeInTime)
			{
				// At timeCounter 1.0 the alpha is 0.4 and the scale 0.5, reaching 0.8 and 1.0 at 2
				// s.
				bonusCoinAppearEffectColor.a = 0.8f * (timeCounter / fadeInTime);
				bonusCoinAppearEffectScale.x = 1.0f * (timeCounter / fadeInTime);
                bonusCoinAppearEffectScale.y = bonusCoinAppearEffectScale.x;
			}
			else
			{
				bonusCoinAppearEffectColor.a = 0.8f;
				bonusCoinAppearEffectScale.x = 1.0f;
                bonusCoinAppearEffectScale.y = bonusCoinAppearEffectScale.x;
			}
			bonusCoinAppearEffect.GetComponent<tk2dSprite>().color = bonusCoinAppearEffectColor;
			bonusCoinAppearEffect.transform.localScale = bonusCoinAppearEffectScale;
			// The bonus waits for both the telop end and the full fade-in.
			if (telop.isEnd && timeCounter > fadeInTime )
			{
				// With TotalKillNum 2 the minimum of 3 gives subState 103 and three drops; with 25
				// it gives 125 and 25 drops.
				subState = TotalKillNum;  // 討伐数分
				if (subState < 3)
				{
					subState = 3;
				}

				subState += 100;  // subState飛び防止処理が入っているために表示猫指定のときは飛ばされちゃう問題対応
				timeCounter = 0;
			}
		}
		else if (subState < 9999)
		{
		    // timeCounter was reset to 0, so the first drop happens on the next frame.
		    timeCounter -= Time.deltaTime;
			if (timeCounter <= 0)
			{
				for (int loop = 0; loop < 1; loop++)
				{
					float x = 320.0f;
					float y = BONUS_COIN_POS_Y;
					int bonusItemId = Random.Range(0, 100);
					if(bonusItemId < 78)
					{
						// 78%
						bonusItemId = 1;
					}
					else if(bonusItemId < 89)
					{
						// 11%
						bonusItemId = 2;
					}
					else if(bonusItemId < 97)
					{
						// 8%
						bonusItemId = 3;
					}
					else
					{
						// 3%
						bonusItemId = 4;
					}
					Vector3 obj_pos = new Vector3(x, y, player.transform.position.z);
					// When no unused item is available, nothing spawns, but the drop is still
					// counted.
					GameObject itemObj = GameItemBase.getUnuseItem(bonusItemId);
					if (itemObj != null)
					{
						GameItemBase[] cList = itemObj.GetComponentsInChildren<GameItemBase>(true);
						foreach (GameItemBase item in cList)
						{
							item.Use(obj_pos, true);
						}
					}
				}
				timeCounter = 0.10f;
				--subState;
			}

			// From 103 the drops go to 102, 101 and 100; reaching 100 ends them, so exactly N
			// items drop.
			if( subState <= 100)
			{
				timeCounter = 1.0f;
				subState = 9999;
				hudManager.GameClearBonus.PlayEndLaseStageClearBonus();
			}
		}
		else
		{
            // timeCounter starts at 1.0, so the fade is applied at once: alpha 0.8 times the
            // remaining time and scale 1.0 times it, until it hits 0.
            timeCounter -= Time.deltaTime;
			if (timeCounter <= 1.0f)
			{
                bonusCoinAppearEffectColor.a = 0.8f * (timeCounter / 1.0f);
                bonusCoinAppearEffect.GetComponent<tk2dSprite>().color = bonusCoinAppearEffectColor;
				bonusCoinAppearEffectScale.x = 1.0f * (timeCounter / 1.0f);
                bonusCoinAppearEffectScale.y = bonusCoinAppearEffectScale.x;
				bonusCoinAppearEffect.transform.localScale = bonusCoinAppearEffectScale;
			}
			if (timeCounter <= 0)
			{
                Destroy(bonusCoinAppearEffect.gameObject);
				state = STATE.STAGECLEAR;
			}
		}
	}

	public void StartFever()
	{
        player.FeverStartChangeLeader();
	}

	public bool IsFeverChara()
	{
		// True when at least one fever character is present.
		return player.GetFeverCharaNum() > 0;
	}
	
	//	MarstKill数字
	protected int TotalKillNum;
	protected MasterTotalKillReward.Detail TotalKilRewardNext;

	/// <summary>
	/// Each addition re-checks the reward, but only the new total is checked, so an addition that
	/// jumps past a listed count does not award it.
	/// </summary>
	public void AddTotalKillNum(int add)
	{
		TotalKillNum += add;
		UpdateNextTotalKillReward();
	}

	protected void UpdateNextTotalKillReward()
	{
		// A zero total does nothing. Otherwise the total is folded into 1..max, so with a max of
		// 50, 120 gives 20 and 100 gives 50. A reward spawns only when a master entry has exactly
		// that killCount.
		if( TotalKillNum == 0 )
		{
			return;
		}
		int killCountMax = ConstData.GetIntNum(ConstData.INT_NUM.TOTALKILL_REWARD_MAX);
		int killCount = TotalKillNum % killCountMax;
		if( killCount == 0 )
		{
			killCount = killCountMax;
		}

		foreach (var detail in SingletonMonoBehaviour<MasterData>.Instance.TotalKillReward.details)
		{
			if( detail.killCount != killCount )
			{
				continue;
			}
			TotalKilRewardNext = detail;
			SetTotalKillReward(detail);
			break;
		}
	}

	public void SetTotalKillReward( MasterTotalKillReward.Detail detail )
	{
		// 報酬抽出
		MasterTotalKillReward.TOTALKILLREWARD_ITEM item = MasterTotalKillReward.TOTALKILLREWARD_ITEM.POWERUP;
		// A weighted pick: per is 0..99 and walks entries 1 to 5, subtracting each weight. With
		// weights 30 and 20 for entries 1 and 2, per 45 becomes 15 and picks entry 2. If no entry
		// matches, POWERUP is kept, and entry 0 is never consulted.
		int per = Random.Range(0, 100);
		for( int loop = 1; loop < 6; ++loop )
		{
			if(per < detail.rewardItemPer[loop] )
			{
				item = (MasterTotalKillReward.TOTALKILLREWARD_ITEM)loop;
				break;
			}
			per -= detail.rewardItemPer[loop];
		}

		int itemId = 0;
		bool coinFrag = false;
		int killCountMax = ConstData.GetIntNum(ConstData.INT_NUM.TOTALKILL_REWARD_MAX);
		int killCount = TotalKillNum / killCountMax;
		int killCountMod = TotalKillNum % killCountMax;
		// With a max of 50, a total of 120 shows 2*50 + 20 and a total of 100 shows 2*50 + 0, so
		// the HUD matches the total whenever the detail was chosen by UpdateNextTotalKillReward.
		hudManager.GameTotalKillCount.SetCount( killCount * killCountMax + ( killCountMod != 0 ? detail.killCount : 0 ) );

        // Each reward kind maps to a master item id, and any other kind leaves 0, which spawns
        // nothing.
        switch (item) 
		{
		case MasterTotalKillReward.TOTALKILLREWARD_ITEM.POWERUP:
			itemId = 5;		
			break;
		case MasterTotalKillReward.TOTALKILLREWARD_ITEM.SCOREUP:
			itemId = 6;
			break;
		case MasterTotalKillReward.TOTALKILLREWARD_ITEM.CAPTURE:
			itemId = 8;
			break;
		case MasterTotalKillReward.TOTALKILLREWARD_ITEM.COIN_MANY:
			itemId = 1;
			coinFrag = true;
			break;
		case MasterTotalKillReward.TOTALKILLREWARD_ITEM.HATENA:
			itemId = 11;
			break;
		default:
			break;
		}

		// 報酬設定
		if( itemId != 0 )
		{
			MasterItem.Detail data = SingletonMonoBehaviour<MasterData>.Instance.Items.FindID(itemId);

			int num = 1;
			// Item 1 gets a count of PLAYER_CHARA_MAX (10), or 20 when it came from COIN_MANY;
			// every other item gets 1.
			if( itemId == 1 )
			{
				if( !coinFrag )
				{
					num = PLAYER_CHARA_MAX;
				}
				else
				{
					num = 20;
				}
			}

			string path = string.Format("GameMain/Enemy/EnemyPresent");
			// The prefab is loaded from Resources on every reward.
			GameObject baseObject = Resources.Load(path) as GameObject;
			GameObject slave = Instantiate(baseObject, baseObject.transform.localPosition, baseObject.transform.rotation) as GameObject;
			// The local named transEnemy holds the field transform, not the enemy container.
			Transform transEnemy = GameMainController.GetInstance().GetFieldTransform();

			slave.GetComponent<GamePresent>().Initialize_NotRouteMove(transEnemy, GameMainController.GetInstance().GetEnemyTransform(), new Vector3(320.0f, CLIP_MAX_Y, 0.0f));
			slave.GetComponent<GamePresent>().SetItem(data, num);
			slave.GetComponent<GamePresent>().SetVisible(true);
			slave.SetActive(true);
		}
	}

	// 画面ゆらし
	public void SetShake(float sWidth, float sTime)
	{
		// A call while shaking restarts the shake with the new width and time.
		isShakeFlag = true;
		mShakeTime = 0;
		mShakeTimeMax = sTime;
		mShakeWidth = sWidth;
		mShakeCount = 0;
	}

	protected void OnUpdate_Shake()
	{
		if(!isShakeFlag)
		{
			return;
		}
		mShakeTime += Time.deltaTime;
		// The amplitude falls linearly to zero: with width 10 over 0.5 s, it is 5 at 0.25 s.
		float t = mShakeTime/mShakeTimeMax;
		if( t >= 1.0f )
		{
			t = 1.0f;
		}
		float w = mShakeWidth*(1.0f-t);
		Vector3 v = new Vector3(w,w,0);
		// Over each four frames the offset signs cycle (+,+), (-,-), (+,-), (-,+).
		if(mShakeCount%4 == 1 ||mShakeCount%4 == 3)
		{
			v.x = v.x*-1;
		}
		if(mShakeCount%4 == 1 ||mShakeCount%4 == 2)
		{
			v.y = v.y*-1;
		}
		// Moves this controller's own transform, and the end of the shake puts it back at zero.
		transform.localPosition = v;
		mShakeCount++;

		// Runs only when Update reaches it, so a paused gated state holds the current offset.
		if(mShakeTime < mShakeTimeMax)
		{
			return;
		}
		transform.localPosition = Vector3.zero;
		isShakeFlag = false;
	}

    // 通信
    /// <summary>
    /// ゲーム戻る→タイトルの通信
    /// </summary>
    public void OnConnect_Retire()
    {
        NetworkIndicator.Play(ConnectingIndicator.Type.Normal);

        // プレイ結果
        mPutPlayResultNetWorkController.Retire = 1;
        mPutPlayResultNetWorkController.WinFlag = 0;
        mPutPlayResultNetWorkController.Score = 0;
        mPutPlayResultNetWorkController.CatCoin = 0;
        mPutPlayResultNetWorkController.RescueCat = 0;
        mPutPlayResultNetWorkController.DestoryEnemy = 0;
        mPutPlayResultNetWorkController.DestoryBoss = 0;
        // Handlers are added to the shared fields, which the retry path reuses.
        Connection_Success += OnConnect_Result_Retire_Success;
        Connection_Error += OnConnect_Result_Failed;
        Connection_Maintenance += OnConnect_Result_Maintenance;
        Connection_VersionDifference += OnConnect_Result_VersionDifference;

        mPutPlayResultNetWorkController.PutPlayResult(Connection_Success, Connection_Error, Connection_Maintenance, Connection_VersionDifference);
    }

	/// <summary>
	/// ゲーム終了通信
	/// </summary>		
	/// <param name="winState">0:ゲームオーバー(リトライ不可) 1:ゲームクリアー ※リトライ可能で終了時は終了処理をリトライ通信時に行う</param>
	public void OnConnect_Result(ushort winState)
	{
		// winState 1 is a clear and 0 a game over; both use OnConnect_Result_Success when the
		// upload succeeds.
		GameAudioController.GetInstance().StopBGM();
		NetworkIndicator.Play(ConnectingIndicator.Type.Normal);

		mGameResultAchievement.SetGameAchivementParam_Score();

		KPIController.SetEvent(Mitchiri.KPIEvent.Difficulty, SingletonMonoBehaviour<Global>.Instance.GameArgument.Level);
		KPIController.SetEvent(Mitchiri.KPIEvent.Score, hudManager.ResultScore);
		CharacterData.Detail leader = SingletonMonoBehaviour<Global>.Instance.User.Leader;
		int leaderId = 0;
		// With no leader set, the KPI event gets leader id 0.
		if (leader != null)
		{
			leaderId = leader.Id;
		}
		KPIController.SetEventStageEnd(winState == 1 ? true : false, 
										SingletonMonoBehaviour<Global>.Instance.GameArgument.Level, 
										SingletonMonoBehaviour<Global>.Instance.GameArgument.Stage, 
										hudManager.ResultScore, leaderId);

		// プレイ結果
		mPutPlayResultNetWorkController.Retire = 0;
		mPutPlayResultNetWorkController.WinFlag = winState;
		// The HUD result values and player counters are cast to uint for the upload.
		mPutPlayResultNetWorkController.Score = (uint)hudManager.ResultScore;
		mPutPlayResultNetWorkController.CatCoin = (uint)hudManager.ResultCoin;
		mPutPlayResultNetWorkController.RescueCat = (uint)player.helpCatNum;
		mPutPlayResultNetWorkController.DestoryEnemy = (uint)player.destoryEnemyNum;
		mPutPlayResultNetWorkController.DestoryBoss = (uint)player.destoryBossNum;
		Connection_Success += OnConnect_Result_Success;
		Connection_Error += OnConnect_Result_Failed;
		Connection_Maintenance += OnConnect_Result_Maintenance;
		Connection_VersionDifference += OnConnect_Result_VersionDifference;

		mPutPlayResultNetWorkController.PutPlayResult(Connection_Success, Connection_Error, Connection_Maintenance, Connection_VersionDifference);
	}

	// 通信リトライ
	public void OnConnect_Result_RetryConnect()
	{
		NetworkIndicator.Play(ConnectingIndicator.Type.Normal);
		// Resends with the combined handlers, so a retried retire still ends with the title
		// transition.
		mPutPlayResultNetWorkController.PutPlayResult(Connection_Success, Connection_Error, Connection_Maintenance, Connection_VersionDifference);
	}

    public void OnConnect_Result_Success(PutPlayResultNetworkController networkManager)
    {
        NetworkIndicator.Stop();

		// The achievement parameters are committed only after the server accepts the result,
		// before the clear dialog opens.
		mGameResultAchievement.UpdateGameAchivementParam();

        hudManager.OnOpenStageClearDialog();
    }

    public void OnConnect_Result_Retire_Success(PutPlayResultNetworkController networkManager)
    {
        NetworkIndicator.Stop();
        hudManager.PauseDialog.GoToTitleBack();
    }

    public void OnConnect_Result_Failed(PutPlayResultNetworkController networkManager)
    {
        // The game is paused and the pause button hidden, and a YES_NO dialog offers the retry.
        NetworkIndicator.Stop();
        hudManager.ButtonPause.SetActive(false);
        BgScrollStop(true);
        SetMainGamePause(true);
        hudManager.PopUp_ErrorMessage.SetErrorDialogMessage(GameHUDErrorMessage.ERROR_MESSAGE_TYPE.CONNECT_ERROR);
        hudManager.PopUp_ErrorDialog.SetOpen(GamePopUpDialog.DIALOG_BUTTON_TYPE.YES_NO); // リトライ中が一時変な動きになるので、リトライ禁止にするときはNoだけの表示にするようにしてね
    }

    // メンテに引っかかったとき
    public void OnConnect_Result_Maintenance(PutPlayResultNetworkController networkManager)
    {
        NetworkIndicator.Stop();
        hudManager.ButtonPause.SetActive(false);
        BgScrollStop(true);

        SetMainGamePause(true);
        MaintenanceUtil.GoMaintenance();
    }

    // バージョン相違のコードを受け取ったとき
    public void OnConnect_Result_VersionDifference(PutPlayResultNetworkController networkManager)
    {
        NetworkIndicator.Stop();
        hudManager.ButtonPause.SetActive(false);
        BgScrollStop(true);

        SetMainGamePause(true);
        // The OK dialog leads on to PopupErrorVersionDifferenceEnd.
        hudManager.PopUp_ErrorMessage.SetErrorDialogMessage(GameHUDErrorMessage.ERROR_MESSAGE_TYPE.VERSION_DEFFERENCE);
        hudManager.PopUp_ErrorDialog.SetOpen(GamePopUpDialog.DIALOG_BUTTON_TYPE.OK);
    }

    public void PopupErrorVersionDifferenceEnd()
    {
		VersionDifferentUtil.GoVersionDifferent();
	}

    private void OnBackKeyDialogOpen()
    {
        // The back key acts like the pause button only while the game is unpaused and the button
        // is shown, so tutorials, endings and dialogs ignore it.
        if (MainGamePause)
        {
            return;
        }
        if (!hudManager.ButtonPause.activeSelf)
        {
            return;
        }

        hudManager.OnClickPauseButton();
    }
    private void OnBackKeyDialogClose(bool result)
    {
    }
}
