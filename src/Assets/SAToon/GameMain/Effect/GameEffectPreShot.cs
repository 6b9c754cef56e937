/*
 * Charge indicator for a shot: it shrinks in x and y as the shot counter grows and is hidden when
 * no shot is pending.
 */
using UnityEngine;

public class GameEffectPreShot : GameEffectBase {
	
	protected Vector3 scale;
	protected Vector3 scaleStart;

	// 大きさ変更
	protected override void OnInit()
	{
		base.OnInit();
		scale = scaleStart = this.transform.localScale;
	}
	
	public void UpdateShotCounter( bool isShot, float updateShotCounter, float shotInterval ){
		if( isShot )
		{
			// The rate is 1.3 at counter 0 and 0.3 at counter equal to the interval; with interval
			// 2 and counter 1, it is 0.8.
			float rate = 0.3f + ( 1.0f - 1.0f * updateShotCounter / shotInterval );
			
			scale.x = scaleStart.x * rate;
			scale.y = scaleStart.y * rate;
			this.transform.localScale = scale;
			renderer.enabled = true;
		}
		else
		{
			renderer.enabled = false;
		}
	}
}
