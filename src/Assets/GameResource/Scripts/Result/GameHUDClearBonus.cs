/*
 * Plays the stage-clear bonus effect in timed phases from Update. PlayLaseStageClearBonus shows
 * the object and scales the caption sprite up. That starts a one-second wait, after which the
 * caption fades out while sliding and the cover sprite fades in, both over one second.
 * PlayEndLaseStageClearBonus later fades the cover out and hides the whole object. The scale and
 * slide phases share mTelopEffectTime, and both cover phases share mCapEffectTime. Each timer is
 * reset to zero when a phase ends. Nothing advances while the main game is paused.
 */
using UnityEngine;

public class GameHUDClearBonus : MonoBehaviour
{
	//-------------------------------------
	// SerializeField
	//-------------------------------------
	
	// ステージクリア時のテロップアタッチオブジェクト
	[SerializeField]
	private GameObject bonusTelopObject;

	// ステージクリア時にかぶさるカバーオブジェクト
	[SerializeField]
	private GameObject bonusCapObject;
	
	
	//-------------------------------------
	// Consts
	//-------------------------------------
	
	// エフェクト関連
	private const float EFFECT_TELOP_ALPHAMOVE_END_TIME = 1.0f;	// アルファと移動を済ませる時間
	private const float EFFECT_TELOP_SCALE_END_TIME = 0.2f;	// スケールを済ませる時間
	private const float EFFECT_CAP_END_TIME = 1.0f;	// キャップかぶせを済ませる時間
	private const float EFFECT_WAIT_TIME = 1.0f;	// 何かエフェクト後、次のエフェクトに行くまでの時間
	private const float TELOP_MOVEMENT = 200.0f;	// テロップが上がる量

	
	//-------------------------------------
	// Privates
	//-------------------------------------
	
	// テロップ
	private tk2dSprite telopSpr;
	// キャップ
	private tk2dSprite capSpr;
	// テロップ演出用の時間
	private float mTelopEffectTime = 0.0f;
	// キャップ演出用の時間
	private float mCapEffectTime = 0.0f;
	// 演出用の遅延時間
	private float mEffectWaitTime = 0.0f;
	
	// テロップのアルファ変更中フラグ
	private bool isPlayTelopEffect_AlphaMove = false;
	// テロップのスケール変更中フラグ
	private bool isPlayTelopEffect_Scale = false;
	// キャップのかぶせ中フラグ
	private bool isPlayCapAppearEffect = false;
	// キャップのはずし中フラグ
	private bool isPlayCapDisAppearEffect = false;
	// テロップのベースポジション
	private Vector3 baseTelopPos;

	void Start()
	{
		// 初期化
		telopSpr = bonusTelopObject.GetComponent<tk2dSprite>();
		capSpr = bonusCapObject.GetComponent<tk2dSprite>();
		// The caption starts invisible at zero scale, and its position is recorded as the starting
		// point of the later slide.
		Vector3 baseScale = new Vector3(0.0f, 0.0f, 1.0f);
		bonusTelopObject.transform.localScale = baseScale;
		baseTelopPos = bonusTelopObject.transform.localPosition;

		// かぶせ用オブジェクトを0にしておく
		Color color = capSpr.color;
		color.a = 0.0f;
		capSpr.color = color;
	}
	
	void Update()
	{
		// ゲームポーズ中なら、無視する
		if (GameMainController.GetInstance().MainGamePause) {
			return;
		}
		
		// エフェクトを生成するまでの遅延を処理する
		if (mEffectWaitTime > 0.0f) {
			mEffectWaitTime -= Time.deltaTime;
			return;
		}
		
		// テロップのスケール変更
		OnUpdate_CapDisAppear();
		// Scaling is updated last, so the phases it starts do not run in the frame where it ends.
		OnUpdate_CapAppear();
		OnUpdate_TelopAlphaMove();
		OnUpdate_TelopScalling();
	}

	/// <summary>
	/// 終了する一定距離を超えたらなった際の処理
	/// </summary>
	public void PlayLaseStageClearBonus()
	{
		gameObject.SetActive(true);
		isPlayTelopEffect_Scale = true;
		// Both timers restart, so a replay begins from zero scale.
		mCapEffectTime = 0.0f;
		mTelopEffectTime = 0.0f;
	}

	public void PlayEndLaseStageClearBonus()
	{
		isPlayCapDisAppearEffect = true;
		// Resetting the shared cover timer makes the fade-out start at alpha 1.
		mCapEffectTime = 0.0f;
	}

