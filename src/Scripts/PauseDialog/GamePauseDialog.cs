/*
 * Runs a pause overlay as a state machine advanced each frame. Open fades a black mask in, shows
 * the menu and waits for input. Return then fades the mask out, while Exit waits a fixed time
 * instead; either way OnClosed is raised and the dialog goes back to Idle. Button handlers only
 * record a MODE_CONTROL request and a short delay, and MethodModeControl, polled from Update,
 * carries it out once the delay is over. The title button goes through a yes/no GamePopUpDialog
 * whose events are wired in Awake, and the pause-menu colliders stay off while a request or the
 * popup is pending.
 */
using UnityEngine;

public class GamePauseDialog : MonoBehaviour
{
    /// <summary>
    /// Only RETURN, GOTO_MENU, GOTO_MENU_OK and GOTO_MENU_NG have a case in MethodModeControl; any
    /// other queued value is simply cleared there.
    /// </summary>
    public enum MODE_CONTROL
    {
        NONE = 0,
        RETURN,
        RETRY,
        GOTO_MENU,
        RETRY_OK,
        RETRY_NO,
        GOTO_MENU_OK,
        GOTO_MENU_NG
    }

	/// <summary>
	/// Return ends with the mask fade-out; any other value goes through the Tranistion wait, with
	/// the menu hidden and the mask left active.
	/// </summary>
	public enum Result
	{
		Return,
		Retry,
		Exit,
	}

	public delegate void CloseDelegateHandler(Result result);
    public delegate void TranistionHandler();
	
    private enum DialogState : int
	{
		Idle = 0,

		Opening,
		InputWaiting,
		Closing,
		Closed,
        Tranistion
	}
	
	/// <summary>
	/// Seconds between a click and MethodModeControl acting on it, counted with Time.deltaTime.
	/// </summary>
	private const float BUTTON_WAIT = 0.2f;
	private const float TRANSITION_TIME = 2.0f;

	/// <summary>
	/// Pending request, set by the click handlers and reset to NONE by MethodModeControl after it
	/// runs, so each request runs once.
	/// </summary>
	private MODE_CONTROL continueModeCntl = MODE_CONTROL.NONE;
	
	private DialogState state;
	private float progressTime;
	
	private tk2dSlicedSprite maskSprite;

	/// <summary>
	/// Length in seconds of both fades; Update feeds progressTime divided by this into sine and
	/// cosine.
	/// </summary>
	private float openTime = 0.5f;
	
	private Result closeResult;
	
	public GameObject BlackMask;
	public GameObject RootPauseContents;

    // サウンド関連.
    public GameObject BGMGroup;
    public GameObject SEGroup;

    // ボタン.
    public GameObject ReturnButton;
    public GameObject TitleButton;

    // 各種ポップアップ.
    public GamePopUpDialog PopUp_Title;
	
    // ボタン待ち時間.
    private float mModeWait = 0.0f;

    // 終了ロックフラグ.
    private bool mLockEnd = false;

    /// <summary>
    /// ダイアログクローズ時の処理.
    /// </summary>
    public event CloseDelegateHandler OnClosed = null;

    /// <summary>
    /// ダイアログトランジションデリゲート.
    /// </summary>
    public event TranistionHandler Call_Tranistion = null;

	void Awake()
	{
		// An empty handler lets Update raise OnClosed with no null check.
		OnClosed += (result) => {};

        // ポップアップ関連.
        PopUp_Title.Call_Yes += new GamePopUpDialog.EventHandler(OnClickPopupTitleYesButton);
        PopUp_Title.Call_No += new GamePopUpDialog.EventHandler(OnClickPopupTitleNoButton);
        PopUp_Title.Call_CloseEnd += new GamePopUpDialog.EventHandler(CloseEndTitlePopUp);
	}
	
	void Start()
	{
		state = DialogState.Idle;
		maskSprite = BlackMask.GetComponent<tk2dSlicedSprite>();
	}

