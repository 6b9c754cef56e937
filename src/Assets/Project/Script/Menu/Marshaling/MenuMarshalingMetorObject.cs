/*
 * Repeatedly sends the object from x 320, at a random height between -380 and 380, down and to the
 * left at 8 to 10 units per frame. Each pass ends once x reaches -400 or y reaches -800, and the
 * next starts after a random 5 to 20 second wait.
 */
using UnityEngine;
using System.Collections;

public class MenuMarshalingMetorObject : MonoBehaviour {
	[SerializeField]
	float speed;

	public IEnumerator Start () {
		while( true ) {
			this.transform.localPosition = new Vector3( 320, UnityEngine.Random.Range( 380f, -380f ), 0 );
			// After normalizing, (1, 0.5) is subtracted each frame, so the object moves left twice
			// as fast as it moves down.
			Vector3 move_to_pos = new Vector3( 1f, 0.5f, 0 );
			move_to_pos.Normalize();
			float pix_speed = UnityEngine.Random.Range( 8f, 10f );
    
			while( this.transform.localPosition.x > -400 && this.transform.localPosition.y > -800 ) {
				this.transform.localPosition -= move_to_pos*pix_speed;
				yield return null;
			}
			yield return new WaitForSeconds( UnityEngine.Random.Range( 5f, 20f ) );
		}
	}
}
