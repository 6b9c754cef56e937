/*
 * Spawns falling bits, using the GameBossBit children collected in ObjInit as templates.
 * CallBitShot clones each template, starts the clone at the template's world position and picks a
 * target point according to mFallType. It then starts the clone moving with SetMoveParam.
 * ChangeFallType changes the pattern used by later calls. All clones made in one call share a
 * small z offset, which shifts by -0.01 after each call.
 */
using UnityEngine;

public class GameBossBitHole : GameEnemyChildObjectBase
{
	public enum FALL_TYPE : int
	{
		RANDAM,
		UNDER,
		FALL,
		RANDAM2,
		WAY_3,
		TAG_LOCK,
		SPRASH,
		SPRASH_WIDTH,
	}

	public FALL_TYPE mFallType;
	[SerializeField]
	public float mBitShotTime = 1f;
	[SerializeField]
	public int mBitShotNum = 1;

	private GameObject[] mBitObj;
	private float mBitOfsZ;


	protected override void ObjInit()
	{
		base.ObjInit();
		this.mEnemyType = EnemyType.NONE;
		// The true argument also takes inactive children as templates.
		var bits = GetComponentsInChildren<GameBossBit>(true);
		this.mBitObj = new GameObject[bits.Length];
		for( int i=0;  i<bits.Length;  ++i ){
			this.mBitObj[i] = (GameObject)(bits[i]).gameObject;
		}	
	}


	protected override void OnMove()
	{
		base.OnMove();
	}

	protected override void ObjMovement()
	{
		base.ObjMovement();
	}

	
	public void CallBitShot( bool flag=false )
	{
		int way = 1;
		if( this.mFallType == FALL_TYPE.WAY_3 ) way = 3;
		// Clones per call are way × mBitShotNum × template count; for example, WAY_3 with 2 shots
		// and 4 templates gives 24. Only WAY_3 reads w.
		for( int w=0; w<way; w++ )
		{
			for( int l=0; l<this.mBitShotNum; l++ )
			{
				foreach( GameObject srcEnemy in this.mBitObj )
				{
					Vector3 pos = srcEnemy.transform.position;
					
					GameObject bit = Instantiate( srcEnemy ) as GameObject;
					bit.GetComponent<GameEnemyBase>().Initialize_NotRouteMove( GameMainController.GetInstance().GetFieldTransform(),
					                                                          GameMainController.GetInstance().GetEnemyTransform(),
					                                                          new Vector3( 0f, 0f, -5 ) );
					
					float x = 0f;
					float y = -100f;
					
					switch( this.mFallType )
					{
					// Integer Random.Range excludes its upper bound, so x spans -320 to 959, while
					// y stays -100.
					case FALL_TYPE.RANDAM: x = Random.Range(0,1280)-320;
						break;
					case FALL_TYPE.RANDAM2:
						// Templates at x ≥ 320 aim at 201..520, and the others aim at 120..439.
						if( pos.x >= 320 ) x = 520 - Random.Range(0,320);
						else x = 120 + Random.Range(0,320);
						break;
					case FALL_TYPE.UNDER: x = pos.x;
						break;
					case FALL_TYPE.SPRASH: x = pos.x + Random.Range(0,400)-200;
						Vector2 vec1 = new Vector2( 0, y - pos.y );
						Vector2 vec2 = new Vector2( x - pos.x, y - pos.y );
						// Vector2.Angle is unsigned, so the sign comes from the x offset, turning
						// the bit toward its target. For example, from (100,500) to (300,-100) it
						// turns about +18.4 degrees.
						float deg = Vector2.Angle( vec1, vec2 );
						if( vec2.x < 0 ) deg *= -1f;
						bit.transform.Rotate( new Vector3( 0, 0, deg ) );
						break;
					case FALL_TYPE.SPRASH_WIDTH: x = pos.x + Random.Range(0,600)-300;
						Vector2 vec3 = new Vector2( 0, y - pos.y );
						Vector2 vec4 = new Vector2( x - pos.x, y - pos.y );
						float deg2 = Vector2.Angle( vec3, vec4 );
						if( vec4.x < 0 ) deg2 *= -1f;
						bit.transform.Rotate( new Vector3( 0, 0, deg2 ) );
						break;
					case FALL_TYPE.FALL: x = pos.x;
						// flag shifts the target 100..319 to the right; without it the shift is to
						// the left.
						if( flag ) x += Random.Range(0,220)+100;
						else x -= Random.Range(0,220)+100;
						break;
					case FALL_TYPE.WAY_3:
						// w = 0, 1, 2 gives -20, 0 and 20 degrees. The target is 800 below, offset
						// in x by 800·sin(deg), which is about ±273.6.
						float deg3 = (w-1)*20;
						bit.transform.Rotate( new Vector3( 0, 0, deg3 ) );
						y = pos.y-800;
						float len = 800;
						float  xx = len * Mathf.Sin(deg3 * 3.1415927f/180f);
						x = pos.x + xx;
						break;
					case FALL_TYPE.TAG_LOCK:
						Vector3 tagPos = GameMainController.GetInstance().player.GetPosition();
						x = tagPos.x;
						y = tagPos.y;
						// Zeroing pos.z also puts the start point passed to SetMoveParam at z 0.
						tagPos.z = 0; pos.z = 0;
						Vector2 vec6 = new Vector2( 0, y - pos.y );
						Vector2 vec7 = new Vector2( x - pos.x, y - pos.y );
						float deg4 = Vector2.Angle( vec6, vec7 );
						if( vec7.x < 0 ) deg4 *= -1f;
						bit.transform.Rotate( new Vector3( 0, 0, deg4 ) );
						break;
					}
					
					bit.GetComponent<GameBossBit>().SetMoveParam( pos, 
					                                             new Vector3( x, y, transform.localPosition.z ) ,this.mBitOfsZ);
				}
			}
		}
		// Wraps after about ten calls, so the offset cycles through 0, -0.01 … -0.09.
		this.mBitOfsZ -= 0.01f;
		if( this.mBitOfsZ <= -0.1f ) this.mBitOfsZ = 0f;
	}

	
	public void ChangeFallType( FALL_TYPE typeNo )
	{
		this.mFallType = typeNo;
	}


	protected override void ObjDie()
	{
		this.mBitObj = null;
		base.ObjDie();
	}
	
	
	protected override void ObjDieEffect()
	{
		base.ObjDieEffect();
	}
}
