/*
 * Damage number effect: on each reuse, it shows the given value, cut to an int, as a number string
 * offset from the effect.
 */
using UnityEngine;

//ダメージエフェクト
public class GameEffectDamage : GameEffectBase {
	public StringEffect.NumString_GetCoin numStr;

	protected override void OnInit()
	{
		base.OnInit();
	}
	
	protected override void ReInit( Vector3 _startPos, float value )
	{
		base.ReInit( _startPos, value );
		Vector3 numOffset = new Vector3( 30.0f, -15.0f, -1.0f );
		// The value is truncated, not rounded: 12.7 shows as 12.
		numStr.OnCreate( (int)this.value, numOffset );
	}

	protected override void OnMove(){
		base.OnMove();
	}
}
