/*
 * Last-boss version of the bit hole. ObjInit starts the sprite black and hidden, and OnMove fades
 * it in. OnMove also runs an open/close animation driven by requests. CallHoleOpen only sets a
 * flag, which OnMove consumes on the next update. The hole closes by itself 0.3 seconds after the
 * last request. CallBitShot clones the GameBossBit children toward random points.
 */
using UnityEngine;

public class GameBossBitHoleLastBoss : GameEnemyChildObjectBase
{
	[SerializeField]
	public float mBitShotTime = 1f;
	[SerializeField]
	public int mBitShotNum = 1;

	private GameObject[] mBitObj;
	private float mBlackFadeWaitCount;
	private float mBlackFadeCount;
	private tk2dSprite objSpr;
	private tk2dSpriteAnimator objAnim;
	private bool isFadeEnd;
	private bool isHoleOpen;
	private float mCloseWaitCount;
	private bool isCallHoleOpen;


	protected override void ObjInit()
	{
		base.ObjInit();
		this.mEnemyType = EnemyType.NONE;
		// Without the true argument, only active GameBossBit children become templates.
		var bits = GetComponentsInChildren<GameBossBit>();
		this.mBitObj = new GameObject[bits.Length];
		for( int i=0;  i<bits.Length;  ++i ){
			this.mBitObj[i] = (GameObject)(bits[i]).gameObject;
		}

		this.mBlackFadeWaitCount = 2f;
		this.mBlackFadeCount = 0f;
		this.objSpr = transform.GetComponent<tk2dSprite>();
		this.objSpr.color = Color.black;
		this.objAnim = transform.GetComponent<tk2dSpriteAnimator>();
		this.isFadeEnd = false;
		this.isHoleOpen = false;
		this.mCloseWaitCount = 0f;
		currentPos.z = 200f;

		this.isCallHoleOpen = false;
	}


	protected override void OnMove()
	{
		base.OnMove();

		this.Method_Fade();

		// HoleClose runs before HoleOpen, so on a frame with a pending request the close timer
		// does not advance; HoleOpen then clears the request.
		this.OnUpdate_HoleClose();

		this.OnUpdate_HoleOpen();
	}



	/// <summary>
	/// Waits mBlackFadeWaitCount (2 s), then raises r, g and b together from 0 to 1 over one
	/// second. For example, 0.4 s into the fade the tint is (0.4,0.4,0.4). isVisible turns on at
	/// the first fade frame.
	/// </summary>
	private void Method_Fade()
	{
		if( this.isFadeEnd ) return;
		if( this.mBlackFadeWaitCount > 0f ) 
		{
			this.mBlackFadeWaitCount -= Time.deltaTime;
			return;
		}
		this.isVisible = true;
		this.mBlackFadeCount += Time.deltaTime;
		if( this.mBlackFadeCount >= 1f )
		{
			this.mBlackFadeCount = 1f;
			this.isFadeEnd = true;
		}
		Color srcCol = Color.white;
		srcCol.r = this.mBlackFadeCount;
		srcCol.g = this.mBlackFadeCount;
		srcCol.b = this.mBlackFadeCount;
		this.objSpr.color = srcCol;
	}



	protected override void ObjMovement()
	{
		base.ObjMovement();
	}


	public void CallBitShot()
	{
		for( int l=0; l<this.mBitShotNum; l++ )
		{
			foreach( GameObject srcEnemy in this.mBitObj )
			{
				Vector3 pos = srcEnemy.transform.position;
				
				GameObject bit = Instantiate( srcEnemy ) as GameObject;
				bit.GetComponent<GameEnemyBase>().Initialize_NotRouteMove( GameMainController.GetInstance().GetFieldTransform(),
                       					GameMainController.GetInstance().GetEnemyTransform(), new Vector3( 0f, 0f, -5 ) );

				float x = 0f;
				float y = -100f;

				// x spans -320 to 959, y is fixed at -100 and the target z at -5, with no depth
				// offset.
				x = Random.Range(0,1280)-320;

				bit.GetComponent<GameBossBit>().SetMoveParam( pos, new Vector3( x, y, -5 ) ,0);
				
			}
		}
	}


	public void CallHoleOpen()
	{
		this.isCallHoleOpen = true;
	}

	private void OnUpdate_HoleOpen()
	{
		if( !this.isCallHoleOpen ) return;
		this.isCallHoleOpen = false;

		this.HoleOpen();
	}

	private void HoleOpen()
	{
		if( this.objAnim == null ) return;

		// A request while the hole is already open restarts the 0.3-second close countdown instead
		// of replaying Open.
		if( this.isHoleOpen ){
			this.mCloseWaitCount = 0f;
			return;
		}
		this.objAnim.Play( "Open" );
		this.isHoleOpen = true;
	}

	private void OnUpdate_HoleClose()
	{
		if( this.isCallHoleOpen ) return;
		if( !this.isHoleOpen ) return;

		this.mCloseWaitCount += Time.deltaTime;
		if( this.mCloseWaitCount >= 0.3f )
		{
			this.mCloseWaitCount = 0f;
			this.isHoleOpen = false;
			this.HoleClose();
		}
	}

	public void HoleClose()
	{
		if( this.objAnim == null ) return;
		
		this.objAnim.Play( "Close" );
	}

	protected override void ObjDie()
	{
		this.mBitObj = null;
		GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.BOSS_DESTORY );
		base.ObjDie();
	}
	
	
	protected override void ObjDieEffect()
	{
		base.ObjDieEffect();
	}
}
