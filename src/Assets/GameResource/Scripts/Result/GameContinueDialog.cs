/*
 * Runs the continue-or-give-up screen as a state machine driven by Update. Open moves Idle to
 * Opening, where the black mask fades in over openTime. InputWaiting then shows the scores, a
 * ten-second countdown and arriving cats. Close moves to Closing and then Closed, which fires
 * OnClosed with the result and returns to Idle. Button and popup handlers only record a
 * MODE_CONTROL value and a short delay; MethodModeControl applies that choice on a later frame.
 * The countdown closes with Exit by itself when it reaches zero.
 */
using UnityEngine;

public class GameContinueDialog : MonoBehaviour
{
	/// <summary>
	/// Seconds between a button or popup press and MethodModeControl acting on it, counted with
	/// Time.deltaTime.
	/// </summary>
	private const float BUTTON_WAIT = 0.2f;
	
	public delegate void CloseDelegateHandler(Result result);
	public event CloseDelegateHandler OnClosed;
	

	private DialogState state;
	/// <summary>
	/// Length in seconds of both the fade-in phase and the closing phase.
	/// </summary>
	private float openTime = 0.5f;
	/// <summary>
	/// The pending choice from a button or popup; NONE means nothing is waiting for
	/// MethodModeControl to apply.
	/// </summary>
	private MODE_CONTROL continueModeCntl;
	public GameObject BlackMask;
	private float progressTime;
	/// <summary>
	/// Fetched in Start; Open and every Update read it, so neither may run before Start.
	/// </summary>
	private tk2dSlicedSprite maskSprite;
	public GameObject RootContinueContents;
	public GameObject ContinueButton;
	public GameObject ExitButton;
	public GamePopUpDialog PopUp_Continue;
	public GamePopUpDialog PopUp_Continue_PriceLess;
	public GamePopUpDialog PopUp_Giveup;
	private enum DialogState
	{
		Idle,
		Opening,
		InputWaiting,
		Closing,
		Closed
	}
	
	public enum Result
	{
		Continue,
		Exit
	}

	public enum MODE_CONTROL
	{
		NONE = 0,
		CONTINUE,
		GIVEUP,
		
		CONTINUE_OK,
		CONTINUE_NO,
		CONTINUE_TRICK_OK,
		CONTINUE_TRICK_NG,
		GIVEUP_OK,
		GIVEUP_NG
	}

	// ローカル変数
	// コンティニューカウント
	public tk2dSprite ObjContinueCount;
	// コンティニューカウントに降ってくる猫
	public GameObject ObjContinueCat;
	// コンティニューカウントに降ってくる猫の情報
	protected GameObject[] catObj = new GameObject[5];
	/// <summary>
	/// Per-slot target heights and 0-to-1 move progress for the five cat slots, indexed the same
	/// way as catObj.
	/// </summary>
	protected float[] catPosY = new float[5];
	protected float[] catMoveTime = new float[5];
	
	public tk2dTextMesh continueNowScore;
	public tk2dTextMesh continueWeekScore;
	// コンティニューカウント
	protected byte mContinueCountNum = 0;
	// コンティニューカウント
	protected float mContinueTimer;
	// コンティニューカウント停止フラグ
	protected bool isStopContineTimer;
	// コンティニューダイアログ
	protected bool isCallContinuePopup;
	// 遅延処理用
	private float mModeWait = 0.0f;
	
	/// <summary>
	/// True disables the colliders of both main buttons so neither can be pressed again;
	/// MethodModeControl passes false once a choice has been applied.
	/// </summary>
	private void LockContinueMenuButton(bool flag)
	{
		ContinueButton.GetComponent<BoxCollider>().enabled = !flag;
		ExitButton.GetComponent<BoxCollider>().enabled = !flag;
	}
	
	public void OnClickContinueButton()
	{
		// 遅延をセットする
		mModeWait = BUTTON_WAIT;
		// Skips the confirmation popup and goes straight to the branch that closes with Continue.
		continueModeCntl = MODE_CONTROL.CONTINUE_OK;

		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_KETTEI);

