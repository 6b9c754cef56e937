/*
 * Builds the spline route object that an enemy group follows and hands it to the group's first
 * child enemy. An Init_ method turns mMoveRoute into a resource path. CreateRoute then reuses a
 * route with the same name under the field's EnemyMoveRoute container, or instantiates one from
 * Resources and parents it there. Because routes in that container are shared by name,
 * ObjectRelease empties the container through DestroyAllChildren.
 */
using System;
using UnityEngine;

public class GameEnemyGroupBase : MonoBehaviour
{
	/// <summary>
	/// Route numbers map to resource suffixes by their integer value: ROUTE_01 to ROUTE_25 are 1 to
	/// 25, and ROUTE_BOSS_01 is 26, which is the threshold the boss-route code subtracts.
	/// </summary>
	public enum MoveRoute : int
	{
		NULL,
		ROUTE_01,
		ROUTE_02,
		ROUTE_03,
		ROUTE_04,
		ROUTE_05,
		ROUTE_06,
		ROUTE_07,
		ROUTE_08,
		ROUTE_09,
		ROUTE_10,
		ROUTE_11,
		ROUTE_12,
		ROUTE_13,
		ROUTE_14,
		ROUTE_15,
		ROUTE_16,
		ROUTE_17,
		ROUTE_18,
		ROUTE_19,
		ROUTE_20,
		ROUTE_21,
		ROUTE_22,
		ROUTE_23,
		ROUTE_24,
		ROUTE_25,
		ROUTE_BOSS_01,
		ROUTE_BOSS_02,
		ROUTE_BOSS_03,
		KIND
	}

	public enum MoveRoute_LineNum : int
	{
		NONE,
		ROUTE_NUM_1,
		ROUTE_NUM_2,
		ROUTE_NUM_3,
		ROUTE_NUM_4
	}

	protected Transform mEnemyMoveRoot;
	[SerializeField]
	protected GameEnemyGroupBase.MoveRoute mMoveRoute;
	[SerializeField]
	protected int mEntryNum = 1;
	[SerializeField]
	protected int mEntryPhaseNo = 1;
	[SerializeField]
	protected bool mBossFlag;
	private int moveRouteNo;
	private string mRouteName;
	private GameObject[] mRouteObject;
	[SerializeField]
	public int AppearNo;
	private string mRouteObjectName;
	/// <summary>
	/// Zako and UFO routes load from the second folder and boss routes from the first.
	/// </summary>
	protected string BASE_ROUTE_ROOT = "Object/RouteEnemy";
	protected string BASE_ROUTE_ROOT_2 = "Object/RouteEnemy2";
	protected string BASE_OBJECT_NAME = "EnemyMoveRoute";
	protected string BASE_UFO_OBJECT_NAME = "UFOMoveRoute";
	protected string BASE_BOSS_OBJECT_NAME = "EnemyBossMoveRoute";

	public int EntryNum
	{
		get
		{
			return this.mEntryNum;
		}
		set
		{
			this.mEntryNum = value;
		}
	}

	public int EntryPhaseNo
	{
		get
		{
			return this.mEntryPhaseNo;
		}
		set
		{
			this.mEntryPhaseNo = value;
		}
	}

	public GameEnemyGroupBase.MoveRoute Route
	{
		get
		{
			return this.mMoveRoute;
		}
		set
		{
			this.mMoveRoute = value;
		}
	}

	public bool BossFlag
	{
		get
		{
			return this.mBossFlag;
		}
		set
		{
			this.mBossFlag = value;
		}
	}

	/// <summary>
	/// Zako route: ROUTE_07 (7) gives the resource path Object/RouteEnemy2/EnemyMoveRoute_007, with
	/// a three-digit suffix. CreateRoute_Zako needs at least one child enemy, since it reads
	/// GetChild(0) without checking.
	/// </summary>
	public void Init_ZakoRoute()
	{
		this.mEnemyMoveRoot = GameMainController.GetInstance().GetFieldTransform().Find(this.BASE_OBJECT_NAME);
		this.moveRouteNo = (int)this.mMoveRoute;
		this.mRouteObjectName = this.BASE_ROUTE_ROOT_2 + "/" + this.BASE_OBJECT_NAME + "_" + this.moveRouteNo.ToString("000");
		this.CreateRoute_Zako();
	}

