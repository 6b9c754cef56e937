/*
 * Inspector data for random background objects. Each getter draws a fresh value from its
 * configured range, and GameBackgroundRandomObject calls them when it spawns or respawns an
 * object.
 */
using UnityEngine;
using System;


[System.Serializable]
public class GameBackgroundRandomObjectSetting
{
	public Vector3 Direction;
	public Vector3 DirectionFluctuationRange;
	public string[] SpriteNames;
	public float InitializeRotation;
	public Vector2 InitializeSpawnRangeMin;
	public Vector2 InitializeSpawnRangeMax;
	public Vector2 RespawnRangeMin;
	public Vector2 RespawnRangeMax;
	public float RespawnLine;
	public float ScaleRangeMin;
	public float ScaleRangeMax;
	public bool IscontinuousRotation;
	public float RotationSpeed;
	
	public string GetSpriteName() {
		// An empty list gives an empty name instead of an index error. The int Random.Range
		// excludes its upper bound, so any index 0..Length-1 can be chosen.
		if (SpriteNames.Length == 0) {
			return string.Empty;
		}

		return SpriteNames[UnityEngine.Random.Range(0,SpriteNames.Length)];
	}

	public Quaternion GetInitializeRotation() {
		// Rotates about z only, by 0 up to InitializeRotation degrees.
		return Quaternion.Euler(new Vector3(0f, 0f,
		                                    UnityEngine.Random.Range(0f, InitializeRotation)));
	}

	/// <summary>
	/// The returned Vector2 becomes a Vector3 position when assigned, so z ends up 0.
	/// </summary>
	public Vector2 GetInitializeSpawnPosition() {
		return new Vector2(UnityEngine.Random.Range(InitializeSpawnRangeMin.x, InitializeSpawnRangeMax.x),
                           UnityEngine.Random.Range(InitializeSpawnRangeMin.y, InitializeSpawnRangeMax.y));
	}
	public Vector2 GetRespawnPosition() {
		return new Vector2(UnityEngine.Random.Range(RespawnRangeMin.x, RespawnRangeMax.x),
		                   UnityEngine.Random.Range(RespawnRangeMin.y, RespawnRangeMax.y));
	}
	
	public float GetScale() {
		return UnityEngine.Random.Range(ScaleRangeMin, ScaleRangeMax);
	}
	
	public Vector3 GetSpeed(){ 
		// Worked example: Direction (0,-100,0) with fluctuation (20,10,0) gives x in -20..20, y in
		// -110..-90 and z exactly 0.
		return new Vector3(
			Direction.x + UnityEngine.Random.Range(-DirectionFluctuationRange.x, DirectionFluctuationRange.x),
			Direction.y + UnityEngine.Random.Range(-DirectionFluctuationRange.y, DirectionFluctuationRange.y),
			Direction.z + UnityEngine.Random.Range(-DirectionFluctuationRange.z, DirectionFluctuationRange.z)
		);
	}

	public float GetRotationSpeed(){ 
		return UnityEngine.Random.Range(0.0f,RotationSpeed);
	}
}
