/*
 * Moves the sprite around an ellipse with half-width `width` and half-height `height`, advancing
 * the angle by `speed` degrees per second. While cos(t) is negative (lower half), it is drawn 10
 * depth levels in front at full width; otherwise it is behind at 80% width, so it appears to pass
 * in front of and behind its centre.
 */
using UnityEngine;
using System.Collections;

public class MenuMarshalingSatelliteObject : MonoBehaviour {

	[SerializeField]
	float width;
	[SerializeField]
	float height;
	[SerializeField]
	float speed;

	public IEnumerator Start() {
		float t = 0;
		UISprite sprite = this.GetComponent<UISprite>();
		int origin_width = sprite.width;
		int small_width = (int)(origin_width*0.8f);
		int depth_far   = sprite.depth;
		int depth_near  = depth_far+10;

		while(true) {
			t += Mathf.Deg2Rad * ( speed * Time.deltaTime % 360 );
			if( Mathf.Cos( t )<0 ) {
				sprite.depth = depth_near;
				sprite.width = origin_width;
			}
			else {
				sprite.depth = depth_far;
				sprite.width = small_width;
			}
			this.transform.localPosition = new Vector3(
					Mathf.Sin(t)*width,
					Mathf.Cos(t)*height,
					0 );
			yield return null;
		}
	}
}
