/*
 * Runs a boss shield as a child enemy that must be broken several times before it is gone. Each
 * death call plays a sound and advances mNowShieldNo. It hides that layer's sprite, refills hp to
 * the value captured at init and spawns an explosion, and after the last layer it switches the
 * colliders off. RepairShield rewinds to the first layer and turns sprites and colliders back on,
 * while LockNoDamageMode and UnlockNoDamageMode toggle invulnerability together with the enemy
 * type. CheckShieldDestory lets the owner ask whether all mShiledNum layers are broken.
 */
using UnityEngine;

/*-----------------------------------------------*/
/**
 *	@ BOSS シールド部分
 */
/*-----------------------------------------------*/

public class GameBossShield : GameEnemyChildObjectBase
{
	[SerializeField]
	private GameEnemyBase bossScr;						//!< 親スクリプト [SET IN PREFAB]
	public byte mShiledNum = 1;							//!< シールドの数
	public byte mNowShieldNo;							//!< 今のシールド番号
	[SerializeField]
	private GameObject[] tagShieldSpres;				//!< シールドスプライト [SET IN PREFAB]
	[SerializeField]
	private tk2dSprite[] effShieldSpres;				//!< シールドの色エフェクトスプライト [SET IN PREFAB]
	[SerializeField]
	private tk2dClippedSprite[] effClipdShieldSpres;	//!< シールドの色エフェクトクリップスプライト [SET IN PREFAB]

	private int maxHp;						//!< 最大HP
	private Color shildCol;					//!< シールド色

	/*-----------------------------------------------*/
	//!<共通処理:初期化
	protected override void	ObjInit()
	{
		base.ObjInit();
		this.isBossFlag	= true;
		this.isVisible	= true;
		this.isNoDamage = true;
		// Captured after base.ObjInit, so whatever hp the base sets up becomes the refill value
		// used on every shield break and on repair.
		this.maxHp = this.hp;
		this.mEnemyType = EnemyType.FRAME;

		this.mNowShieldNo = 0;
		this.shildCol = Color.white;
	}

	/*-----------------------------------------------*/
	//!<共通処理：挙動
	protected override void ObjMovement()
	{
		base.ObjMovement();
	}

	/*-----------------------------------------------*/
	//!< 共通処理 ：死亡
	protected override void ObjDie()
	{
		GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.BOSS_DESTORY );
		this.ShieldBreakToNextShiled();
	}

	//! シールドを破壊してすすめる
	private void ShieldBreakToNextShiled()
	{
		// Once every layer is broken, further death calls do nothing, which keeps mNowShieldNo
		// from going past mShiledNum.
		if(this.mNowShieldNo >= this.mShiledNum)
		{
			return;
		}

		// お古のシールドは消す
		if(this.tagShieldSpres.Length > 0)
		{
			// Hides the sprite of the layer just broken; the index is the layer number before the
			// increment, so the first break hides element 0.
			this.tagShieldSpres[this.mNowShieldNo].renderer.enabled = false;
		}
		++this.mNowShieldNo;
		// Refills hp so the next layer takes the full amount of damage again.
		this.hp = this.maxHp;

		// 破壊エフェクト生成
		var exploadPos = this.transform.position;
		this.CreateExploadEffect(exploadPos, 1);

		// 最後のシールドなら当たり判定消して終了
		if(this.mNowShieldNo >= this.mShiledNum)
		{
			if(this.GetComponent<BoxCollider>() != null)
			{
				this.GetComponent<BoxCollider>().enabled = false;
			}
			if(this.GetComponent<SphereCollider>() != null)
			{
				this.GetComponent<SphereCollider>().enabled = false;
			}
			return;
		}
	}

	//! シールドを全回復
	public void RepairShield()
	{
		this.mNowShieldNo = 0;
		this.hp = this.maxHp;
		// Type is set to CORE here, the same type UnlockNoDamageMode uses; isNoDamage itself is
		// left as it was.
		this.mEnemyType = EnemyType.CORE;

		foreach(var shield in this.tagShieldSpres)
		{
			shield.renderer.enabled = true;
		}

		if(this.GetComponent<BoxCollider>() != null)
		{
			this.GetComponent<BoxCollider>().enabled = true;
		}
		if(this.GetComponent<SphereCollider>() != null)
		{
			this.GetComponent<SphereCollider>().enabled = true;
		}
	}

	/*-----------------------------------------------*/
	//!<共通処理:死亡
	protected override void	ObjDieEffect()
	{
		base.ObjDieEffect();
	}

	//! 無敵解除
	public void UnlockNoDamageMode()
	{
		isNoDamage = false;
		this.mEnemyType = EnemyType.CORE;
	}

	//! 無敵設定
	public void LockNoDamageMode()
	{
		isNoDamage = true;
		this.mEnemyType = EnemyType.FRAME;
	}

	//! ダメージエフェクト再生
	protected override void PlayDamageEffect()
	{
		if(!this.isDamageEffect)
		{
			return;
		}

		var Col = this.shildCol;
		// Two-step flash: while isDamageColorEffect is set, the shield color loses green and blue
		// (white becomes pure red) and that flag is cleared; the next call restores the plain
		// shield color and clears isDamageEffect, ending the flash.
		if(this.isDamageColorEffect)
		{
			Col = this.shildCol;
			Col.g = 0.0f;
			Col.b = 0.0f;
			this.isDamageColorEffect = false;
		}
		else
		{
			Col = this.shildCol;
			this.isDamageEffect = false;
		}

		foreach(var spr in this.effShieldSpres)
		{
			spr.color = Col;
		}

		foreach(var clip in this.effClipdShieldSpres)
		{
			clip.color = Col;
		}
	}

	//! シールドが壊れたかどうか
	public bool CheckShieldDestory()
	{
		if(this.mNowShieldNo >= this.mShiledNum)
		{
			return true;
		}

		return false;
	}

	//! シールドガードの表示非表示
	public void SetShieldVisible(bool flag)
	{
		foreach(var shield in this.tagShieldSpres)
		{
			shield.renderer.enabled = flag;
		}
	}
}
