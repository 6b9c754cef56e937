/*
 * Part of an enemy built from child objects: the owning enemy's InitializeObj calls
 * Initialize_Option, which initializes the part hidden at its local x and y with z of -1.
 * Route-out movement, death and the die effect pass through Obj* virtuals that default to the base
 * behavior.
 */
using UnityEngine;

public class GameEnemyChildObjectBase : GameEnemyBase
{
	protected override void Initialize_Option(Transform field, Transform parent)
	{
		this.Initialize(field, base.transform.parent, new Vector3(0f, 0f, 0f));
		this.SetVisible(false);
		this.currentPos.x = base.transform.localPosition.x;
		this.currentPos.y = base.transform.localPosition.y;
		this.currentPos.z = -1f;
		this.ObjInit();
		base.Initialize_Option(field, parent);
	}

	protected virtual void ObjInit()
	{
		this.isOriginal = false;
		this.isPlayMove = true;
	}

	protected override void MoveObject_RouteOut()
	{
		this.ObjMovement();
	}

	protected virtual void ObjMovement()
	{
		base.MoveObject_RouteOut();
	}

	protected override void OnDie()
	{
		this.ObjDie();
	}

	protected virtual void ObjDie()
	{
		base.OnDie();
	}

	protected override void DieEffect()
	{
		this.ObjDieEffect();
	}

	protected virtual void ObjDieEffect()
	{
		base.DieEffect();
	}
}
