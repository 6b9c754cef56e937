/*
 * Runs a meteorite enemy that flies in a straight line from a start to a target point and plays a
 * size-dependent death sequence. SetMoveParam must be called with the endpoints before movement,
 * since MoveObject_RouteOut interpolates between them using the base class's mDistance against the
 * stored total length. DieEffect calls one handler per type, and each checks mMeteoriteType and
 * returns unless it matches, so only one acts. The larger types scatter repeated explosions around
 * the body from fixed offset tables while fading out. They hand over to the base death effect once
 * fully transparent.
 */
using UnityEngine;


/*-----------------------------------------------*/
/**
 *	@ ゲーム中の隕石
 */
/*-----------------------------------------------*/

public class GameMeteorite : GameEnemyBase
{
	//! メテオタイプ
	public enum METEORITE_TYPE
	{
		SIZE_1 = 1,		//!< サイズ1
		SIZE_2,			//!< サイズ2
		SIZE_3,			//!< サイズ3
		BOSS_P1,		//!< ボスF1
		BOSS_P2,		//!< ボスF2
	}
	[SerializeField]
	public METEORITE_TYPE mMeteoriteType = METEORITE_TYPE.SIZE_1;	//!< メテオタイプ

	private Vector3 mStartPos;					//!< スタート地点
	private Vector3 mTargetPos;					//!< ゴール地点
	private float mMaxDistance;					//!< 最大距離
	private int exploadCount;					//!< 爆発カウント
	private float alpha = 1.0f;					//!< 現在の透過

	// ボス１爆発posコネコネ用
	private int[,] exploadPos_Size2 = new int[,]{
		{30, 30}, {-15, -30}, {-30, -15}, {15, 15},
		{30, -30}, {-15, 30}, {-30, 15}, {15, -15},};

	/// <summary>
	/// Same pattern as the size-2 table with every offset doubled, for the larger body.
	/// </summary>
	private int[,] exploadPos_Size3 = new int[,]{
		{60, 60}, {-30, -60}, {-60, -30}, {30, 30},
		{60, -60}, {-30, 60}, {-60, 30}, {30, -30},};

	/*-----------------------------------------------*/
	//!<共通処理:初期化
	protected override void	OnInit()
	{
		this.mEnemyType = EnemyType.METEORITE;
	}

	//! 移動項目の設定
	public void SetMoveParam(Vector3 stpos, Vector3 tagpos)
	{
		mStartPos	= stpos;
		mTargetPos	= tagpos;
		mMaxDistance = Vector3.Distance(tagpos, stpos);

		// ボスフレーム用は一定の見た目角度
		if(this.mMeteoriteType == METEORITE_TYPE.SIZE_1 ||
			this.mMeteoriteType == METEORITE_TYPE.SIZE_2 ||
			this.mMeteoriteType == METEORITE_TYPE.SIZE_3)
		{
			return;
		}

		// Only the boss types reach here. Vector3.Angle measures the unsigned angle (0 to 180)
		// between the two points taken as vectors from the origin, and 90 is subtracted to get the
		// z rotation.
		float baseAngle = Vector3.Angle(mStartPos, mTargetPos);
		baseAngle -= 90.0f;

		Vector3 shotRot = new Vector3(0, 0, baseAngle);
		this.transform.localRotation = Quaternion.Euler(shotRot);
	}

	//! 画面外ルートでの移動
	protected override void MoveObject_RouteOut()
	{
		// After the base step, position is set to start + (target - start) × mDistance /
		// mMaxDistance. Halfway through the distance the meteor sits at the midpoint, and beyond
		// mMaxDistance it continues past the target; z is pinned to -5.
		base.MoveObject_RouteOut();

		// 目的地まで移動　下に貫く感じ
		this.currentPos.x = this.mStartPos.x + ((this.mTargetPos.x - this.mStartPos.x) * (mDistance / mMaxDistance));
    	this.currentPos.y = this.mStartPos.y + ((this.mTargetPos.y - this.mStartPos.y) * (mDistance / mMaxDistance));
        currentPos.z = -5f;
	}

