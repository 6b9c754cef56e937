/*
 * Boss core that takes no damage until its shield is broken. ShieldAllBreak makes it a damageable
 * CORE with its colliders on, and ShieldRepair reverses that; both do nothing after death. Damage
 * flashes tint every child sprite and are also passed on to bossScr.
 */
using UnityEngine;

public class GameBossCore : GameEnemyChildObjectBase
{
	[SerializeField]
	private GameEnemyBase bossScr;

	private tk2dSprite[] objSpres;

	protected override void ObjInit()
	{
		base.ObjInit();
		mEnemyType = EnemyType.FRAME;
		this.isVisible = true;
		this.isBossFlag = true;
		currentPos.z = this.transform.localPosition.z;
		isNoDamage = true;
		// true includes inactive child sprites in the flash.
		objSpres = GetComponentsInChildren<tk2dSprite>(true);
		baseColor = Color.white;
	}

	protected override void PlayDamageEffect()
	{
		if( !this.isDamageEffect ) return;
		
		if( this.isDamageColorEffect )
		{
			// Zeroing green and blue of the white base gives pure red.
			Color srcCol = this.baseColor;
			srcCol.g = 0;
			srcCol.b = 0;
			foreach( tk2dSprite spr in this.objSpres )
			{
				spr.color = srcCol;
			}
			if( bossScr != null )
			{
				bossScr.SetDamageEffect();
			}
		}
		else
		{
			foreach( tk2dSprite spr in this.objSpres )
			{
				spr.color = this.baseColor;
			}
		}
		
		base.PlayDamageEffect();
	}

	protected override void ObjMovement()
	{
		base.ObjMovement();
	}

	protected override void ObjDie()
	{
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.BOSS_DESTORY );
		// Find returns null when no child has this name, so the BossDestoryMessage child must
		// exist.
		transform.Find( "BossDestoryMessage" ).gameObject.SetActive( true );
		base.ObjDie();
	}


	protected override void ObjDieEffect()
	{
		base.ObjDieEffect();
	}


	public void ShieldAllBreak()
	{
		if( this.isDieFlag ) return;
		this.mEnemyType = EnemyType.CORE;
		this.isNoDamage = false;
		if( gameObject.GetComponent<SphereCollider>() != null )
		{
			gameObject.GetComponent<SphereCollider>().enabled = true;
		}
		if( gameObject.GetComponent<BoxCollider>() != null )
		{
			gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}

	public void ShieldRepair()
	{
		if( this.isDieFlag ) return;
		this.mEnemyType = EnemyType.FRAME;
		this.isNoDamage = true;
		if( gameObject.GetComponent<SphereCollider>() != null )
		{
			gameObject.GetComponent<SphereCollider>().enabled = false;
		}
		if( gameObject.GetComponent<BoxCollider>() != null )
		{
			gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}

}
