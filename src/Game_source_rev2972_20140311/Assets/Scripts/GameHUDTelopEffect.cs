/*
 * Pulses the object's X and Y scale up by at most 0.1 and back in a repeating one-second cycle,
 * relative to the scale captured in Start.
 */
using UnityEngine;

public class GameHUDTelopEffect : MonoBehaviour
{
	private const float EFFECT_END_TIME = 1f;
	private const float MOVEMENT = 0.1f;
	
	private float mEffectTime;
	
	private Vector3 baseScale;

	void Start()
	{
		baseScale = gameObject.transform.localScale;
	}

	void Update()
	{
		mEffectTime += Time.deltaTime;
		if (mEffectTime >= EFFECT_END_TIME)
		{
			mEffectTime = 0f;
		}
		
		// The angle runs from 0 to 180 over the first half second and is then held at 180. The
		// sine is then zero, so the object rests at its base scale for the second half of each
		// cycle.
		float now_angle = mEffectTime * 2f * 90f*2f;
		if (now_angle >= 180)
		{
			now_angle = 180;
		}
        
		float now_size_movement = Mathf.Sin(now_angle * Mathf.PI / 180f) * MOVEMENT;

		Vector3 textScale	= baseScale;
		textScale.x += now_size_movement;
		textScale.y += now_size_movement;
		gameObject.transform.localScale = textScale;
	}
}
