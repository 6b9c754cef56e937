/*
 * Runs the in-game HUD: score and coin counters, two item-timer gauges, pause and sound toggles,
 * the network-error and game-over popups, and the end-of-stage result flow. Awake connects dialog
 * callbacks and the BGM/SE toggle groups to the handlers here. Those handlers mostly forward to
 * the GameMainController and GameAudioController singletons. At stage end, OnOpenStageClearDialog
 * picks a result page, and the dialog's activation callbacks fill in values and write player stats
 * to Global.Instance.User. Leaving for the menu goes through GoToScene_Menu, either at once or
 * after the 1.5 second delay counted in Update, while pause Retry reloads the stage directly.
 */
using UnityEngine;
using System;


public class GameHUDManager : MonoBehaviour
{
	/// <summary>
	/// These are invoked without a null check in OnClickPauseButton and OnClosedPauseDialog, and
	/// the empty handlers attached in Awake keep them non-null.
	/// </summary>
	public event Action OnPauseEnter;
	public event Action OnPauseLeave;

	/// <summary>
	/// Raised by the toggle-group handlers with true when index 1 is selected; the subscribers set
	/// in Awake apply the flag.
	/// </summary>
	public event Action<bool> OnChangeEnableBGM;
	public event Action<bool> OnChangeEnableSE;
	
	public GameObject RootPlay = null;
	
	// Dialog
	public GamePauseDialog PauseDialog = null;
	public GameResultDialog ResultDialog = null;

	// Various value
	public GameHUDDigitValues ScoreValues = null;
	public GameHUDDigitValues CoinValues = null;

	// Result
	public GameHUDDigitValues ResultStageLvValues = null;
	public GameHUDDigitValues ResultStageNoValues = null;
	public tk2dTextMesh		ResultStageLvString = null;
	public tk2dTextMesh		ResultStageNameString = null;
	public GameHUDDigitValues ResultZakoScoreValues = null;
	public GameHUDDigitValues ResultBossScoreValues = null;
	public GameHUDDigitValues ResultCardScoreValues = null;
	public GameHUDDigitValues ResultAllScoreValues = null;
	public GameHUDDigitValues ResultCoinValues = null;
	public GameHUDDigitValues ResultHelpCatValues = null;
	public tk2dSprite LeaderCatSprite = null;

	// Gages
	public GameHUDItemTimeGage ItemTimeGage = null;

	/// <summary>
	/// Holds the last dialog choice, stored before it is acted on, and stays Exit until a dialog
	/// closes.
	/// </summary>
	public GamePauseDialog.Result PauseResult = GamePauseDialog.Result.Exit;
	public GameResultDialog.Result GameEndResult = GameResultDialog.Result.Exit;

	public GameHUDRankDialog GameRankDialog = null;
	public GameHUDClearBonus GameClearBonus = null;
	public GameHUDTotalKillCount GameTotalKillCount = null;

	public GameObject ButtonPause = null;

	// ネットワークエラーダイアログ
	public GamePopUpDialog PopUp_ErrorDialog = null;
	public GameHUDErrorMessage PopUp_ErrorMessage = null;

	// ゲームオーバーダイアログ
	public GamePopUpDialog PopUp_GameOverDialog = null;
	public GameHUDGameOverMessage PoUp_GameOverMessage = null;

	private int coins = 0;
	private int score = 0;

	private float powerUpTime = 0;
	private float autoCaptureTime = 0;
	private float powerUpMaxTime = 0;
	private float autoCaptureMaxTime = 0;


	public tk2dUIToggleButtonGroup BGMGroup = null;
	public tk2dUIToggleButtonGroup SEGroup = null;

	/// <summary>
	/// Tracks the SE toggle: 0 until the SE group first changes, then 1 after a switch to index 1
	/// and 2 after a switch to index 0. It gates the click sound on both toggle groups.
	/// </summary>
	private byte  mInitToogleSeNo = 0;



