/*
 * Shot that grows from a tiny size to its prefab scale over 0.15 seconds at the start of each use,
 * after the normal base update each frame.
 */
using UnityEngine;

public class GameShotHadouhou : GameShotBase
{
	protected const float SCALEUP_TIME = 0.15f;

	protected float scaleCounter;
	protected Vector3 scale;
	protected Vector3 startScale;

	override protected void OnInit()
	{
		base.OnInit();

		// Captures the scale Use has just restored to the prefab value, as the full size to grow
		// toward.
		startScale = new Vector3(
			this.transform.localScale.x,
			this.transform.localScale.y,
			this.transform.localScale.z
		);

		scale = new Vector3(
			0,
			0,
			startScale.z
		);
		scaleCounter = SCALEUP_TIME;

		scale.x = 0.1f;
		scale.y = 0.1f;

		this.transform.localScale = scale;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		GameFieldObjBase.TimeCounterDec(ref scaleCounter);

		// scaleCounter counts down from SCALEUP_TIME, so rate rises from 0 toward 1; with 0.075
		// left, rate is 0.5 and the shot is at half its full x and y size.
		float rate = 1f-(1f*scaleCounter/SCALEUP_TIME);

		scale.x = startScale.x * rate;
		scale.y = startScale.y * rate;
		
		transform.localScale = scale;
	}
}