    /// <summary>
    /// ボタンロック.
    /// </summary>
    /// <param name="flag"></param>
    void LockPauseMenuButton(bool flag)
    {
        // When flag is true, the BoxColliders on both buttons and under the BGM and SE groups are
        // disabled, so nothing on the pause menu can be tapped; false re-enables them.
        ReturnButton.GetComponent<BoxCollider>().enabled = !flag;
        TitleButton.GetComponent<BoxCollider>().enabled = !flag;

        // BGMグループのコライダーをオフにする.
        BoxCollider[] bgmCollider = BGMGroup.GetComponentsInChildren<BoxCollider>();
        foreach(BoxCollider box in bgmCollider)
        {
            box.enabled = !flag;
        }

        // SEグループのコライダーをオフにする.
        BoxCollider[] seCollider = SEGroup.GetComponentsInChildren<BoxCollider>();
        foreach(BoxCollider box in seCollider)
        {
            box.enabled = !flag;
        }
    }

    /// <summary>
    /// 戻るボタン.
    /// </summary>
    public void OnClickReturnButton()
    {
        // The close itself happens on a later frame in MethodModeControl, and locking the menu
        // meanwhile keeps another click from overwriting this request.
        mModeWait = BUTTON_WAIT;
        GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_CANSEL);
        continueModeCntl = MODE_CONTROL.RETURN;