	public int Coins
	{
		get { return this.coins; }
		set
		{
			this.coins = value;
			// Every write also updates the on-screen counter, so CoinValues must be non-null
			// before Coins is set.
			this.CoinValues.Value = this.coins;
		}
	}

	public int Score
	{
		get { return this.score; }
		set
		{
			this.score = value;
			this.ScoreValues.Value = this.score;
		}
	}

	/// <summary>
	/// Applies the COIN_UP card power as a percentage bonus and truncates: 200 coins with power 15
	/// gives 200 + 30 = 230. It is recomputed on each read.
	/// </summary>
	public int ResultCoin
	{
		get {
			float upValue = (float)GameMainController.GetInstance().cardItem.GetCardItemPower(MasterCardItem.TYPE.COIN_UP) / 100.0f;
			float resultValue = (float)this.Coins + ((float)this.Coins * upValue);
			return (int)resultValue;
		}
	}

	/// <summary>
	/// Uses the same formula with SCORE_UP: a score of 1234 with power 10 gives 1357.4, returned as
	/// 1357.
	/// </summary>
	public int ResultScore
	{
		get {
			float upValue = (float)GameMainController.GetInstance().cardItem.GetCardItemPower(MasterCardItem.TYPE.SCORE_UP) / 100.0f;
			float resultValue = (float)this.Score + ((float)this.Score * upValue);
			return (int)resultValue;
		}
	}
	
	public Vector3 PowerUpGagePos
	{
		get  { return ItemTimeGage.FirstGageCntl.gameObject.transform.position; }
	}

	public float PowerUpTime
	{
		get { return this.powerUpTime; }
		set 
		{ 
			// Writing the current value returns early, so setting 0 at start leaves the gauge
			// hidden as Awake left it. Otherwise a positive time shows the first gauge, zero or
			// less hides it, and the gauge value is updated.
			if (this.powerUpTime == value) { return; }
			this.powerUpTime = value;
			
			if (this.powerUpTime <= 0f && ItemTimeGage.FirstGageCntl.gameObject.activeSelf)
			{
				ItemTimeGage.FirstGageCntl.gameObject.SetActive(false);
			}
			else if (this.powerUpTime > 0f && !ItemTimeGage.FirstGageCntl.gameObject.activeSelf)
			{
				ItemTimeGage.FirstGageCntl.gameObject.SetActive(true);
			}
			ItemTimeGage.FirstGageCntl.Value = this.powerUpTime;
			
		}
	}
	public float PowerUpMaxTime
	{
		get { return this.powerUpMaxTime; }
		set 
		{
			this.powerUpMaxTime = value;
			ItemTimeGage.FirstGageCntl.MaxValue = this.powerUpMaxTime;
		}
	}
	public Vector3 AutoCaptureGagePos
	{
		get  { return ItemTimeGage.ThirdGageCntl.gameObject.transform.position; }
	}
	/// <summary>
	/// Applies the same show/hide rule as PowerUpTime to the third gauge. The second gauge is only
	/// hidden in Awake.
	/// </summary>
	public float AutoCaptureTime
	{
		get { return this.autoCaptureTime; }
		set 
		{ 
			if (this.autoCaptureTime == value) { return; }
			this.autoCaptureTime = value;
			
			if (this.autoCaptureTime <= 0f && ItemTimeGage.ThirdGageCntl.gameObject.activeSelf)
			{
				ItemTimeGage.ThirdGageCntl.gameObject.SetActive(false);
			}
			else if (this.autoCaptureTime > 0f && !ItemTimeGage.ThirdGageCntl.gameObject.activeSelf)
			{
				ItemTimeGage.ThirdGageCntl.gameObject.SetActive(true);
			}
			
			ItemTimeGage.ThirdGageCntl.Value = this.autoCaptureTime;
			
		}
	}
	public float AutoCaptureMaxTime
	{
		get { return this.autoCaptureMaxTime; }
		set 
		{ 
			this.autoCaptureMaxTime = value; 
			ItemTimeGage.ThirdGageCntl.MaxValue = this.autoCaptureMaxTime;
		}
	}
	
	
	
