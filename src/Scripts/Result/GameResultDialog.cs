/*
 * Runs the end-of-game result screen as a state machine. Open waits a fixed opening time,
 * optionally fading in a black mask, then reveals the result, high-score or rank-up contents under
 * a shared root and raises the matching OnActive event. From the high-score page the player moves
 * to the rank-up page when CheckRankUp finds the new score places in the friend ranking, otherwise
 * straight to the results, and the rank-up page also leads to the results. The exit button raises
 * Call_Tranistion and closes; after a second fixed wait OnClosed is raised with Result.Exit and
 * the dialog returns to Idle.
 */
using UnityEngine;

public class GameResultDialog : MonoBehaviour
{
    /// <summary>
    /// リザルトの出現の種類.
    /// </summary>
    public enum ResultType
    {
        RESULT = 0,     // リザルト出現.
        HIGHSCORE,      // ハイスコア顕現.
        RANKUP,         // ランクアップ顕現.
    }

	public enum Result
	{
		Exit,
	}
	
	public delegate void CloseDelegateHandler(Result result);
    public delegate void ActiveOkHandler();
    public delegate void TranistionHandler();

    #region 情報変数群.

    /// <summary>
    /// ダイアログの状態.
    /// </summary>
	private enum DialogState : int
	{
		Idle = 0,

		Opening,
		InputWaiting,
		Closing,
		Closed,
	}

    /// <summary>
    /// リザルト種類.
    /// </summary>
    ResultType resultType = ResultType.RESULT;

    // ダイアログ状態.
	private DialogState state;
	private float progressTime;
    public GameObject RootResultContents = null;
    public GameObject RootHighScoreContents = null;
    public GameObject RootRankUpContents = null;

	public GameObject BlackMask = null;
    private tk2dSlicedSprite maskSprite;
    /// <summary>
    /// Set through Open; when true the opening also activates and fades in the black mask.
    /// </summary>
    private bool isJumpContinueFlag = false;

    public GameObject RootCommon;

	/// <summary>
	/// Seconds spent in both Opening and Closing; Closing changes nothing on screen and only delays
	/// OnClosed.
	/// </summary>
	private float openTime = 2.0f;
	
	private Result closeResult;

    public GameResultNewPopObject PopNewObject;

    #endregion

    /// <summary>
    /// ダイアログトランジションデリゲート.
    /// </summary>
    public event TranistionHandler Call_Tranistion = null;

	public void OnClickExitButton()
	{
		// Sound, banner hiding and Call_Tranistion happen on every click, but Close changes state
		// only while InputWaiting. Call_Tranistion has no default handler, so a listener must be
		// attached.
		GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_KETTEI);

        AdManager.HideBanner(AdManager.BannerType.Game);

