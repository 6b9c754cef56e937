/*
 * Drives one bit fired from a boss hole. SetMoveParam gives it a start point and a target and
 * turns on its colliders. ObjMovement then places it on the straight line between the two points
 * each frame and spins it. ObjDie either kills it normally or, for bomb bits, hands off to
 * GameBossBomb to explode.
 */
using UnityEngine;

public class GameBossBit : GameEnemyChildObjectBase
{
	public enum ROT_TYPE : int
	{
		NONE,
		RIGHT,
		LEFT
	}

	[SerializeField]
	private ROT_TYPE mRotType;
	[SerializeField]
	public byte mBitGroupNo = 1;
	[SerializeField]
	public float mOfsPosZ;
	[SerializeField]
	private bool isBomb = false;

	private Vector3 mStartPos;
	private Vector3 mTargetPos;
	private float mMaxDistance;
	private bool isMove;


	protected override void ObjInit()
	{
		base.ObjInit();
		this.isVisible = false;
	}

	protected override void ObjMovement()
	{
		base.ObjMovement();

		if( !isMove )
		{
			return;
		}

		// Linear interpolation by the ratio mDistance/mMaxDistance: with start (0,400), target
		// (200,-100) and a ratio of 0.5, x becomes 100 and y becomes 150. z ignores the path and
		// always uses mOfsPosZ.
		currentPos.x = this.mStartPos.x + (this.mTargetPos.x-this.mStartPos.x)*(this.mDistance/this.mMaxDistance);
		currentPos.y = this.mStartPos.y + (this.mTargetPos.y-this.mStartPos.y)*(this.mDistance/this.mMaxDistance);
		currentPos.z = this.mOfsPosZ;

		// RIGHT adds 3 degrees of z rotation every moving frame, LEFT subtracts 3, and NONE does
		// not rotate.
		switch(mRotType)
		{
		case ROT_TYPE.LEFT: base.transform.Rotate( 0f, 0f, -3 ); break;
		case ROT_TYPE.RIGHT: base.transform.Rotate( 0f, 0f, 3 ); break;
		}
	}


	public void SetMoveParam(  Vector3 stpos, Vector3 tagpos, float ofsZ=0f )
	{
		// Adds to the serialized depth rather than replacing it, so the bit's z is the template's
		// mOfsPosZ plus the caller's offset.
		mOfsPosZ += ofsZ;
		this.mStartPos = stpos;
		this.mTargetPos = tagpos;
		this.mMaxDistance = Vector3.Distance( tagpos, stpos );

		mEnemyMoveType = EnemyMoveType.LINE;
		mEnemyType = EnemyType.BIT;
		isMove = true;
		isPlayMove = true;
		
		if( GetComponent<SphereCollider>() != null )
		{
			GetComponent<SphereCollider>().enabled = true;
		}
		if( GetComponent<BoxCollider>() != null )
		{
			GetComponent<BoxCollider>().enabled = true;
		}
		
		this.isVisible = true;
		gameObject.SetActive( true );
	}


	protected override void ObjDie()
	{
		// Bomb bits skip the kill sound, the kill count and base.ObjDie; SetBomb stops movement
		// and starts the explosion instead.
		if( isBomb )
		{
			SetBomb();
		}
		else
		{
			GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.DESOTRY_ENEMY );
			GameMainController.GetInstance().player.AddDestoryEnemyNum();
			base.ObjDie();
		}
	}


	protected override void ObjDieEffect()
	{
		base.ObjDieEffect();
	}

	/// <summary>
	/// 障害物などに当たり消滅するとき
	/// </summary>
	protected override void WarpKill()
	{
		this.Kill();
	}

	public void SetBomb()
	{
		GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.BOSS_DESTORY );
		isMove = false;
		isNoDamage = true;
		GetComponent<GameBossBomb>().OnPlayExpload();
	}
	
}