	/*-----------------------------------------------*/
	//!< 共通処理 ： 死亡通知
	protected override void	OnDie()
	{
		GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.BOSS_DESTORY );
		base.OnDie();
	}

	//! デフォルト死亡エフェクトの描画
	protected override void	DieEffect()
	{
		this.DieEffect_Size1();
		this.DieEffect_Size2();
		this.DieEffect_Size3();
	}

	//! キャットアイランドの「th-3j-metrorite-01」死亡エフェクト
	private void DieEffect_Size1()
	{
		if(this.mMeteoriteType != METEORITE_TYPE.SIZE_1)
		{
			return;
		}

		if(this.exploadCount == 0)
		{
			var exploadPos = this.currentPos;
			exploadPos.x = this.currentPos.x;
			exploadPos.y = this.currentPos.y;
			this.CreateExploadEffect(exploadPos, 1);
		}
		base.DieEffect();
	}

	//! バグフェスの「nh-5j-metrorite-02」、ボスフレーム用
	private void DieEffect_Size2()
	{
		if(this.mMeteoriteType != METEORITE_TYPE.SIZE_2 && this.mMeteoriteType != METEORITE_TYPE.BOSS_P1 && this.mMeteoriteType != METEORITE_TYPE.BOSS_P2)
		{
			return;
		}

		++this.exploadCount;
		// Every 5th call spawns an explosion at the next offset in the 8-entry table: exploadCount
		// 5 gives index 1 (-15, -30), and 40 wraps to index 0 (30, 30).
		if(this.exploadCount % 5 == 0)
		{
			var exploadPos = this.currentPos;
			int num = this.exploadCount / 5 % 8;
			exploadPos.x = this.exploadPos_Size2[num, 0] + this.currentPos.x;
			exploadPos.y = this.exploadPos_Size2[num, 1] + this.currentPos.y;

			GameAudioController.GetInstance().PlaySE( GameAudioController.SE.BOSS_DESTORY );
			this.CreateExploadEffect(exploadPos, 5);
		}

		// 指定秒数経過したら透過を始める
		alpha -= Time.deltaTime;
		// Alpha started at 1 and drops 1 per second, so the body fades in about 1 s; only at 0
		// does the base death effect run.
		if(alpha <= 0)
		{
			alpha = 0;
		}
		this.SetAlpha(alpha);

		// 本体退出
		if(alpha <= 0)
		{
			base.DieEffect();
		}
	}

	//! バグフェスの「nh-5j-metrorite-03」、ボスフレーム用
	private void DieEffect_Size3()
	{
		if(this.mMeteoriteType != METEORITE_TYPE.SIZE_3)
		{
			return;
		}

		++this.exploadCount;
		// Every 4th call uses index (count / 4) % 8 into the doubled table; alpha falls 0.8 per
		// second, so this fade takes about 1.25 s.
		if(this.exploadCount % 4 == 0)
		{
			var exploadPos = this.currentPos;
			int num = this.exploadCount / 4 % 8;
			exploadPos.x = this.exploadPos_Size3[num, 0] + this.currentPos.x;
			exploadPos.y = this.exploadPos_Size3[num, 1] + this.currentPos.y;

			GameAudioController.GetInstance().PlaySE( GameAudioController.SE.BOSS_DESTORY );
			this.CreateExploadEffect(exploadPos, 6);
		}

		// 指定秒数経過したら透過を始める
		alpha -= Time.deltaTime * 0.8f;
		if(alpha <= 0)
		{
			alpha = 0;
		}
		this.SetAlpha(alpha);

		// 本体退出
		if(alpha <= 0)
		{
			base.DieEffect();
		}
	}

	//! ワープ_消す
	protected override void	WarpKill()
	{
		this.Kill();
	}
}