        Call_Tranistion();
		Close(Result.Exit);
	}

    /// <summary>
    /// ハイスコア確認ボタンが押された時の処理.
    ///  -> ランクアップ確認、リザルト確認へ移る際の処理.
    /// </summary>
    public void OnClickHighScoreOK()
    {
        GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_KETTEI);

        // ハイスコア生演出設定.
        PopNewObject.PlayNewEffect();

        // ハイスコア確認ボタンを押してNEW演出再生後、ランクアップボタンの情報へ移行してソレを表示する.
        RootHighScoreContents.SetActive(false);

        // 生演出SE停止.
        GameAudioController.GetInstance().StopSE(GameAudioController.SE.SHOT_LAZER_MIN);

        // ランクアップしているかどうか.
        if (CheckRankUp() == true)
        {
            // The high-score page is already hidden here and exactly one of the rank-up or result
            // pages is shown; OnActive_RankUp has no default handler, so it needs a listener.
            RootCommon.SetActive(true);
            RootRankUpContents.SetActive(true);
            OnActive_RankUp();
        }
        else
        {
            RootCommon.SetActive(true);
            RootResultContents.SetActive(true);
            OnActive();
        }
    }

    /// <summary>
    /// ランクアップ確認ボタンが押された時の処理.
    ///  -> リザルト確認へ移る際の処理.
    /// </summary>
    public void OnClickRankUpOK()
    {
        GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_KETTEI);

        // ランクアップ確認ボタンを押してリザルトの情報へ移行する.
        RootCommon.SetActive(true);
        RootRankUpContents.SetActive(false);
        RootResultContents.SetActive(true); 
        OnActive();
    }


    /// <summary>
    /// ランクアップしているかどうか.
    /// </summary>
    /// <returns></returns>
    public bool CheckRankUp()
    {
        // Chooses how the player's own ranking entry is found: by Facebook id when logged in,
        // otherwise by the game's own user id.
        if (FB.IsLoggedIn == true)
        {// FBログインしているか.
            return CheckRankUp_FaceBook();
        }
        else
        {
            return CheckRankUp_Nomal();
        }
    }

    /// <summary>
    /// ランクアップしたかどうか.
    /// 今回のスコア more FBログイン
    /// </summary>
    /// <returns> true : ランクアップしている false : 変化なし</returns>
    private bool CheckRankUp_FaceBook()
    {
        RankingData rankingData = SingletonMonoBehaviour<Global>.Instance.Ranking;
        RankingData.Detail me = null;
        int score = GameMainController.GetInstance().hudManager.ResultScore;

        // 順位を求める.(フレンド)
        for (int i = 0; i < rankingData.Friend.Count; i++)
        {
            // No break: if the id appears more than once, the last match is used.
            if (FB.UserId == rankingData.Friend.Ranks[i].FacebookId)
            {
                me = rankingData.Friend.Ranks[i];
            }
        }

        if (me != null)
        { // データが存在しているか.
            // A score not above the stored one never counts as a rank-up.
            if (score <= me.Score)
            {// 今回のスコアが現在のスコアより低いか.
                // 前回のほうが低い場合は更新しない.
                return false;
            }
        }

        // Walks the list in stored order and decides at the first entry that is either the
        // player's own (false) or scores no more than the new score (true). Example: scores [500,
        // 300 (own)] with a new score of 550 give true at index 0. A new score of 400 passes 500
        // and reaches the own entry, giving false.
        for (int i = 0; i < rankingData.Friend.Count; i++)
        {
            if(me != null)
            {
                if (me.FacebookId == rankingData.Friend.Ranks[i].FacebookId)
                {// 同じID データがあるか.
                    return false;
                }
            }

            if (score < rankingData.Friend.Ranks[i].Score)
            {// 今回のスコアが現在のスコアより低いか.
                continue;
            }

            return true;
        }

        // 100位以内かどうか.
        if (rankingData.Friend.Count < 100)
        { // 100位以内の場合、更新、登録する.
            return true;
        }

        // 上記以外は更新しない.
        return false;
    }

    /// <summary>
    /// ランクアップしたかどうか.
    /// 今回のスコア more FBログインしてない
    /// </summary>
    /// <returns></returns>
    private bool CheckRankUp_Nomal()
    {
        // Same rules as CheckRankUp_FaceBook, with entries matched by the UserId from
        // NetworkLoginManager.
        RankingData rankingData = SingletonMonoBehaviour<Global>.Instance.Ranking;
        RankingData.Detail me = null;
        int score = GameMainController.GetInstance().hudManager.ResultScore;

        // 順位を求める.(フレンド)
        for (int i = 0; i < rankingData.Friend.Count; i++)
        {
            if (SingletonMonoBehaviour<NetworkLoginManager>.Instance.UserId == rankingData.Friend.Ranks[i].UserId)
            {
                me = rankingData.Friend.Ranks[i];
            }
        }

        if (me != null)
        { // データが存在しているか.
            if (score <= me.Score)
            {// 今回のスコアが現在のスコアより低いか.
                // 前回のほうが低い場合は更新しない.
                return false;
            }
        }

        for (int i = 0; i < rankingData.Friend.Count; i++)
        {
            if(me != null)
            {
                if (me.UserId == rankingData.Friend.Ranks[i].UserId)
                {// 同じID データがあるか.
                    return false;
                }
            }

            if (score < rankingData.Friend.Ranks[i].Score)
            {// 今回のスコアが現在のスコアより低いか.
                continue;
            }

            return true;
        }

        // 100位以内かどうか.
        if (rankingData.Friend.Count < 100)
        { // 100位以内の場合、更新、登録する.
            return true;
        }

        // 上記以外は更新しない.
        return false;
    }


    /// <summary>
    /// オープンタグ.
    /// </summary>
    /// <param name="rType"></param>
    public void Open(ResultType rType, bool flag = false)
	{
		// Ignored unless Idle; the chosen page appears only after openTime (2 s) of Opening.
		if (state == DialogState.Idle)
		{
			state = DialogState.Opening;
			progressTime = 0.0f;
            resultType = rType;
            isJumpContinueFlag = flag;
		}
	}
	
	/// <summary>
	/// クローズタグ.
	/// </summary>
	/// <param name="close_result"></param>
	private void Close(Result close_result)
	{
		// Only InputWaiting can close, so a second exit click during Closing does not restart the
		// wait.
		if (state == DialogState.InputWaiting)
		{
			closeResult = close_result;
			state = DialogState.Closing;
			progressTime = 0.0f;
		}
	}

	void Awake()
	{
		// Empty handlers let OnClosed and OnActive be raised with no listener; OnActive_HighScore
		// and OnActive_RankUp get none and must be subscribed before their pages show.
		OnClosed += (result) => {};

        // リザルトゲームオブジェクト（最初に設定する）.
        OnActive += () => { };
	}
	
	void Start()
	{
		state = DialogState.Idle;
        // Runs unconditionally, so BlackMask must be assigned even if the mask flag is never used.
        maskSprite = BlackMask.GetComponent<tk2dSlicedSprite>();
	}

	void Update()
	{
		switch (state)
		{
		case DialogState.Idle:
			break;
			
		case DialogState.Opening:
			progressTime += tk2dUITime.deltaTime;

            // Retryでリザルトへ移行する際のBGを消さないように設定する.
            if (isJumpContinueFlag == true)
            {
                Color blackMaskColor = maskSprite.color;
                BlackMask.SetActive(true);
                // Alpha is clamp(sin(t / 2) * 0.5, 0, 0.5): about 0.24 at t = 1 and 0.42 at the
                // end of opening. Without the flag the mask is left as it was.
                blackMaskColor.a = Mathf.Clamp(Mathf.Sin(progressTime / openTime) * 0.5f, 0.0f, 0.5f);
                maskSprite.color = blackMaskColor;
            }
			
			if (progressTime > openTime)
			{
				state = DialogState.InputWaiting;

                // RESULT and any other value take the default branch.
                switch (resultType)
                {
                    case ResultType.HIGHSCORE:  // ハイスコアの顕現.
                        RootCommon.SetActive(true);
                        RootHighScoreContents.SetActive(true);
                        OnActive_HighScore();

                        break;
                    case ResultType.RANKUP:     // ランクアップの顕現.
                        RootCommon.SetActive(true);
                        RootRankUpContents.SetActive(true); 
                        OnActive_RankUp();
                        break;
                    default:
                        RootCommon.SetActive(true);
                        RootResultContents.SetActive(true); 
                        OnActive();
                        break;
                }
			}

			break;
			
		// Nothing is polled here; only OnClickExitButton moves the dialog on.
		case DialogState.InputWaiting:
		        break;
			
		case DialogState.Closing:
			progressTime += tk2dUITime.deltaTime;
			if (progressTime > openTime)
			{
				state = DialogState.Closed;                
			}
			break;
			
		case DialogState.Closed:
			// Raised for one frame with the stored result; after that Open is accepted again.
			OnClosed(closeResult);
			state = DialogState.Idle;
			break;
		}
	}


    /// <summary>
    /// リザルトスコアゲームオブジェクト.
    /// </summary>
    public event ActiveOkHandler OnActive = null;

    /// <summary>
    /// ハイスコアゲームオブジェクト.
    /// </summary>
    public event ActiveOkHandler OnActive_HighScore = null;

    /// <summary>
    /// ランクアップゲームオブジェクト.
    /// </summary>
    public event ActiveOkHandler OnActive_RankUp = null;

    /// <summary>
    /// ダイアログクローズ使用時の処理.
    /// </summary>
    public event CloseDelegateHandler OnClosed = null;
}
