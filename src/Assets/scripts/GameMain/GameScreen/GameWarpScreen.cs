/*
 * Fades every serialized field line in when the warp effect turns on, and out when it turns off.
 */
using UnityEngine;

public class GameWarpScreen : MonoBehaviour {
	[SerializeField] private GameEffect_FieldLine[] fieldLine = null;
	
	/// <summary>
	/// ワープエフェクトのオンオフをセット
	/// </summary>
	public void SetWarpEffect(bool play)
	{
		foreach(GameEffect_FieldLine sprite in this.fieldLine)
		{
			if(play)
			{
				sprite.SetFadeIn();
			}
			else
			{
				sprite.SetFadeOut();
			}
		}
	}
}