		// ここで、ボタンを押せなくしておく差
		LockContinueMenuButton(true);
		
		// ポップアップ以外をロックする
		PopupTouchControl(true);
	}

	public void OnClickExitButton()
	{
		// 遅延をセットする
		mModeWait = BUTTON_WAIT;
		// GIVEUP makes MethodModeControl spawn every remaining cat at its resting place and close
		// with Exit, with no popup.
		continueModeCntl = MODE_CONTROL.GIVEUP;
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_KETTEI);
		
		// ここで、ボタンを押せなくしておく差
		LockContinueMenuButton(true);
		
		// ポップアップ以外をロックする
		PopupTouchControl(true);
	}

	public void OnClickPopupContinueYesButton()
	{
		// 遅延をセットする
		mModeWait = BUTTON_WAIT;
		continueModeCntl = MODE_CONTROL.CONTINUE_OK;
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_KETTEI);

		PopupTouchControl(false);
	}

	public void OnClickPopupContinueNoButton()
	{
		// 遅延をセットする
		mModeWait = BUTTON_WAIT;
		// The No answers start the countdown running again instead of closing; see
		// MethodModeControl.
		continueModeCntl = MODE_CONTROL.CONTINUE_NO;
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_CANSEL);

		PopupTouchControl(false);
	}

	public void OnClickPopupPriceLessContinueYesButton()
	{
		// 遅延をセットする
		mModeWait = BUTTON_WAIT;
		continueModeCntl = MODE_CONTROL.CONTINUE_TRICK_OK;
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_KETTEI);
		
		PopupTouchControl(false);
	}
	
	public void OnClickPopupPriceLessContinueNoButton()
	{
		// 遅延をセットする
		mModeWait = BUTTON_WAIT;
		continueModeCntl = MODE_CONTROL.CONTINUE_TRICK_NG;
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_CANSEL);
		
		PopupTouchControl(false);
	}
	
	public void OnClickPopupGiveUpYesButton()
	{
		// 遅延をセットする
		mModeWait = BUTTON_WAIT;
		continueModeCntl = MODE_CONTROL.GIVEUP_OK;
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_KETTEI);

		PopupTouchControl(false);
	}

	public void OnClickPopupGiveUpNoButton()
	{
		// 遅延をセットする
		mModeWait = BUTTON_WAIT;
		continueModeCntl = MODE_CONTROL.GIVEUP_NG;
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_CANSEL);

		PopupTouchControl(false);
	}

	public void Open()
	{
		// Calls outside Idle are ignored, so a dialog that is already open or closing is not
		// reset.
		if (state == DialogState.Idle)
		{
			long nowValue = GameMainController.GetInstance().player.score;
			long weekValue = SingletonMonoBehaviour<Global>.Instance.User.HighScore;
			continueNowScore.text = nowValue.ToString();
			continueWeekScore.text = weekValue.ToString();
			
			continueModeCntl = MODE_CONTROL.NONE;
			// Clearing the choice here keeps a choice left over from an earlier showing from being
			// applied in this one.
			mModeWait = 0.0f;

			state = DialogState.Opening;
			progressTime = 0.0f;
			BlackMask.SetActive(true);
			Color color = maskSprite.color;
			color.a = 0.0f;
			// The mask starts fully transparent, and Update raises its alpha during Opening.
			maskSprite.color = color;
			
			// コンティニュー情報の初期化
			mContinueCountNum = 0;
		}
	}

	private void Close(Result close_result)
	{
		// Only the waiting state can close, so a second request in the same showing does nothing.
		// An example is the countdown reaching zero after a give-up.
		if (state == DialogState.InputWaiting)
		{
			closeResult = close_result;
			state = DialogState.Closing;
			progressTime = 0.0f;

			switch (close_result)
			{
				case Result.Continue :
					// Continue destroys every cat, so CreateContinueCat finds empty slots the next
					// time the dialog opens.
					for (int cnt = 0; cnt < catObj.Length ; cnt++)
					{
						if (catObj[cnt] != null) {
							Destroy(catObj[cnt]);
							catObj[cnt] = null;
						}
					}
					break;
				case Result.Exit :
					// cat位置を手前に表示するように
					for (int cnt = 0; cnt < catObj.Length ; cnt++)
					{
						if (catObj[cnt] != null) {
							Vector3 catPos = catObj[cnt].transform.localPosition;
							catPos.z += 50.0f;
							catObj[cnt].transform.localPosition = catPos;
						}
					}
					break;
			}
			// The mask stays up here; Update fades it out only for Continue.
			RootContinueContents.SetActive(false);
		}
	}
	
	private Result closeResult;
	
	void Awake()
	{
		// An empty handler keeps OnClosed non-null, so the Closed state can invoke it even when
		// nothing else has subscribed.
		OnClosed += delegate(Result result) {
			return;
		};
		
		// Wires each popup's Yes and No callbacks to the handlers that record the matching
		// MODE_CONTROL value.
		PopUp_Continue.Call_Yes += OnClickPopupContinueYesButton;
		PopUp_Continue.Call_No += OnClickPopupContinueNoButton;
		PopUp_Continue_PriceLess.Call_Yes += OnClickPopupPriceLessContinueYesButton;
		PopUp_Continue_PriceLess.Call_No += OnClickPopupPriceLessContinueNoButton;
		PopUp_Giveup.Call_Yes += OnClickPopupGiveUpYesButton;
		PopUp_Giveup.Call_No += OnClickPopupGiveUpNoButton;
	}
	
	// Use this for initialization
	void Start()
	{
		state = DialogState.Idle;
		maskSprite = BlackMask.GetComponent<tk2dSlicedSprite>();
	}
	
	// Update is called once per frame
	void Update()
	{
		Color color = maskSprite.color;

		switch (state)
		{
			case DialogState.Idle :
				// 待機中
				break;
			
			case DialogState.Opening :
				// オープン中
				progressTime += tk2dUITime.deltaTime;
				// A sine ease-in raises the mask toward half opacity. At 0.25 s alpha is
				// sin(0.5)*0.5, about 0.24, and it is about 0.42 as the phase ends.
				color.a = Mathf.Clamp((Mathf.Sin(progressTime / openTime)) * 0.5f, 0.0f, 0.5f);
				maskSprite.color = color;
				if (progressTime > openTime)
				{
					state = DialogState.InputWaiting;
					// The countdown sprite starts at digit 9 to match the ten-second timer set
					// just below.
					string spriteName = "continue_count_" + (int)9;
					ObjContinueCount.SetSprite(spriteName);
					RootContinueContents.SetActive(true);

					// コンティニュー情報の初期化
					mContinueTimer = 10;
					isStopContineTimer = false;
					isCallContinuePopup = false;
					// Move progress is reset, but cats still held in catObj are not recreated,
					// because CreateContinueCat skips filled slots.
					for (int cnt = 0; cnt < catMoveTime.Length ; cnt++)
					{
						catMoveTime[cnt] = 0.0f;
					}
				}
				break;
			
			case DialogState.InputWaiting :
				// While a choice is pending, or is being applied this frame, the countdown and the
				// cats are frozen for that frame.
				if(MethodModeControl()) break;
				CheckUpdate_CallContinuePopup();	// リザルトから、コンティニューダイアログが呼ばれる
				
				// コンティニューカウント
				Update_ContinueCount();
				// コンティニュー猫処理
				Update_ContinueCat();
				
				break;
			
			case DialogState.Closing :
				// クローズ中
				progressTime += tk2dUITime.deltaTime;
				if (closeResult == Result.Continue)
				{
					// Cosine fade-out for Continue only: alpha starts at 0.5 and is about 0.27 at
					// 0.5 s, when the mask is switched off. On Exit the mask keeps its alpha and
					// stays active.
					color.a = Mathf.Clamp((Mathf.Cos(progressTime / openTime)) * 0.5f, 0.0f, 0.5f);
					maskSprite.color = color;
				}
				if (progressTime > openTime)
				{
					state = DialogState.Closed;
					if (closeResult == Result.Continue)
					{
						BlackMask.SetActive(false);
					}
				}
				break;
			
			case DialogState.Closed :
				// クローズ完了
				OnClosed(closeResult);
				state = DialogState.Idle;
				break;
		}
	}
	
	/// <summary>
	/// 表示タイミングになったらポップアップを起動する
	/// </summary>
	private void CheckUpdate_CallContinuePopup()
	{
		// Set by MethodModeControl for the CONTINUE mode. Once it is consumed here, the countdown
		// and cats stay paused until a No answer clears isStopContineTimer.
		if (isCallContinuePopup == false) return;	// 表示タイミングになっていない
		
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_WINDOW_ON);
		
		// コンティニューカウントとコンティニュー猫を止める
		isStopContineTimer = true;
		// フラグを次に行くまでリセットする
		isCallContinuePopup = false;
	}

	/// <summary>
	/// コンティニューカウントを進める
	/// </summary>
	private void Update_ContinueCount()
	{
		if (isStopContineTimer) return;
		
		// This uses Time.deltaTime, while the fades use tk2dUITime.deltaTime.
		mContinueTimer -= Time.deltaTime;
		if(mContinueTimer <= 0.0f){
			mContinueTimer = 0.0f;
			Close(Result.Exit);
			return;
		}
		
		// The digit is the whole seconds left, truncated: 9.98 gives 9 and 0.4 gives 0. Open sets
		// mContinueCountNum to 0, so the first frame's 9 counts as a change: the voice plays and a
		// cat appears at once.
		byte num = (byte)((byte)(mContinueTimer) % 10);
		if (mContinueCountNum == num) return;	// 値の変更がない場合
		
		mContinueCountNum = num;
		// ボイスの再生
		string spriteName = "continue_count_" + num;
		ObjContinueCount.SetSprite(spriteName);
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.VOICE_4);
		
		// The odd digits 9, 7, 5, 3 and 1 each spawn a cat, one per slot.
		if (num % 2 != 1) return;	// 偶数で変更がない場合
		
		// 奇数で変更があった場合は、操作できる猫が現れる
		CreateContinueCat(num);
	}

	private void CreateContinueCat(int no)
	{
		// Maps a digit to a slot: 9 and 8 give slot 0, 7 and 6 give slot 1, and so on down to 1
		// and 0, which give slot 4.
		int createPos = 4 - (no / 2);	// 生成位置
		if (catObj[createPos] != null) return;	// 既に生成されている場合

		// 生成
		catObj[createPos] = Instantiate(ObjContinueCat) as GameObject;
		// Odd slots 1 and 3 use the second cat sprite, so the pictures alternate.
		if (createPos % 2 == 1) {
			// spriteの変更
			string spriteName = "continue_cat02";
			catObj[createPos].GetComponent<tk2dSprite>().SetSprite(spriteName);
		}
		catObj[createPos].transform.parent = transform;
		// Slot heights step by 180, from 140 for slot 0 to 860 for slot 4. Each cat spawns 320
		// below its height at x 320, with a z of 1 plus its slot number.
		catPosY[createPos] = 140 + createPos * 180;
		Vector3 createPoss = new Vector3(320, catPosY[createPos] - 320, 1 + createPos);
		catObj[createPos].transform.localPosition = createPoss;
	}
	
	/// <summary>
	/// コンティニュー猫の処理
	/// </summary>
	private void Update_ContinueCat()
	{
		if (isStopContineTimer) return;
		
		for (int cnt = 0; cnt < catObj.Length ; cnt++)
		{
			if (catObj[cnt] == null) continue;	// 生成されていないので、処理を通過
			
			// A cat whose move is complete is pinned to its exact target height, which also
			// corrects the overshoot of the last step.
			if (catMoveTime[cnt] >= 1.0f) {
				// 移動量を越えていたら、指定位置に持っていく
				Vector3 catPos = catObj[cnt].transform.localPosition;
				catPos.y = catPosY[cnt];
				catObj[cnt].transform.localPosition = catPos;
				continue;	// 既に移動範囲が越えているので処理通過
			}
			
			// Progress grows by twice the frame time, so a move takes 0.5 s.
			catMoveTime[cnt] += Time.deltaTime * 2;
			
			Vector3 source = catObj[cnt].transform.localPosition;	// 移動開始位置
			Vector3 target = catObj[cnt].transform.localPosition;
			target.y = catPosY[cnt];	// 移動終了位置
			source.y = catPosY[cnt] - 320;	// 移動開始位置
			// 回転移動
			float angle = 90.0f * catMoveTime[cnt];
			float sina = Mathf.Sin(angle * Mathf.PI / 180);
			// Eases out along a quarter sine: at progress 0.5 the cat has covered sin(45°), about
			// 71%, of its 320-unit move.
			float posYa = source.y + (target.y - source.y) * sina;
			Vector3 rotatePos = new Vector3(source.x, posYa, source.z);
			catObj[cnt].transform.localPosition = rotatePos;
		}
	}

	/// <summary>
	/// ボタン、ポップアップ終了後の処理
	/// </summary>
	/// <returns><c>true</c>, 処理を通過し無い, <c>false</c> 処理を通過する</returns>
	private bool MethodModeControl()
	{
		// With no pending choice it returns false, so Update carries on with the countdown.
		if (continueModeCntl == MODE_CONTROL.NONE) return false;

		// 遅延を処理する
		mModeWait -= Time.deltaTime;
		// Returning true while waiting keeps the countdown and cats still for the 0.2 s delay.
		if (mModeWait > 0.0f) return true;
		mModeWait = 0.0f;

		switch (continueModeCntl)
		{
			case MODE_CONTROL.CONTINUE :
				isCallContinuePopup = true;
				break;
			case MODE_CONTROL.GIVEUP :
				// 猫残を全て表示する
				for (int cnt = 0; cnt < 10 ; cnt++) {
					CreateContinueCat(cnt);
				}
				// Every cat is marked as arrived and moved to its resting height at once; the
				// reversed index still visits all five slots.
				for (int cnt = 0; cnt < catObj.Length ; cnt++) {
					catMoveTime[cnt] = 1.0f;
					int pos = catObj.Length - (cnt+1);
					Vector3 rotatePos = new Vector3(320, catPosY[pos], 1 + pos);
					catObj[pos].transform.localPosition = rotatePos;
				}
				Close(Result.Exit);
				break;
			case MODE_CONTROL.CONTINUE_OK :
				LockContinueMenuButton(false);
				PopUp_Continue.SetClose();
				Close(Result.Continue);
				break;
			case MODE_CONTROL.CONTINUE_NO :
				LockContinueMenuButton(false);
				PopUp_Continue.SetClose();
				isStopContineTimer = false;
				break;
			case MODE_CONTROL.CONTINUE_TRICK_OK :
				LockContinueMenuButton(false);
				PopUp_Continue_PriceLess.SetClose();
				Close(Result.Continue);
				break;
			case MODE_CONTROL.CONTINUE_TRICK_NG :
				LockContinueMenuButton(false);
				PopUp_Continue_PriceLess.SetClose();
				isStopContineTimer = false;
				break;
			case MODE_CONTROL.GIVEUP_OK :
				LockContinueMenuButton(false);
				PopUp_Giveup.SetClose();
				Close(Result.Exit);
				break;
			case MODE_CONTROL.GIVEUP_NG :
				LockContinueMenuButton(false);
				// Unlike the other branches, this hides the give-up popup object directly instead
				// of calling SetClose.
				PopUp_Giveup.gameObject.SetActive(false);
				isStopContineTimer = false;
				break;
		}
		
		// Clearing the choice means each press is applied once. A second press during the delay
		// replaces the first choice and restarts the delay.
		continueModeCntl = MODE_CONTROL.NONE;
		
		return true;
	}
	
	/// <summary>
	/// ポップアップ用にボタンの制御をする
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void PopupTouchControl(bool flag)
	{
		// Passes the same flag to all three popups: the main-button handlers pass true, and every
		// popup answer passes false.
		PopUp_Continue.SetButtonCollider(flag);
		PopUp_Continue_PriceLess.SetButtonCollider(flag);
		PopUp_Giveup.SetButtonCollider(flag);
	}
}
