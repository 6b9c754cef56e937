/*
 * Moves the shot a random 48 to 128 along its facing when random, then fades its sprite in, holds
 * it opaque, fades it out over the last 0.3 of lifeTime and releases it.
 */
using UnityEngine;
using System;

public class GameShotBang : GameShotBase
{
	protected Color color;

	override protected void OnInit()
	{
		base.OnInit();

		this.lifeCounter = 0.0f;
	
		if (isRandom)
		{
			Vector3 dir = this.transform.up;
			// Each axis draws its own random distance, so the offset can stray from the facing
			// direction.
			this.currentPos.x += dir.x * UnityEngine.Random.Range(48f, 128f);
			this.currentPos.y += dir.y * UnityEngine.Random.Range(48f, 128f);
		}

		this.color = GetComponent<tk2dSprite>().color;
	}

	override protected void OnMove()
	{
		if (lifeCounter >= lifeTime) { Unuse(); return; }

		if (lifeCounter <= 0.1f) {
			// Fade-in is linear: lifeCounter 0.05 gives alpha 0.5.
			color.a = 1f * lifeCounter / 0.1f;
		} else if (lifeCounter >= (lifeTime - 0.3f)) {
			float temp = lifeCounter - (lifeTime - 0.3f);
			color.a = 1f - 1f * temp / 0.3f;
		} else {
			color.a = 1f;
		}
		GetComponent<tk2dSprite>().color = color;
	}
}