        PopupTouchControl(true);
        LockPauseMenuButton(true);
    }

    /// <summary>
    /// タイトルボタン.
    /// </summary>
    public void OnClickTitleButton()
    {
        mModeWait = BUTTON_WAIT;
        continueModeCntl = MODE_CONTROL.GOTO_MENU;
        LockPauseMenuButton(true);
        PopupTouchControl(true);
    }


    /// <summary>
    /// タイトルポップアップ用の「はい」.
    /// </summary>
    public void OnClickPopupTitleYesButton()
    {
        // Yes does not close anything itself: it calls OnConnect_Retire and turns off the popup's
        // colliders so it cannot be pressed twice. The GOTO_MENU_OK request that leaves is queued
        // only by GoToTitleBack.
        mModeWait = BUTTON_WAIT;
        GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_KETTEI);
        GameMainController.GetInstance().OnConnect_Retire();
        PopupTouchControl(false);
    }


    public void GoToTitleBack()
    {
        // Acted on only while the dialog is in InputWaiting, since MethodModeControl runs only
        // from that state.
        continueModeCntl = MODE_CONTROL.GOTO_MENU_OK;
    }


    /// <summary>
    /// タイトルポップアップ用の「いいえ」.
    /// </summary>
    public void OnClickPopupTitleNoButton()
    {
        mModeWait = BUTTON_WAIT;
        GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_CANSEL);
        // mLockEnd defers unlocking the pause menu to CloseEndTitlePopUp, which runs only when the
        // popup reports the end of its close animation.
        continueModeCntl = MODE_CONTROL.GOTO_MENU_NG;

        // ロック解除を延期する.
        mLockEnd = true;
        PopupTouchControl(false);
    }

	
	public void Open()
	{
		// Ignored unless Idle; popup colliders are turned off and the pause menu is unlocked,
		// whatever a previous session left.
		if (state == DialogState.Idle)
		{
            PopupTouchControl(false);
            LockPauseMenuButton(false);

			state = DialogState.Opening;
			progressTime = 0.0f;
			BlackMask.SetActive(true);
			
			// The mask starts fully transparent; the menu contents appear only once the fade-in
			// completes.
			Color blackMaskColor = maskSprite.color;
			blackMaskColor.a = 0.0f;
			maskSprite.color = blackMaskColor;
		}
	}
	
	private void Close(Result close_result)
	{
        // Only a dialog waiting for input can close; the contents are hidden at once, whichever
        // path follows.
        if (state == DialogState.InputWaiting)
		{
			closeResult = close_result;
            if (close_result == Result.Return)
			{
				state = DialogState.Closing;
			}
			else
			{
				state = DialogState.Tranistion;
			}
			progressTime = 0.0f;
			RootPauseContents.SetActive(false);
		}
	}

    void Update()
    {
        Color blackMaskColor = maskSprite.color;
        switch (state)
        {
            case DialogState.Idle:
                break;

            case DialogState.Opening:
                progressTime += tk2dUITime.deltaTime;

                // Alpha is clamp(sin(t / 0.5) * 0.5, 0, 0.5): about 0.24 at t = 0.25 and about
                // 0.42 when the state changes just after t = 0.5, so it never reaches the 0.5
                // ceiling.
                blackMaskColor.a = Mathf.Clamp(Mathf.Sin(progressTime / openTime) * 0.5f, 0.0f, 0.5f);
                maskSprite.color = blackMaskColor;
                if (progressTime > openTime)
                {
                    state = DialogState.InputWaiting;
                    RootPauseContents.SetActive(true);
                }
                break;

            case DialogState.InputWaiting:
                // A request recorded before this state stays pending until the dialog gets here.
                if (true == MethodModeControl())
                {
                    break;
                }
                break;

            case DialogState.Closing:
                progressTime += tk2dUITime.deltaTime;

                // Starts at cos(0) * 0.5 = 0.5 and is near 0.27 at the end, where the mask is
                // switched off instead of faded to zero.
                blackMaskColor.a = Mathf.Clamp(Mathf.Cos(progressTime / openTime) * 0.5f, 0.0f, 0.5f);
                maskSprite.color = blackMaskColor;
                if (progressTime > openTime)
                {
                    state = DialogState.Closed;
                    BlackMask.SetActive(false);
                }
                break;

            case DialogState.Closed:
                // Lasts one frame; afterwards Open is accepted again.
                OnClosed(closeResult);
                state = DialogState.Idle;
                break;
            case DialogState.Tranistion:
                progressTime += tk2dUITime.deltaTime;
                if (progressTime >= TRANSITION_TIME)
                {
                    state = DialogState.Closed;
                }
                break;

        }
    }

	/// <summary>
	/// ポーズメニュー の ボタンからの変更メッセージによってモードを変更するメソッド
	/// </summary>
	/// <returns>true:インターバルフラグ ON</returns>
	private bool MethodModeControl()
	{
		if (continueModeCntl == MODE_CONTROL.NONE)
		{
			// 処理なし
			return false;
		}
		
		// Example: with mModeWait at 0.2, about 12 frames at 60 fps pass before the switch below
		// runs; the method returns true all that time.
		mModeWait -= Time.deltaTime;

		if (mModeWait > 0.0f)
		{
			return true;
		}
		
		mModeWait = 0.0f;

		switch (continueModeCntl)
		{
		case MODE_CONTROL.RETURN:
			// 戻る
			LockPauseMenuButton(false);
            Close(Result.Return);
        	break;
			
		case MODE_CONTROL.GOTO_MENU:
            // The popup enables its own buttons when its opening animation ends.
            PopUp_Title.SetOpen(GamePopUpDialog.DIALOG_BUTTON_TYPE.YES_NO);
            break;

        case MODE_CONTROL.GOTO_MENU_OK:
            PopUp_Title.SetClose();

            // Call_Tranistion has no default handler, so a listener must be attached before this
            // request runs.
            Call_Tranistion();

            Close(Result.Exit);
			break;
			
		case MODE_CONTROL.GOTO_MENU_NG:
            // The pause menu is unlocked later by CloseEndTitlePopUp because the No handler set
            // mLockEnd.
            PopUp_Title.SetClose();
			break;
			
            default:
                break;
        }

		continueModeCntl = MODE_CONTROL.NONE;
		return true;
	}


    /// <summary>
    /// ポップアップコライダーのオンオフ.
    /// </summary>
    /// <param name="flag"></param>
    public void PopupTouchControl(bool flag)
    {
        PopUp_Title.SetButtonCollider(flag);
    }


    /// <summary>
    /// ダイアログのクローズ完了時の処理.
    /// </summary>
    public void CloseEndTitlePopUp()
    {
        // Called on every popup close; only the No path sets mLockEnd, so any other close leaves
        // the pause menu locked until the next Open.
        if (mLockEnd != true)
        {
            return;
        }

        mLockEnd = false;
        LockPauseMenuButton(false);
    }
}