	public void CallTransition()
	{
		GameMainController.GetInstance().CallTransition();
	}
	
	// ゲームオーバーダイアログのOKがタップされた
	public void OnClickGameOverOk()
	{
		// Disabling the collider first stops further taps from reaching the dialog while it
		// closes.
		PopUp_GameOverDialog.SetButtonCollider( false );
		PopUp_GameOverDialog.SetClose();
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.SYS_KETTEI );

		GameMainController.GetInstance().AddGameoverSubStateFromDialog();
	}

	/// <summary>
	/// Wired to the error dialog's No button. It starts the transition and sets isGotoTitle, and
	/// Update loads the menu 1.5 seconds later.
	/// </summary>
	public void OnClickMenuBack()
	{
		PopUp_ErrorDialog.SetButtonCollider( false );
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.SYS_KETTEI );

		isGotoTitle = true;
		CallTransition();
	}
	
	public void OnClickAppEnd()
	{
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.SYS_KETTEI );
		PopUp_ErrorDialog.SetButtonCollider( false );
		VersionDifferentUtil.GoVersionDifferent();
	}
	
	/// <summary>
	/// Wired to the error dialog's Yes button, and asks the game controller to retry the result
	/// connection.
	/// </summary>
	public void OnClickRetryResult()
	{
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.SYS_WINDOW_OFF );
		PopUp_ErrorDialog.SetClose();
		GameMainController.GetInstance().OnConnect_Result_RetryConnect();
	}


	public void OnOpenResultDialog()
	{
		GameAudioController.GetInstance().PlayJingle( GameAudioController.SE.JINGLE_GAMEOVER, true);

		ResultDialog.Open(GameResultDialog.ResultType.RESULT, true);
	}

	/// <summary>
	/// Picks one page in priority order: high score first, then rank-up, otherwise the plain
	/// result. With a stored high score of 5000 and ResultScore 5200, HIGHSCORE opens and the
	/// rank-up check is skipped.
	/// </summary>
	public void OnOpenStageClearDialog()
	{
		GameAudioController.GetInstance().PlayJingle( GameAudioController.SE.JINGLE_GAMEOVER, true);
		
		int resultScore = ResultScore;

		// ハイスコア更新メニューチェック
		if(resultScore > Global.Instance.User.HighScore)
		{
			ResultDialog.Open(GameResultDialog.ResultType.HIGHSCORE, true);
			return;
		}

		// ランクアップチェック
		// ダイアログを開く
		if(ResultDialog.CheckRankUp())
		{
			ResultDialog.Open(GameResultDialog.ResultType.RANKUP, true);
			return;
		}

		ResultDialog.Open(GameResultDialog.ResultType.RESULT, true);
	}
	
	public void OnActiveHiScoreDialog()
	{

	}

	public void OnActiveRankUpDialog()
	{
		GameRankDialog.SetRankNo( ResultScore );
	}

	/// <summary>
	/// High score and best kill count only ever rise, while kill total and coins accumulate. Each
	/// call therefore adds this run's kills and ResultCoin again.
	/// </summary>
	public void OnActiveResultDialog()
	{


		int memberKillCount = GameMainController.GetInstance().player.destoryEnemyNum;
		if( Global.Instance.User.HighScore < ResultScore )
			Global.Instance.User.HighScore = ResultScore;
		if( Global.Instance.User.DestroyMax < memberKillCount )
			Global.Instance.User.DestroyMax = memberKillCount;
		
		Global.Instance.User.DestroyTotal += memberKillCount;
		Global.Instance.User.Coin += ResultCoin;

		ResultCoinValues.Value = ResultCoin;

		ResultStageLvString.text = GameMainController.GetInstance().stage.StageLv.ToString();
		
		string stagename = "宇宙";
		// Stage numbers 1 to 6 map to display names, and any other number keeps the stage 1 name
		// set just above.
		switch( GameMainController.GetInstance().stage.GetStageNo() )
		{
		case 1: stagename = "宇宙"; break;
		case 2: stagename = "なぞの遺跡"; break;
		case 3: stagename = "月面"; break;
		case 4: stagename = "小惑星群"; break;
		case 5: stagename = "炎の惑星"; break;
		case 6: stagename = "母艦内部"; break;
		default:break;
		}
		ResultStageNameString.text = stagename;
		
		ResultHelpCatValues.Value = GameMainController.GetInstance().player.helpCatNum;

		ResultZakoScoreValues.Value = (int)GameMainController.GetInstance().player.score_zako;
		ResultBossScoreValues.Value = (int)GameMainController.GetInstance().player.score_boss;
		// Shows only the card bonus part: 1234 × 10 / 100 gives 123.
		ResultCardScoreValues.Value = (int)((float)Score* (float)GameMainController.GetInstance().cardItem.GetCardItemPower(MasterCardItem.TYPE.SCORE_UP) / 100.0f);

		ResultAllScoreValues.Value = ResultScore;

		// The character id is padded to two digits, so id 3 gives playercat_icon_03.
		string iconStr = "playercat_icon_" + Global.Instance.User.UseCharacterId.ToString("00");
		LeaderCatSprite.SetSprite(iconStr);

		RootPlay.SetActive( false );
	}
	
	public void OnCloseResultDialog(GameResultDialog.Result result)
	{
		GameEndResult = result;
	
		GameMainController.GetInstance().SetMainGamePause( false );
		
		GoToScene_Menu();
	}

	
	
	
	
	// Pause部
	
	public void OnClickPauseButton()
	{
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.SYS_KETTEI );

		// Pauses before opening the dialog; OnClosedPauseDialog clears the pause whatever the
		// result.
		GameMainController.GetInstance().SetMainGamePause( true );
		PauseDialog.Open();
		OnPauseEnter();
	}

	public void OnClosedPauseDialog(GamePauseDialog.Result result)
	{
		PauseResult = result;
		
		GameMainController.GetInstance().SetMainGamePause( false );
		
		// Retry destroys the ad and reloads Stage01 without the item clear that GoToScene_Menu
		// does. Return raises OnPauseLeave to resume play.
		switch (result)
		{
		case GamePauseDialog.Result.Exit:		// タイトルへもどる
			GoToScene_Menu();
			break;
			
		case GamePauseDialog.Result.Retry:		// はじめから
			AdManager.AdDestroy();
			Application.LoadLevel("Stage01");
			break;
			
		case GamePauseDialog.Result.Return:		// 戻る
			OnPauseLeave();
			break;
		}
	}
	
	
	/// <summary>
	/// Common exit: clears the items chosen for this run, removes the ad, turns off
	/// BackKeyChecker.EnableQuit and loads MainMenu.
	/// </summary>
	private void GoToScene_Menu()
	{
		Global.Instance.GameArgument.UseItem.Clear();
		AdManager.AdDestroy();
		BackKeyChecker.EnableQuit = false;
		Application.LoadLevel("MainMenu");
	}
	
	

	
	
	private void Awake()
	{
		GamePauseDialog pauseDialog = PauseDialog.GetComponent< GamePauseDialog >();
		pauseDialog.OnClosed += OnClosedPauseDialog;
		pauseDialog.Call_Tranistion += this.CallTransition;


		// ネットワークエラー
		PopUp_ErrorDialog.Call_Yes += this.OnClickRetryResult;
		PopUp_ErrorDialog.Call_No  += this.OnClickMenuBack;
		PopUp_ErrorDialog.Call_Ok  += this.OnClickAppEnd;

		// ゲームオーバー
		PopUp_GameOverDialog.Call_Ok += this.OnClickGameOverOk;
		
		
		// 一時停止
		OnPauseEnter +=	() => {
		};
		OnPauseLeave +=	() => {
		};

		
		// オプション BGM, SE
		OnChangeEnableBGM +=	(bool value) => {
			// Keeps four places in step: the controller flag, GameAudioController, the saved
			// options and the TinyAudio BGM volume, which is set to 1 or 0.
			GameMainController.GetInstance().EnableBGM = value;
			// BGMのボリューム
			GameAudioController.GetInstance().SetEnableBGM(value);
			Global.Instance.Options.EnableBGM = value;
			TinyAudioController bgm = TinyAudio.GetController(TinyAudio.Type.BGM, "BGM");
			bgm.volume = ( value ) ? 1f : 0f;
		};
		
		OnChangeEnableSE +=	(bool value) => {
			GameMainController.GetInstance().EnableSE = value;
			// Turning SE off also stops any SE already playing.
			if( !value )
				GameAudioController.GetInstance().AllStopSE();

			Global.Instance.Options.EnableSE = value;
			TinyAudioController se = TinyAudio.GetController(TinyAudio.Type.SE, "SE");
			se.volume = ( value ) ? 1f : 0f;
		};
		
		
		
		GameResultDialog resultDialog = ResultDialog.GetComponent< GameResultDialog >();
		resultDialog.OnClosed		+= OnCloseResultDialog;
		resultDialog.OnActive		+= OnActiveResultDialog;
		resultDialog.OnActive_HighScore	+= OnActiveHiScoreDialog;
		resultDialog.OnActive_RankUp	+= OnActiveRankUpDialog;
		resultDialog.Call_Tranistion+= this.CallTransition;


		// Index 1 means enabled. These selections are made before the OnChange handlers below are
		// attached, so they don't reach those handlers.
		BGMGroup.SelectedIndex = ( Global.Instance.Options.EnableBGM ) ? 1 : 0;
		SEGroup.SelectedIndex = ( Global.Instance.Options.EnableSE ) ? 1 : 0;
		mInitToogleSeNo = 0;
		BGMGroup.OnChange += (obj) => {
			
			OnChangeEnableBGM( ( obj.SelectedIndex == 0 ) ? false : true );
			// BGM toggles stay silent until the SE group was last switched on.
			if( mInitToogleSeNo == 1 ) GameAudioController.GetInstance().PlaySE( GameAudioController.SE.SYS_KETTEI );
			
		};
		SEGroup.OnChange += (obj) => {
			
			OnChangeEnableSE( ( obj.SelectedIndex == 0 ) ? false : true );
			if( obj.SelectedIndex == 1 )
			{
				// If the SE group's very first change is to on, it is silent because the flag is
				// still 0. Later switches to on play the click.
				if( mInitToogleSeNo > 0 ) GameAudioController.GetInstance().PlaySE( GameAudioController.SE.SYS_KETTEI );
				mInitToogleSeNo = 1;
			}
			else
			{
				mInitToogleSeNo = 2;
			}
		};
		
		
		//========================
		// ゲージ
		ItemTimeGage.FirstGageCntl.gameObject.SetActive(false);
		// All gauges start hidden; the time setters reveal the first and third when their time
		// turns positive.
		ItemTimeGage.SecondGageCntl.gameObject.SetActive(false);
		ItemTimeGage.ThirdGageCntl.gameObject.SetActive(false);
	}
	
	
	
	
	
	
	private float mGotoTitleTime = 0f;
	private bool  isGotoTitle = false;
	
	private void Update()
	{
		// Stays idle until OnClickMenuBack. It then adds up frame time and loads the menu after
		// 1.5 seconds, about 90 frames at 60 fps.
		if( isGotoTitle == false ) return;
		
		mGotoTitleTime += Time.deltaTime;
		
		if( mGotoTitleTime < 1.5f )
			return;
		
		GoToScene_Menu();
	}
	
	
}
