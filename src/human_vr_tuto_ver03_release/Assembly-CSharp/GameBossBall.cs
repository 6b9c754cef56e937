/*
 * Drives a ball launched by the boss. It stays hidden until SetMoveParam gives it a start and a
 * target. After that, each frame ObjMovement places it on the straight line between them, in
 * proportion to the inherited mDistance. SetBallTypeParam picks the sprite and stores the starting
 * hp; only for RED does it also set hp, speed and score. DamageAction uses that stored hp to
 * enlarge a damaged RED ball.
 */
using UnityEngine;

/// <summary>
/// ボスボールクラス
/// </summary>
public class GameBossBall : GameEnemyChildObjectBase
{
	public enum BLOCK_BALL_TYPE : int
	{
		NOMAL1,
		NOMAL2,
		RED,
	};

	/// <summary>スタート地点</summary>
	private Vector3 mStartPos;
	/// <summary>ターゲット地点</summary>
	private Vector3 mTargetPos;
	/// <summary>最大移動距離</summary>
	private float mMaxDistance;

	/// <summary>拡張ビットナンバー</summary>
	[SerializeField]
	public byte mBitGroupNo = 1;

	/// <summary>移動フラグ</summary>
	private bool isMove;

	/// <summary>ボールタイプ</summary>
	private BLOCK_BALL_TYPE mBallType;
	/// <summary>HP 最大</summary>
	private int hpmax;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void ObjInit()
	{
		base.ObjInit();
		// Stays hidden until SetMoveParam makes it visible.
		isVisible = false;
	}

	/// <summary>
	/// オブジェクト移動
	/// </summary>
	protected override void ObjMovement()
	{
		base.ObjMovement();

		// Until SetMoveParam runs, start, target and max distance are unset, so no position is
		// computed.
		if(!isMove) return;

		// オブジェクトの移動
		currentPos.x = mStartPos.x + ((mTargetPos.x - mStartPos.x) * (mDistance / mMaxDistance));
		// The fraction mDistance / mMaxDistance picks the point. With start y 0, target y -200 and
		// mDistance 50 of 200, y becomes -50.
		currentPos.y = mStartPos.y + ((mTargetPos.y - mStartPos.y) * (mDistance / mMaxDistance));
		currentPos.z = 4.0f;
	}

	#region パブリック関数

	/// <summary>
	/// 移動のためのパラメーターのセット
	/// </summary>
	/// <param name="stpos"></param>
	/// <param name="tagpos"></param>
	public void SetMoveParam(Vector3 stpos,Vector3 tagpos)
	{
		mStartPos		 = stpos;
		mTargetPos		 = tagpos;
		mMaxDistance	 = Vector3.Distance(tagpos,stpos);
		/// タイプセット
		mEnemyMoveType	 = EnemyMoveType.LINE;
		mEnemyType		 = EnemyType.BIT;

		isMove = true;
		isPlayMove = true;
		GetComponent<SphereCollider>().enabled = true;
		isVisible = true;
	}


	/// <summary>
	/// ボールタイプのパラメーターをセットする
	/// </summary>
	/// <param name="ballType"></param>
	/// <param name="redHp"></param>
	/// <param name="redSpeed"></param>
	/// <param name="redScore"></param>
	public void SetBallTypeParam(BLOCK_BALL_TYPE ballType,int redHp,float redSpeed,int redScore)
	{
		mBallType = ballType;
		
		switch(ballType)
		{
			case BLOCK_BALL_TYPE.NOMAL1:
				/// スプライトセット
				GetComponent<tk2dSprite>().SetSprite("st02_2_m02_boss");
				break;
			
			case BLOCK_BALL_TYPE.NOMAL2:
				/// スプライトセット
				GetComponent<tk2dSprite>().SetSprite("st02_2_m01_boss");
				break;
			
			
			case BLOCK_BALL_TYPE.RED:
				/// スプライトセット
				GetComponent<tk2dSprite>().SetSprite("st02_2_m00_boss");
				/// パラメーターセット
				hp 			= redHp;
				moveSpeed	= redSpeed;
				mPoint	= redScore;
				break;
		}
		// Normal types keep whatever hp they already had, while RED now holds redHp. DamageAction
		// measures growth against this value.
		hpmax = hp;
	}

	#endregion


	/// <summary>
	/// 敵の死ぬときに呼ばれる
	/// </summary>
	protected override void ObjDie()
	{
		// Plays the destroy sound and counts the kill for the player before the base death
		// handling runs.
		GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.DESOTRY_ENEMY);
		GameMainController.GetInstance().player.AddDestoryEnemyNum();
		base.ObjDie ();
	}

	/// <summary>
	/// 破壊時の敵のエフェクト
	/// </summary>
	protected override void ObjDieEffect ()
	{
		base.ObjDieEffect ();
	}

	/// <summary>
	/// ダメージアクション
	/// </summary>
	protected override void DamageAction()
	{
		/// レッドのみ拡大
		if(mBallType != BLOCK_BALL_TYPE.RED) return;
		
		/// 拡大率計算
		float scale = hpmax - hp;
		// Scale grows from 1 at full hp to 4 at zero hp. With hpmax 10 and hp 5 it is 1 + 0.5 * 3
		// = 2.5, and z stays 1.
		scale = 1.0f + ((scale / hpmax) * 3.0f);

		Vector3 tscale = new Vector3(scale,scale,1.0f);

		this.transform.localScale = tscale;
	}


	/// <summary>
	/// ワープキル
	/// </summary>
	protected override void WarpKill()
	{
		// Warping ends the ball through Kill; the base warp handling is not called.
		Kill ();
	}
};
