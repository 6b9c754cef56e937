using UnityEngine;

/// <summary>
/// ボーナススコアの仕様を実装
/// フィーヴァータイム以外の特殊なスコア加算アイテム実装
/// 
/// ボーナスでのスコア加算が可能な項目
/// 中ボス撃破
/// 牛排除
/// 大きな敵撃破（赤い敵）
/// プレゼントのスコア加算
/// </summary>
public class GameBonusScoreController : MonoBehaviour {

	#region [定数]

    /// <summary>
    /// Seconds the bonus telop stays visible.
    /// </summary>
    const float PLAY_EFFECT_TIME = 3.0f;

	#endregion

    #region [パブリックメンバ]


	#endregion

	#region [プロテクトメンバ]

    //! エフェクトオブジェクト
    [SerializeField] private GameObject TelopObject;  //! テロップ

    //! 内部フラグ
    bool isPlayView;

    /// <summary>
    /// 今回の加算用（エフェクト用）
    /// </summary>
    int AddBonusScore;

    /// <summary>
    /// 前回の加算用（エフェクト用）
    /// </summary>
    int memAddBonusScore;

    /// <summary>
    /// エフェクトの時間
    /// </summary>
    float EffectTime;

    #endregion

	/// <summary>
	/// インスタンスの取得
	/// </summary>
	/// <returns>
	/// ボーナススコア管理クラスのインスタンス
	/// </returns>
    protected static GameBonusScoreController gBonusContoroller;
    public static GameBonusScoreController Instance(){
		// Null until this component's Start has run.
		return gBonusContoroller ;
	}
	
	// Use this for initialization
	void Start () {
		gBonusContoroller = this ;

	}
	
	// Update is called once per frame
	void Update () {
		// While paused the telop timer freezes and no new telop starts.
		if(GameMainController.GetInstance().MainGamePause) {
			return;
		}

        PlayViewTotalBonusScore();

        UpdateViewTotalBonusScore();
	}

    /// <summary>
    /// 中ボス破壊ボーナスを加算
    /// </summary>
    public void  AddSet_Bonus_DestoryMiddleBoss(){
        // The score reaches the player immediately; AddBonusScore only drives the telop display.
        int Score = ConstData.GetIntNum(ConstData.INT_NUM.BONUS_DESTORY_MIDDLEBOSS);
        AddBonusScore += Score;
        GameMainController.GetInstance().player.AddScore(Score, false);
    }

    /// <summary>
    /// 牛救出ボーナスを加算
    /// </summary>
    public void AddSet_Bonus_CatRescue(){
        int Score = ConstData.GetIntNum(ConstData.INT_NUM.BONUS_RESCUE_CAT);
        AddBonusScore += Score;
        GameMainController.GetInstance().player.AddScore(Score, false);
    }

    /// <summary>
    /// 大型敵破壊ボーナスを加算
    /// </summary>
    public void AddSet_Bonus_DestoryBigEnemy(){
        int Score = ConstData.GetIntNum(ConstData.INT_NUM.BONUS_DESTORY_BIGCAT);
        AddBonusScore += Score;
        GameMainController.GetInstance().player.AddScore(Score, false);
    }

    /// <summary>
    /// プレゼントスコア加算ボーナスを加算
    /// </summary>
    public void AddSet_Bonus_PresentScore(){
        int Score = ConstData.GetIntNum(ConstData.INT_NUM.BONUS_PRESENT_SCOREADD);
        AddBonusScore += Score;
        GameMainController.GetInstance().player.AddScore(Score, false);
    }

    /// <summary>
    /// 獲得ボーナスの数値を０にする
    /// </summary>
    public void ClearTotalBonusScore(){
        // Clearing both lets the next bonus show the telop again.
        AddBonusScore = 0;
        memAddBonusScore = 0;
    }


    /// <summary>
    /// 加算されたボーナスを表示させる
    /// プレイ演出処理
    /// </summary>
    public void PlayViewTotalBonusScore()
    {
        //! 加算されてない
        if (AddBonusScore <= 0)
        {
            return;
        }

        //! 数値が同じなら処理しない
        if (memAddBonusScore == AddBonusScore)
        {
            // A further bonus within the display time changes the total, which restarts the 3 s
            // timer.
            return;
        }

        //! 演出フラグオン
        isPlayView = true;

        //! 加算数値を保存
        memAddBonusScore = AddBonusScore;

        //! テロップを表示させます
        TelopObject.SetActive(true);

        //! タイマーを開始
        EffectTime = PLAY_EFFECT_TIME;

    }

    /// <summary>
    /// テロップの表示時間を管理する
    /// 
    /// ・一定時間表示させます
    /// 
    /// </summary>
    private void UpdateViewTotalBonusScore()
    {
        if (!isPlayView)
        {
            return;
        }

        // Once the time runs out the telop hides and the running total resets to 0.
        EffectTime -= Time.deltaTime;
        if (EffectTime > 0.0f)
        {
            return;
        }

        //! テロップを非表示状態にする
        TelopObject.SetActive(false);

        //! 加算ボーナススコアをリセットにする
        ClearTotalBonusScore();

        //! 演出フラグオフ
        isPlayView = false;
    }
}
