/*
 * Runs a boss core behind a cover with two states: closed, where damage is blocked, and open,
 * where it is typed CORE and can be hurt. BarrierDamage lowers barrierHp and raises the effect
 * flags. Once mMoveFlag is set, ObjMovement opens the cover when that hp runs out, replays Close
 * while damage is blocked, and sets visibility from the cover state. On death it shows a message
 * child, notifies its parent and stops updating.
 */
using UnityEngine;

/// <summary>
/// ボス用バリアコアオブジェクト
/// </summary>
public class GameBossBarrierCore : GameEnemyChildObjectBase
{
	/// <summary>フレームＨＰ</summary>
	[SerializeField]
	private GameEnemyBase bossScr;

	/// <summary>拡張ビットグループナンバー</summary>
	[SerializeField]
	public byte mGroupNo;

	/// <summary>アニメーション再生用</summary>
	private tk2dSpriteAnimator animPlayer;

	/// <summary>開始したか</summary>
	public bool mMoveFlag;

	/// <summary>カバー切り替え重複防止カウンタ</summary>
	[SerializeField]
	public float mCoverChange_CoolTime = 1.0f;

	/// <summary>カバー切り替え重複防止カウンタ</summary>
	[SerializeField]
	public float mCoverChange_Time = 1.0f;

	/// <summary>
	/// 破壊済みか
	/// </summary>
	public bool isDestory;

	/// <summary>
	/// カバーモードかどうか
	/// </summary>
	public bool isCoverMode  { get; protected set; }

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void ObjInit()
	{
		base.ObjInit();
		isVisible	= false;

		animPlayer 	= GetComponent<tk2dSpriteAnimator>();

		// Starts covered, with damage blocked until OpenCoverMode runs.
		isNoDamage 	= true;
		isCoverMode	= true;

		isDestory 	= false;

		isBossFlag	= true;

		mEnemyType  = EnemyType.FRAME;
		baseColor = Color.white;
	}

	/// <summary>
	/// オブジェクト移動
	/// </summary>
	protected override void ObjMovement()
	{
		// Once ObjDie has set isDestory, no further movement, cover or visibility update happens.
		if(isDestory) return;
		base.ObjMovement();

		if(!mMoveFlag) return;

		/// HPが０以下になったら
		if(barrierHp <= 0)
		{
			// While the cover is still closed, OpenCoverMode refills barrierHp, so this branch is
			// not entered again on the next frame.
			OpenCoverMode();
			// SE 切り替え
			GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);

			/// エフェクト作成
			CreateExploadEffect(this.transform.position,EFFECT_TYPE.BOSS_DESTORY);	
		}

		if(animPlayer.IsPlaying("Damage"))
		{
			/// ノーダメージモードの場合は再度ダメージの効かない状態にセットする
			if(isNoDamage)
			{
				Debug.Log("CLOASEING");
				animPlayer.Play("Close");
			}
		}

		// The core is hidden only while covered and not playing Close. So the closing animation is
		// shown, and an open core is visible.
		if(!animPlayer.IsPlaying("Close") && isCoverMode) isVisible = false;
		else isVisible = true;
	}

	#region パブリック関数

	/// <summary>
	/// カバーOFFモード
	/// </summary>
	public void OpenCoverMode()
	{
		if(!isCoverMode) return;

		animPlayer.Play("Open");

		mEnemyType  	= EnemyType.CORE;
		barrierHp 		= barrierHpMax;
		isNoDamage  	= false;
		// The early return makes repeated calls do nothing, so past the guard this flip always
		// sets false.
		isCoverMode 	= !isCoverMode;
	}

	/// <summary>
	/// カバーONモード
	/// </summary>
	public void CloseCoverMode()
	{
		if(isCoverMode) return;

		isNoDamage 		= true;
		mEnemyType 		= EnemyType.BARRIER;
		isCoverMode 	= !isCoverMode;

		barrierHp   	= barrierHpMax;

		animPlayer.Play("Close");
	}

	#endregion


	/// <summary>
	/// 敵の死ぬときに呼ばれる　継承先で個別にしたい場合はここをオーバーライドする
	/// </summary>
	protected override void ObjDie()
	{
		/// 破壊SE再生
		GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
		
		// Expects a child named BossDestoryMessage and a GameEnemyBase on the parent. The base
		// death handling is not called here.
		transform.Find("BossDestoryMessage").gameObject.SetActive(true);
		/// 破壊したら フレームに通知する
		transform.parent.GetComponent<GameEnemyBase>().DestroyCore();
		/// カバーを開いて終了したら
		animPlayer.Play("Open");
		isDestory = true;
	}


	/// <summary>
	/// ダメージエフェクト
	/// </summary>
	protected override void PlayDamageEffect()
	{
		if(!isDamageEffect) return;
		
		if(isDamageColorEffect)
		{
			// Passes the damage colour effect on to the linked boss as well, before the core's own
			// effect plays.
			bossScr.SetDamageEffect();
		}
		
		base.PlayDamageEffect();
	}

	/// <summary>
	/// 破壊時の敵のエフェクト
	/// </summary>
	protected override void ObjDieEffect ()
	{
		base.ObjDieEffect ();
	}

	/// <summary>
	/// すべてのシールドを破壊する
	/// </summary>
	public void ShieldAllBreak()
	{
		/// 現在何もしない
	}

	/// <summary>
	/// バリアへのダメージ処理
	/// </summary>
	protected override void BarrierDamage(int damage)
	{
		barrierHp -= damage;
		isDamageEffect = true;
		// Only lowers hp and raises the flags. The drop to zero is acted on in the next
		// ObjMovement.
		isDamageColorEffect = true;
	}

};
