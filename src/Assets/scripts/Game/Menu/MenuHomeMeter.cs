/*
 * Makes a meter needle wander. Enabling the object starts a coroutine that keeps picking a random
 * angle between -75 and 75 degrees and turns the needle's Z rotation toward it over about one
 * second of frame time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// メーターのブレを表現するコンポーネント
/// </summary>
public class MenuHomeMeter : MonoBehaviour
{
	/// <summary>
	/// メーターの針
	/// </summary>
	public GameObject Needle;

	void OnEnable()
	{
		StartCoroutine( "MeterAction" );

	}

	/// <summary>
	/// メーターのブレを制御する関数
	/// </summary>
	/// <returns>The action.</returns>
	IEnumerator MeterAction()
	{
		float	progress_time	= 0.0f;
		float	start_angle		= 0.0f;
		float	target_angle	= 0.0f;

		while( true )
		{
			progress_time = 0.0f;

			target_angle = UnityEngine.Random.Range( -75.0f, 75.0f );

			while( progress_time < 1.0f )
			{
				var newAngle = Vector3.Slerp( new Vector3( 0, 0, start_angle ), new Vector3( 0, 0, target_angle ), progress_time );

				// X and Y of the interpolated vector are forced to zero so only the Z angle
				// reaches the rotation.
				newAngle.x = 0.0f;
				newAngle.y = 0.0f;
				
				this.Needle.transform.localRotation = Quaternion.Euler( newAngle );

				progress_time += Time.deltaTime;

				yield return null;
			}

			progress_time = 0.0f;

			// The next swing starts from this target, so successive moves chain without jumps.
			start_angle = target_angle;

			yield return null;
		}
	}



}
