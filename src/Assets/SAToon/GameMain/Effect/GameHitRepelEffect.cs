using UnityEngine;

/// <summary>
/// Plain effect that keeps the base lifetime and downward scroll unchanged.
/// </summary>
public class GameHitRepelEffect : GameEffectBase
{
	
	protected override void OnMove()
	{
		base.OnMove();
	}
}
