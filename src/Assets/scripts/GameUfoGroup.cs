/*
 * Lets a UFO group register several move routes. Init_UfoFreeRoute calls the base initialiser once
 * per groupMoveRoute entry, setting Route before each call, so Route ends on the last entry. The
 * lookup methods find the child of mEnemyMoveRoot named after BASE_UFO_OBJECT_NAME and the route's
 * two-digit number.
 */
using System;
using UnityEngine;

public class GameUfoGroup : GameEnemyGroupBase
{
	[SerializeField]
	public GameEnemyGroupBase.MoveRoute[] groupMoveRoute;

	public override void Init_UfoFreeRoute()
	{
		if (this.groupMoveRoute.Length == 0)
		{
			base.Init_UfoFreeRoute();
		}
		else
		{
			for (int i = 0; i < this.groupMoveRoute.Length; i++)
			{
				this.Route = this.groupMoveRoute[i];
				base.Init_UfoFreeRoute();
			}
		}
	}

	public GameObject GetRouteObject_Random()
	{
		// groupMoveRoute must not be empty here.
		int aryno = UnityEngine.Random.Range(0, this.groupMoveRoute.Length);
		return this.GetRouteObject(aryno);
	}

	public GameObject GetRouteObject(int aryno)
	{
		int num = (int)this.groupMoveRoute[aryno];
		string name = this.BASE_UFO_OBJECT_NAME + "_" + num.ToString("00");
		Transform transform = this.mEnemyMoveRoot.Find(name);
		if (transform == null)
		{
			return null;
		}
		return transform.gameObject;
	}
}
