using UnityEngine;

/// <summary>
/// 弾道移動猶予クラス
/// </summary>
public class GameShotWait : GameShotBase
{
    /// <summary>
    /// 移動猶予時間
    /// </summary>
    [SerializeField]
    public float waitTime;


    /// <summary>
    /// カウンタ
    /// </summary>
    protected float waitTimeCounter;

    /// <summary>
    /// 初手処理
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        waitTimeCounter = this.waitTime;
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// 移動
    /// </summary>
    protected override void OnMove()
    {
        // With delay at or below zero, movement is held while TimeCounterDec returns false for
        // waitTimeCounter; with a positive delay, base movement runs.
        if (delay <= 0 && GameFieldObjBase.TimeCounterDec(ref this.waitTimeCounter) == false)
        {
            return;
        }

        base.OnMove();
    }
}
