/*
 * Creates named empty group objects at the origin under this transform and clears all of them
 * together.
 */
using UnityEngine;

public class GameEnemyField : MonoBehaviour
{
	public Transform MakeGroupObj(string objname)
	{
		return new GameObject(objname)
		{
			transform = 
			{
				parent = base.transform,
				localPosition = Vector3.zero
			}
		}.transform;
	}

	public void DeleteGroupObj()
	{
		base.transform.DestroyAllChildren();
	}
}