	/// <summary>
	/// テロポップのスケールを変更する
	/// </summary>
	private void OnUpdate_TelopScalling()
	{
		// 演出中じゃなかったら通過
		if (!isPlayTelopEffect_Scale) return;
		
		// スケール量の計算
		mTelopEffectTime += Time.deltaTime;
		// 指定した時間を超えたらそれ以上動かさない
		if (mTelopEffectTime >= EFFECT_TELOP_SCALE_END_TIME) {
			// Clamping to the end time makes the final frame land on a scale of exactly 1.
			mTelopEffectTime = EFFECT_TELOP_SCALE_END_TIME;
			isPlayTelopEffect_Scale = false;
			
			// 次のエフェクトを演出する
			isPlayTelopEffect_AlphaMove = true;
			isPlayCapAppearEffect = true;
			mEffectWaitTime = EFFECT_WAIT_TIME;
		}
		
		// 次の変更率
		float sclPar = mTelopEffectTime / EFFECT_TELOP_SCALE_END_TIME;
		// 変更値を指定
		Vector3 scl = new Vector3(sclPar, sclPar, 1.0f);
		telopSpr.transform.localScale = scl;
		
		if (mTelopEffectTime >= EFFECT_TELOP_SCALE_END_TIME) {
			mTelopEffectTime = 0.0f;
		}
	}
	
	/// <summary>
	/// テロップを移動させつつアルファを変更させる
	/// </summary>
	private void OnUpdate_TelopAlphaMove()
	{
		// 演出中じゃなかったら通過
		if (!isPlayTelopEffect_AlphaMove) return;

		// 移動とアルファ量の計算
		mTelopEffectTime += Time.deltaTime;
		// 指定した時間を超えたらそれ以上動かさない
		if (mTelopEffectTime >= EFFECT_TELOP_ALPHAMOVE_END_TIME) {
			mTelopEffectTime = EFFECT_TELOP_ALPHAMOVE_END_TIME;
			isPlayTelopEffect_AlphaMove = false;
		}

		// At 0.25 s alpha is 0.75 and the caption sits 50 units below its base; at 1 s it is
		// transparent and 200 units below.
		float alpPar = mTelopEffectTime / EFFECT_TELOP_ALPHAMOVE_END_TIME;
		
		// アルファ変更
		Color color = telopSpr.color;
		// 徐下にアルファを下げる
		color.a = 1.0f - alpPar;
		telopSpr.color = color;

		// 移動の計算
		Vector3 movePos = baseTelopPos;
		movePos.y -= TELOP_MOVEMENT * alpPar;
		bonusTelopObject.transform.localPosition = movePos;
		
		if (mTelopEffectTime >= EFFECT_TELOP_ALPHAMOVE_END_TIME) {
			mTelopEffectTime = 0.0f;
		}
	}

	/// <summary>
	/// かぶせを変更させる
	/// </summary>
	private void OnUpdate_CapAppear()
	{
		// 演出中じゃなかったら通過
		if (!isPlayCapAppearEffect) return;

		// アルファ量の計算
		mCapEffectTime += Time.deltaTime;
		// 指定した時間を超えたらそれ以上動かさない
		if (mCapEffectTime >= EFFECT_CAP_END_TIME) {
			mCapEffectTime = EFFECT_CAP_END_TIME;
			isPlayCapAppearEffect = false;
		}

		// アルファ
		float alpPar = mCapEffectTime / EFFECT_CAP_END_TIME;
		
		// アルファ変更
		Color color = capSpr.color;
		color.a = alpPar;
		capSpr.color = color;

		if (mCapEffectTime >= EFFECT_CAP_END_TIME) {
			mCapEffectTime = 0.0f;
		}
	}

	
	/// <summary>
	/// かぶせを外すします
	/// </summary>
	private void OnUpdate_CapDisAppear()
	{
		// 演出中じゃなかったら通過
		if (!isPlayCapDisAppearEffect) return;

		// アルファ量の計算
		mCapEffectTime += Time.deltaTime;
		// 指定した時間を超えたらそれ以上動かさない
		if (mCapEffectTime >= EFFECT_CAP_END_TIME) {
			mCapEffectTime = EFFECT_CAP_END_TIME;
			isPlayCapDisAppearEffect = false;
		}

		// アルファ
		float alpPar = mCapEffectTime / EFFECT_CAP_END_TIME;
		
		// アルファ変更
		Color color = capSpr.color;
		color.a = 1.0f - alpPar;
		capSpr.color = color;

		if (mCapEffectTime >= EFFECT_CAP_END_TIME) {
			mCapEffectTime = 0.0f;
			// The object hides itself once the cover is gone; PlayLaseStageClearBonus activates it
			// again.
			gameObject.SetActive(false);
		}
	}
}