	public void Init_FreeRoute()
	{
		this.mEnemyMoveRoot = GameMainController.GetInstance().GetFieldTransform().Find(this.BASE_OBJECT_NAME);
		this.moveRouteNo = (int)this.mMoveRoute;
		// Rebases boss routes so that ROUTE_BOSS_01 (26) becomes 1; ROUTE_BOSS_02 gives
		// Object/RouteEnemy/EnemyBossMoveRoute_02.
		int num = this.moveRouteNo - 26 + 1;
		this.mRouteObjectName = string.Concat(new string[]
		{
			this.BASE_ROUTE_ROOT,
			"/",
			this.BASE_BOSS_OBJECT_NAME,
			"_",
			num.ToString("00")
		});
		this.CreateRoute_1Route();
	}

	public virtual void Init_UfoFreeRoute()
	{
		this.mEnemyMoveRoot = GameMainController.GetInstance().GetFieldTransform().Find(this.BASE_OBJECT_NAME);
		this.moveRouteNo = (int)this.mMoveRoute;
		// Subtracting and adding 1 leaves the route number unchanged, so ROUTE_03 gives
		// Object/RouteEnemy2/UFOMoveRoute_03.
		int num = this.moveRouteNo - 1 + 1;
		this.mRouteObjectName = string.Concat(new string[]
		{
			this.BASE_ROUTE_ROOT_2,
			"/",
			this.BASE_UFO_OBJECT_NAME,
			"_",
			num.ToString("00")
		});
		this.CreateRoute_1Route();
	}

	public void ObjectRelease()
	{
		// Does nothing before an Init_ method has looked up the container.
		if (this.mEnemyMoveRoot == null)
		{
			return;
		}
		this.mEnemyMoveRoot.DestroyAllChildren();
	}

	private void CreateRoute_Zako()
	{
		this.mRouteObject = new GameObject[1];
		string nameObjString = this.mRouteObjectName;
		// Given the order of the arguments passed below, CreateRoute searches the container for
		// this short name and loads from the full path in mRouteObjectName.
		string loadFileString = this.BASE_OBJECT_NAME + "_" + this.moveRouteNo.ToString("000");
		this.mRouteObject[0] = this.CreateRoute(loadFileString, nameObjString);
		base.transform.GetChild(0).GetComponent<GameEnemyBase>().SetMoveRoute(ref this.mRouteObject[0], 0);
	}

	private void CreateRoute_1Route()
	{
		// With no child enemy there is nothing to receive a route, so nothing is loaded.
		if (base.transform.childCount <= 0)
		{
			return;
		}
		this.mRouteObject = new GameObject[1];
		string text;
		// Route numbers of 26 and above use the rebased boss name; lower numbers use the UFO name
		// with a two-digit suffix.
		if (this.moveRouteNo >= 26)
		{
			int num = this.moveRouteNo - 26 + 1;
			text = this.BASE_BOSS_OBJECT_NAME + "_" + num.ToString("00");
		}
		else
		{
			text = this.BASE_UFO_OBJECT_NAME + "_" + this.moveRouteNo.ToString("00");
		}
		this.mRouteObject[0] = this.CreateRoute(text, this.mRouteObjectName);
		base.transform.GetChild(0).GetComponent<GameEnemyBase>().SetMoveRoute(ref this.mRouteObject[0], 0);
	}

	/// <summary>
	/// Returns the container child named by the first argument if one exists. Otherwise it loads
	/// the prefab at the second argument, instantiates it, parents it under the container and
	/// renames it to the first argument, so the next call finds it.
	/// </summary>
	private GameObject CreateRoute(string nameObjString, string loadFileString)
	{
		GameObject gameObject = null;
		Transform x = this.mEnemyMoveRoot.Find(nameObjString);
		if (x != null)
		{
			gameObject = x.gameObject;
		}
		if (gameObject == null)
		{
			GameObject original = Resources.Load(loadFileString) as GameObject;
			gameObject = (UnityEngine.Object.Instantiate(original) as GameObject);
			gameObject.transform.parent = this.mEnemyMoveRoot;
			gameObject.transform.name = nameObjString;
		}
		return gameObject;
	}
}
