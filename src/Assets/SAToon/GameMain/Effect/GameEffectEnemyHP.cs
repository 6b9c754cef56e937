/*
 * Enemy HP number that follows the enemy set by SetParentEnemy and redraws its current hp every
 * update. When there is no enemy or its hp reaches 0, it sets a short lifetime so the base class
 * expires it.
 */
using UnityEngine;

public class GameEffectEnemyHP : GameEffectBase {
	public StringEffect.NumString_GetCoin numStr;
	protected GameEnemyBase ParentEnemy ;
	protected int hp = -1;

	protected override void OnInit()
	{
		base.OnInit();
		hp = -1 ;
		ParentEnemy = null ;
	}
	
	protected override void ReInit( Vector3 _startPos, float value )
	{
		base.ReInit( _startPos, value );
		Vector3 numOffset = new Vector3( 30.0f, -15.0f, -1.0f );
		numStr.OnCreate( (int)this.value, numOffset );

	}

	protected override void OnUpdate()
	{
		// The base update, with its lifetime and movement, runs before this frame's follow step.
		base.OnUpdate();
		
		//隠れたり死んだら消す
		if( ParentEnemy ) {
			if( ParentEnemy.hp <= 0 ) {
				// A positive lifeSecond turns on the timed expiry branch in
				// GameEffectBase.OnUpdate.
				lifeSecond = 0.2f;
			}else{
				Vector3 pos = ParentEnemy.transform.position;
				// Only x and y follow the enemy; the effect keeps its own depth.
				pos.z = this.transform.position.z;
				this.transform.position = pos;
				numStr.OnCreate( ParentEnemy.hp, Vector3.zero );
			}
		}else{
			lifeSecond = 0.2f;
		}
	}

	//親をセットしておくと、エフェクトはそのキャラのほらへ動く
	public void SetParentEnemy( GameEnemyBase parentEnemy ) {
		ParentEnemy = parentEnemy ;
	}
}
