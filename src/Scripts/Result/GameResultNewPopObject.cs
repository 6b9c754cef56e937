/*
 * Animates a NEW badge. PlayNewEffect activates it and starts a 0.5 second delay; then a voice
 * clip plays and the badge grows with an overshoot to full size over one second. After that it
 * pulses once per second for as long as it stays active. The two phases are switched by flags,
 * share one timer, and both write only the x and y scale.
 */
using UnityEngine;

/// <summary>
/// ゲームリザルト ハイスコア生演出処理.
/// </summary>
public class GameResultNewPopObject : MonoBehaviour {
    #region 変数群.
    
    /// <summary>
    /// 生演出の出現終了時間.
    /// </summary>
    const float EFFECT_APPEAR_END_TIME = 1.0f;
    
    /// <summary>
    /// 生演出のループ終了時間.
    /// </summary>
    const float EFFECT_ROOP_END_TIME = 1.0f;

    /// <summary>
    /// 演出を始める際の待機時間.
    /// </summary>
    const float EFFECT_APPEAR_WAIT_TIME = 0.5f;
    
    /// <summary>
    /// 生演出出現の待機状態が off -> on になったフラグ.
    /// </summary>
    bool isAppearFlag = false;
    
    /// <summary>
    /// 生演出を行うフラグ.
    /// </summary>
    bool isEffectFlag = false;

    /// <summary>
    /// 生演出の時間.
    /// </summary>
    float mEffectTime = 0.0f;

    /// <summary>
    /// 生演出スケール.
    /// </summary>
    Vector3 scaleRate;

    /// <summary>
    /// 生演出待機時間.
    /// </summary>
    float mEffectWaitTime = 0.0f;

    #endregion

    /// <summary>
    /// 初期化を行う.
    /// </summary>
    void Start()
    {
        // Zero x and y scale keeps the badge invisible until PlayNewEffect runs.
        scaleRate = new Vector3(0.0f, 0.0f, 1.0f);
        this.transform.localScale =  scaleRate;

        mEffectTime = 0.0f;
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    void Update()
    {
        if (mEffectWaitTime > 0.0f)
        {
            // The voice plays on the frame the delay crosses zero, and no scaling happens during
            // the delay. Time.deltaTime is used throughout, so the animation follows
            // Time.timeScale.
            mEffectWaitTime -= Time.deltaTime;
            if (mEffectWaitTime <= 0.0f)
            {
                GameAudioController.GetInstance().PlaySE(GameAudioController.SE.VOICE_2);
            }
            return;
        }

        // エフェクト出現時の演出及びエフェクト時の演出.
        OnUpdate_Effect();
        // Effect runs before Appear, so the loop phase starts on the frame after Appear hands
        // over.
        OnUpdate_Appear();
    }

    /// <summary>
    /// 生演出を再生する.
    /// </summary>
    public void PlayNewEffect()
    {
        isAppearFlag = true;

        // 計測時間の初期化.
        mEffectTime = 0.0f;
        mEffectWaitTime = EFFECT_APPEAR_WAIT_TIME;

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 生演出出現の演出.
    /// </summary>
    void OnUpdate_Appear()
    {
        // 演出開始待機.
        if (isAppearFlag == false)
        {
            return;
        }

        // 時間更新.
        mEffectTime += Time.deltaTime;
        // スケール倍率計算.
        float scaleRateRadian = mEffectTime * 90.0f * 2.0f;   // 正弦の範囲角度（逆正弦関数で作った振幅の変化を２倍にして急激な変化を取り入れる.

        // スケール計算.
        float scale = Mathf.Sin(scaleRateRadian * Mathf.PI / 180) * 1.2f;

        // スケール調整.
        if (mEffectTime > (EFFECT_APPEAR_END_TIME - 0.4f) && scale <= 1.0f)
        {
            // The angle advances 180° per second, so 1.2 * sin peaks at 1.2 after 0.5 s. Past 0.6
            // s any value at or below 1 is held at 1, which happens from about 0.69 s, so the
            // badge settles at 1 instead of shrinking back to 0 at 1 s.
            scale = 1.0f;
        }
        scaleRate.x = scale;
        scaleRate.y = scale;
        this.transform.localScale = scaleRate;

        // 演出が終わったことのチェック.
        if (mEffectTime >= EFFECT_APPEAR_END_TIME)
        {
            // The timer is reset because the loop phase reuses it.
            mEffectTime = 0.0f;
            isAppearFlag = false;
            isEffectFlag = true;
        }
    }

    /// <summary>
    /// 生演出の設定.
    /// </summary>
    void OnUpdate_Effect()
    {
        // エフェクト処理.
        if (isEffectFlag == false)
        {
            return;
        }

        // 時間更新.
        mEffectTime += Time.deltaTime;

        // 生演出時間の決定.
        if (mEffectTime >= EFFECT_ROOP_END_TIME)
        {
            // The timer wraps at 1 s, giving a one-second period.
            mEffectTime = 0.0f;
        }
        // スケール倍率計算.

        // エフェクト処理.
        float scaleRateRadian = mEffectTime * 360.0f;   // 正弦の範囲角度.

        // スケール計算.
        float scale = 1.0f + Mathf.Sin(scaleRateRadian * Mathf.PI / 180) * 0.2f;
        // In the first half of each second the scale is 1 + 0.2 * sin(360° * t), reaching 1.2 at
        // 0.25 s and returning to 1 at 0.5 s; the second half is held at 1, so the badge pulses
        // once and then rests.
        if (mEffectTime > (EFFECT_ROOP_END_TIME - 0.5f))
        {
            scale = 1.0f;
        }
        scaleRate.x = scale;
        scaleRate.y = scale;
        this.transform.localScale = scaleRate;
    }
}
