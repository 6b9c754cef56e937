/*
 * Builds a stage's enemies from master data and puts them under this transform. Enemy stats are
 * scaled by the current stage level, prefabs are loaded from Resources, and the enemy objects
 * start inactive with their renderers hidden. CreateEntryObject creates the stage's zako groups, a
 * middle boss group, a final boss group, one UFO group and five meteorites. ReleaseEntry destroys
 * those children and the children of the sibling EnemyMoveRoute object, and ReSetting runs release
 * and then creation. Every group passes through EntryEnemyGroup, which configures the group
 * prefab, clones it, fills one enemy clone with stats and then runs the group's route initialiser.
 */
using System;
using UnityEngine;

public class GameEntryEnemyMake : MonoBehaviour
{
	private const string GROUOBJ_FILE_PATH_ENEMY = "GameMain/EnemyGroup/EnemyGroup00";

	private const string GROUOBJ_FILE_PATH_UFO = "GameMain/EnemyGroup/UFOGroup00";

	private const string METEO_FILE_PATH = "GameMain/Enemy/Meteorite_Size";

	/// <summary>
	/// Builds data for a regular enemy from the enemy master table, with HP and speed scaled by
	/// stage level and all boss-only fields set to zero. If the id is unknown, it returns a
	/// default-constructed object whose numbers are zero and whose GType is ZAKO, the first enum
	/// member.
	/// </summary>
	private GameEntryEnemyMake.GameEnemyData CreateEnemyData_Zako(int enemyNo, bool bossflag = false)
	{
		MasterData instance = SingletonMonoBehaviour<MasterData>.Instance;
		GameEntryEnemyMake.GameEnemyData gameEnemyData = new GameEntryEnemyMake.GameEnemyData();
		MasterEnemy.Detail detail = instance.Enemys.FindID(enemyNo);
		if (detail == null)
		{
			return gameEnemyData;
		}
		if (!bossflag)
		{
			gameEnemyData.GType = GameEntryEnemyMake.GameEnemyData.GroupType.ZAKO;
		}
		gameEnemyData.HP = this.GetMstDataConvertFormNowStageLv_UpRate(detail.Hp, detail.HpUpNum, detail.HpMax);
		gameEnemyData.Speed = this.GetMstDataConvertFormNowStageLv_UpRate((float)detail.Speed, (float)detail.SpeedUpNum, detail.SpeedMax);
		gameEnemyData.Point = detail.ScorePoint;
		gameEnemyData.Type = (byte)detail.TypeNo;
		gameEnemyData.MoveType = (byte)detail.MoveType;
		gameEnemyData.GraphicNo = detail.GraphicId;
		gameEnemyData.CoreId = 0;
		gameEnemyData.ShieldId = 0;
		gameEnemyData.CallZako1Id = 0;
		gameEnemyData.CallZako2Id = 0;
		gameEnemyData.CoreMutekiCoolTime = 0f;
		gameEnemyData.CoreMutekiTime = 0f;
		gameEnemyData.ActionTime = 0f;
		gameEnemyData.ThrowZakoCoolTime = 0f;
		gameEnemyData.ThrowZakoNum = 0;
		gameEnemyData.StealthCoolTime = (float)detail.StealthCoolTime;
		gameEnemyData.StealthTime = (float)detail.StealthTime;
		gameEnemyData.LifeTime = 0f;
		gameEnemyData.RePopTime = 0f;
		gameEnemyData.isBigZako = false;
		gameEnemyData.ActionType = detail.AttackType;
		// Enemy ids 113 to 116 inclusive are flagged as big zako. CreateEntryEnemyData copies this
		// flag onto GameEnemyBase.isBigZako.
		if (detail.Id >= 113 && detail.Id <= 116)
		{
			gameEnemyData.isBigZako = true;
		}
		return gameEnemyData;
	}

	/// <summary>
	/// UFO stats are stored at enemy id 200 + ufoNo, so the values 1 to 4 picked by CreateUfoGroup
	/// read ids 201 to 204. ActionType and isBigZako keep their defaults.
	/// </summary>
	private GameEntryEnemyMake.GameEnemyData CreateEnemyData_UFO(int ufoNo)
	{
		MasterData instance = SingletonMonoBehaviour<MasterData>.Instance;
		GameEntryEnemyMake.GameEnemyData gameEnemyData = new GameEntryEnemyMake.GameEnemyData();
		MasterEnemy.Detail detail = instance.Enemys.FindID(200 + ufoNo);
		gameEnemyData.GType = GameEntryEnemyMake.GameEnemyData.GroupType.UFO;
		gameEnemyData.HP = this.GetMstDataConvertFormNowStageLv_UpRate(detail.Hp, detail.HpUpNum, detail.HpMax);
		gameEnemyData.Speed = this.GetMstDataConvertFormNowStageLv_UpRate((float)detail.Speed, (float)detail.SpeedUpNum, detail.SpeedMax);
		gameEnemyData.Point = detail.ScorePoint;
		gameEnemyData.Type = (byte)detail.TypeNo;
		gameEnemyData.MoveType = (byte)detail.MoveType;
		gameEnemyData.GraphicNo = detail.GraphicId;
		gameEnemyData.CoreId = 0;
		gameEnemyData.ShieldId = 0;
		gameEnemyData.CallZako1Id = 0;
		gameEnemyData.CallZako2Id = 0;
		gameEnemyData.CoreMutekiCoolTime = 0f;
		gameEnemyData.CoreMutekiTime = 0f;
		gameEnemyData.ActionTime = 0f;
		gameEnemyData.ThrowZakoCoolTime = 0f;
		gameEnemyData.ThrowZakoNum = 0;
		gameEnemyData.StealthCoolTime = (float)detail.StealthCoolTime;
		gameEnemyData.StealthTime = (float)detail.StealthTime;
		gameEnemyData.LifeTime = 0f;
		gameEnemyData.RePopTime = 0f;
		return gameEnemyData;
	}

	/// <summary>
	/// Builds boss data from the boss master table. Every timer and count is scaled by stage level:
	/// cool times and re-pop times shrink with a floor of 0.1, and durations and counts grow with a
	/// cap of 99.9. Type is fixed at 3, and GraphicNo is the boss id itself, which selects the
	/// BossEnemyNN prefab in EntryEnemyGroup.
	/// </summary>
	private GameEntryEnemyMake.GameEnemyData CreateEnemyData_Boss(int enemyNo, ref GameEnemyGroupBase.MoveRoute route)
	{
		MasterData instance = SingletonMonoBehaviour<MasterData>.Instance;
		GameEntryEnemyMake.GameEnemyData gameEnemyData = new GameEntryEnemyMake.GameEnemyData();
		MasterBoss.Detail detail = instance.Bosses.FindID(enemyNo);
		if (detail.MoveRouteNo > 0)
		{
			// A positive master route number n becomes MoveRoute value 25 + n, so 1 maps to 26. A
			// value of zero or less leaves the caller's route as it was.
			route = (GameEnemyGroupBase.MoveRoute)(26 + detail.MoveRouteNo - 1);
		}
		gameEnemyData.MoveType = detail.MoveTypeNo;
		gameEnemyData.GType = GameEntryEnemyMake.GameEnemyData.GroupType.BOSS;
		gameEnemyData.HP = this.GetMstDataConvertFormNowStageLv_UpRate(detail.Hp, detail.HpUpNum, detail.HpMax);
		gameEnemyData.Speed = this.GetMstDataConvertFormNowStageLv_UpRate((float)detail.Speed, (float)detail.SpeedUpNum, detail.SpeedMax);
		gameEnemyData.BarrierHP = detail.CoreBarrieaHp;
		gameEnemyData.Point = detail.Point;
		gameEnemyData.Type = 3;
		gameEnemyData.GraphicNo = enemyNo;
		gameEnemyData.CoreId = detail.CoreId;
		gameEnemyData.ShieldId = detail.ShieldId;
		gameEnemyData.CallZako1Id = detail.CallZako1Id;
		gameEnemyData.CallZako2Id = detail.CallZako2Id;
		gameEnemyData.CoreMutekiCoolTime = this.GetMstDataConvertFormNowStageLv_DownRate(detail.CoreMutekiCoolTime, detail.CoreMutekiCoolTimeDownNum, 0.1f);
		gameEnemyData.CoreMutekiTime = this.GetMstDataConvertFormNowStageLv_UpRate(detail.CoreMutekiTime, detail.CoreMutekiTimeUpNum, 99.9f);
		gameEnemyData.ActionTime = this.GetMstDataConvertFormNowStageLv_DownRate((float)detail.ActionTime, (float)detail.ActionTimeDownNum, 0.1f);
		gameEnemyData.ThrowZakoCoolTime = this.GetMstDataConvertFormNowStageLv_DownRate(detail.ThrowZakoCoolTime, detail.ThrowZakoCoolTimeDownNum, 0.1f);
		// This uses the float overload and then truncates the result with the int cast. For
		// example, base 2 with a step of 0.5 at stage level 4 gives 3.5, which becomes 3.
		gameEnemyData.ThrowZakoNum = (int)this.GetMstDataConvertFormNowStageLv_UpRate((float)detail.ThrowZakoNum, (float)detail.ThrowZakoNumUpNum, 99.9f);
		gameEnemyData.StealthCoolTime = this.GetMstDataConvertFormNowStageLv_DownRate((float)detail.StealthCoolTime, (float)detail.StealthCoolTimeDownNum, 0.1f);
		gameEnemyData.StealthTime = this.GetMstDataConvertFormNowStageLv_UpRate((float)detail.StealthTime, (float)detail.StealthTimeUpNum, 99.9f);
		gameEnemyData.LifeTime = this.GetMstDataConvertFormNowStageLv_UpRate((float)detail.LifeTime, (float)detail.LifeTimeUpNum, 99.9f);
		gameEnemyData.RePopTime = this.GetMstDataConvertFormNowStageLv_DownRate(detail.RePopTime, detail.RePopTimeDownNum, 0.1f);
		return gameEnemyData;
	}

	/// <summary>
	/// Value grows linearly with stage level: first_num + up_num × (StageLv − 1), clamped to
	/// max_num. For example, 10 with a step of 5 and a max of 30 gives 25 at level 4, and 35
	/// clamped to 30 at level 6. At level 1 this is first_num, still subject to the cap.
	/// </summary>
	private int GetMstDataConvertFormNowStageLv_UpRate(int first_num, int up_num, int max_num = 99)
	{
		int num = first_num + up_num * (GameMainController.GetInstance().stage.StageLv - 1);
		if (num > max_num)
		{
			num = max_num;
		}
		return num;
	}

	/// <summary>
	/// Float form of the same growth rule. The boss durations and counts pass 99.9 as the cap
	/// explicitly.
	/// </summary>
	private float GetMstDataConvertFormNowStageLv_UpRate(float first_num, float up_num, float max_num = 99.9f)
	{
		float num = first_num + up_num * (float)(GameMainController.GetInstance().stage.StageLv - 1);
		if (num > max_num)
		{
			num = max_num;
		}
		return num;
	}

	/// <summary>
	/// Mirror rule for values that shrink with level: first_num − down_num × (StageLv − 1), floored
	/// at min_num. For example, 3.0 with a step of 0.5 gives 1.5 at level 4, while at level 8 it
	/// would be −0.5 and is raised to 0.1.
	/// </summary>
	private float GetMstDataConvertFormNowStageLv_DownRate(float first_num, float down_num, float min_num = 0.1f)
	{
		float num = first_num - down_num * (float)(GameMainController.GetInstance().stage.StageLv - 1);
		if (num < min_num)
		{
			num = min_num;
		}
		return num;
	}

	private void ReleaseEntryObject()
	{
		base.transform.DestroyAllChildren();
	}

	/// <summary>
	/// Release runs first, so the old groups, meteorites and route objects are destroyed before the
	/// new ones are parented here.
	/// </summary>
	public void ReSetting()
	{
		this.ReleaseEntry();
		this.CreateEntryObject();
	}

	public void ReleaseEntry()
	{
		this.ReleaseEnemyMoveRoute();
		this.ReleaseEntryObject();
	}

	public void CreateEntryObject()
	{
		this.CreateEnemyGroupByStage();
		this.CreateUfoGroup();
		this.EntryMeteoriteObject();
	}

	/// <summary>
	/// Route objects live under a sibling named EnemyMoveRoute, not under this transform, so they
	/// are cleared separately from the entry objects.
	/// </summary>
	private void ReleaseEnemyMoveRoute()
	{
		base.transform.parent.Find("EnemyMoveRoute").DestroyAllChildren();
	}

	/// <summary>
	/// Looks up the stage row for the current level and selected stage number. For each group
	/// number from 1 to EnemyGroupNum_Max it reads a slot row and registers one single-enemy group
	/// per non-zero slot, using the group number as the entry phase. The bosses are registered
	/// afterwards: the middle boss in phase EnemyGroupNum_AppearMiddleBoss and the final boss in
	/// the last phase, EnemyGroupNum_Max.
	/// </summary>
	public void CreateEnemyGroupByStage()
	{
		int stageLv = GameMainController.GetInstance().stage.StageLv;
		int selectStageNumber = GameMainController.GetInstance().stage.GetSelectStageNumber();
		MasterData instance = SingletonMonoBehaviour<MasterData>.Instance;
		MasterStage.Detail detail = instance.Stages.FindLvNo(stageLv, selectStageNumber);
		// When the stage row is missing, an error is logged and nothing is created, not even the
		// bosses.
		if (detail == null)
		{
			Debug.LogError("ERROR NULL STAGE DATA!!");
			return;
		}
		for (int i = 0; i < detail.EnemyGroupNum_Max; i++)
		{
			MasterAppearEnemyData.Detail detail2 = instance.AppearEnemyData.SerchNoFromStageData(stageLv, selectStageNumber, i + 1);
			// Slot index j runs from 0 to 8, so EnemyId and RouteId each need at least nine
			// entries. An id of 0 marks an empty slot.
			for (int j = 0; j < 9; j++)
			{
				if (detail2.EnemyId[j] != 0)
				{
					GameEntryEnemyMake.GameEnemyData enemy = this.CreateEnemyData_Zako(detail2.EnemyId[j], false);
					// The route number is cast straight to MoveRoute. NULL and KIND are swapped
					// for ROUTE_01 later, in EntryEnemyGroup.
					GameEnemyGroupBase.MoveRoute route = (GameEnemyGroupBase.MoveRoute)detail2.RouteId[j];
					this.EntryEnemyGroup(route, 1, i + 1, 0f, ref enemy, 0);
				}
			}
		}
		// Both boss routes start as ROUTE_BOSS_02 and are replaced only when the boss row has a
		// positive MoveRouteNo.
		GameEnemyGroupBase.MoveRoute route2 = GameEnemyGroupBase.MoveRoute.ROUTE_BOSS_02;
		GameEnemyGroupBase.MoveRoute route3 = GameEnemyGroupBase.MoveRoute.ROUTE_BOSS_02;
		int stageMiddleBoss = GameMainController.GetInstance().stage.GetStageMiddleBoss();
		GameEntryEnemyMake.GameEnemyData enemy2 = this.CreateEnemyData_Boss(stageMiddleBoss, ref route2);
		this.EntryEnemyGroup(route2, 1, detail.EnemyGroupNum_AppearMiddleBoss, 0f, ref enemy2, 0);
		int stageFinalBoss = GameMainController.GetInstance().stage.GetStageFinalBoss();
		GameEntryEnemyMake.GameEnemyData enemy3 = this.CreateEnemyData_Boss(stageFinalBoss, ref route3);
		this.EntryEnemyGroup(route3, 1, detail.EnemyGroupNum_Max, 0f, ref enemy3, 0);
	}

	private void CreateUfoGroup()
	{
		// The int overload of Random.Range excludes its upper bound, so num is 1, 2, 3 or 4 with
		// equal chance. The UFO goes in phase 0 on ROUTE_01.
		int num = UnityEngine.Random.Range(1, 5);
		GameEntryEnemyMake.GameEnemyData enemy = this.CreateEnemyData_UFO(num);
		GameEnemyGroupBase.MoveRoute route = GameEnemyGroupBase.MoveRoute.ROUTE_01;
		this.EntryEnemyGroup(route, 1, 0, 0f, ref enemy, 0);
	}

	/// <summary>
	/// Picks the enemy prefab from the group type and a two-digit GraphicNo, so boss 7 loads
	/// GameMain/Enemy/BossEnemy07. UFOs use the UFOGroup00 group prefab and all other types use
	/// EnemyGroup00. Group settings are written onto the group prefab's component before
	/// Instantiate, so the clone starts with them. One enemy is then cloned beneath the group, and
	/// the route initialiser for its type runs last.
	/// </summary>
	private void EntryEnemyGroup(GameEnemyGroupBase.MoveRoute route, int entryNum, int phaseNo, float waitTime, ref GameEntryEnemyMake.GameEnemyData enemy, int appearNo = 0)
	{
		GameObject gameObject = null;
		GameObject gameObject2 = null;
		GameEntryEnemyMake.GameEnemyData.GroupType gType = enemy.GType;
		string path;
		switch (gType)
		{
		case GameEntryEnemyMake.GameEnemyData.GroupType.BOSS:
		{
			string str = "GameMain/Enemy/BossEnemy";
			int graphicNo = enemy.GraphicNo;
			path = str + graphicNo.ToString("00");
			gameObject = (Resources.Load(path) as GameObject);
			gameObject2 = (Resources.Load("GameMain/EnemyGroup/EnemyGroup00") as GameObject);
			break;
		}
		case GameEntryEnemyMake.GameEnemyData.GroupType.UFO:
		{
			string str2 = "GameMain/Enemy/EnemyUFO";
			int graphicNo = enemy.GraphicNo;
			gameObject = (Resources.Load(str2 + graphicNo.ToString("00")) as GameObject);
			gameObject2 = (Resources.Load("GameMain/EnemyGroup/UFOGroup00") as GameObject);
			break;
		}
		default:
			path = "GameMain/Enemy/Enemy" + enemy.GraphicNo.ToString("00");
			gameObject = (Resources.Load(path) as GameObject);
			gameObject2 = (Resources.Load("GameMain/EnemyGroup/EnemyGroup00") as GameObject);
			break;
		}
		// Deactivating the loaded prefab makes each clone made from it in CreateEntryEnemy start
		// out inactive.
		gameObject.SetActive(false);
		// The NULL and KIND route values are replaced by ROUTE_01.
		if (route == GameEnemyGroupBase.MoveRoute.NULL || route == GameEnemyGroupBase.MoveRoute.KIND)
		{
			route = GameEnemyGroupBase.MoveRoute.ROUTE_01;
		}
		GameEnemyGroupBase component = gameObject2.GetComponent<GameEnemyGroupBase>();
		component.AppearNo = appearNo;
		component.Route = route;
		component.EntryNum = entryNum;
		component.EntryPhaseNo = phaseNo;
		if (enemy.GType == GameEntryEnemyMake.GameEnemyData.GroupType.BOSS)
		{
			component.BossFlag = true;
		}
		else
		{
			component.BossFlag = false;
		}
		GameObject gameObject3 = UnityEngine.Object.Instantiate(gameObject2) as GameObject;
		switch (enemy.GType)
		{
		case GameEntryEnemyMake.GameEnemyData.GroupType.ZAKO:
			gameObject3.name = "Enemy Group";
			break;
		case GameEntryEnemyMake.GameEnemyData.GroupType.BOSS:
			gameObject3.name = "Boss Group";
			break;
		case GameEntryEnemyMake.GameEnemyData.GroupType.UFO:
			gameObject3.name = "Ufo Group";
			break;
		}
		// The group clone becomes a child of this transform, which lets ReleaseEntryObject destroy
		// it later.
		gameObject3.transform.parent = base.transform;
		// Exactly one enemy is created per group, whatever entryNum says.
		this.CreateEntryEnemy(ref gameObject, ref enemy, gameObject3.transform, 1, waitTime, false);
		// The route initialiser runs once the enemy is already a child of the group clone. For UFO
		// groups it reads the GameUfoGroup component from the clone.
		switch (enemy.GType)
		{
		case GameEntryEnemyMake.GameEnemyData.GroupType.ZAKO:
			gameObject3.GetComponent<GameEnemyGroupBase>().Init_ZakoRoute();
			break;
		case GameEntryEnemyMake.GameEnemyData.GroupType.BOSS:
			gameObject3.GetComponent<GameEnemyGroupBase>().Init_FreeRoute();
			break;
		case GameEntryEnemyMake.GameEnemyData.GroupType.UFO:
			gameObject3.GetComponent<GameUfoGroup>().Init_UfoFreeRoute();
			break;
		}
	}

	/// <summary>
	/// For each clone, the renderers are hidden, the clone is parented, the shared stats are copied
	/// and then every boss-part setter is applied. Each setter returns early when the data has no
	/// core, shield or called-zako id, so for zako and UFO data, where these ids are 0, they change
	/// nothing.
	/// </summary>
	private void CreateEntryEnemy(ref GameObject enemyObj, ref GameEntryEnemyMake.GameEnemyData enemy, Transform parent, int makeEnemyNum, float waitTime, bool lineMove)
	{
		GameObject[] array = new GameObject[makeEnemyNum];
		for (int i = 0; i < makeEnemyNum; i++)
		{
			array[i] = (UnityEngine.Object.Instantiate(enemyObj) as GameObject);
			this.InitAllInVissble(ref array, i);
			array[i].transform.parent = parent;
			this.CreateEntryEnemyData(ref array[i], ref enemy, waitTime, lineMove);
			this.CreateEnemyEnemyData_Boss_Core(ref array[i], ref enemy);
			this.CreateEnemyEnemyData_Boss_CoverCore(ref array[i], ref enemy);
			this.CreateEnemyEnemyData_Boss_BarrierCore(ref array[i], ref enemy);
			this.CreateEnemyEnemyData_Boss_MoveBarrierCore(ref array[i], ref enemy);
			this.CreateEnemyEnemyData_Boss_Bit(ref array[i], ref enemy);
			this.CreateEnemyEnemyData_Boss_Shield(ref array[i], ref enemy);
			this.CreateEnemyEnemyData_Boss_Block(ref array[i], ref enemy);
		}
	}

	/// <summary>
	/// Copies the data onto the clone's root GameEnemyBase; prefabs without one are skipped.
	/// barrierHp and barrierHpMax both start at BarrierHP.
	/// </summary>
	private void CreateEntryEnemyData(ref GameObject initEnemyObj, ref GameEntryEnemyMake.GameEnemyData enemy, float waitTime, bool lineMove)
	{
		GameEnemyBase component = initEnemyObj.GetComponent<GameEnemyBase>();
		if (component == null)
		{
			return;
		}
		component.mWaitCount = waitTime;
		component.hp = enemy.HP;
		component.moveSpeed = enemy.Speed;
		component.mPoint = enemy.Point;
		component.mEnemyType = (GameEnemyBase.EnemyType)enemy.Type;
		component.mEnemyMoveType = (GameEnemyBase.EnemyMoveType)enemy.MoveType;
		component.mActionTime = enemy.ActionTime;
		component.mStealthUseTime = enemy.StealthTime;
		component.mStealthCoolTime = enemy.StealthCoolTime;
		component.mGraphicID = enemy.GraphicNo;
		component.isLineMoveFlag = lineMove;
		component.mLifeTime = enemy.LifeTime;
		component.mActionRate = enemy.ActionRate;
		component.mActionType = enemy.ActionType;
		component.barrierHp = enemy.BarrierHP;
		component.barrierHpMax = enemy.BarrierHP;
		component.repopTimeMax = enemy.RePopTime;
		component.isBigZako = enemy.isBigZako;
	}

	/// <summary>
	/// Applies only when the boss has a core but no invincibility time. Each GameBossCore and
	/// GameBossJointCore in the hierarchy, inactive ones included, gets the boss HP. The three
	/// covered-core setters below handle CoreMutekiTime &gt; 0 instead, so a boss receives one set
	/// of settings or the other.
	/// </summary>
	private void CreateEnemyEnemyData_Boss_Core(ref GameObject initEnemyObj, ref GameEntryEnemyMake.GameEnemyData enemyBoss)
	{
		if (enemyBoss.CoreId <= 0)
		{
			return;
		}
		if (enemyBoss.CoreMutekiTime > 0f)
		{
			return;
		}
		GameBossCore[] componentsInChildren = initEnemyObj.GetComponentsInChildren<GameBossCore>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].hp = enemyBoss.HP;
		}
		GameBossJointCore[] componentsInChildren2 = initEnemyObj.GetComponentsInChildren<GameBossJointCore>(true);
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			componentsInChildren2[j].hp = enemyBoss.HP;
		}
	}

	/// <summary>
	/// Each cover core gets the boss HP, the cover switch time and cool time, and the barrier HP as
	/// both its current and its maximum value.
	/// </summary>
	private void CreateEnemyEnemyData_Boss_CoverCore(ref GameObject initEnemyObj, ref GameEntryEnemyMake.GameEnemyData enemyBoss)
	{
		if (enemyBoss.CoreId <= 0)
		{
			return;
		}
		if (enemyBoss.CoreMutekiTime <= 0f)
		{
			return;
		}
		GameBossCoverCore[] componentsInChildren = initEnemyObj.GetComponentsInChildren<GameBossCoverCore>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].hp = enemyBoss.HP;
			componentsInChildren[i].mCoverChange_Time = enemyBoss.CoreMutekiTime;
			componentsInChildren[i].mCoverChange_CoolTime = enemyBoss.CoreMutekiCoolTime;
			componentsInChildren[i].barrierHp = enemyBoss.BarrierHP;
			componentsInChildren[i].barrierHpMax = enemyBoss.BarrierHP;
		}
	}

	private void CreateEnemyEnemyData_Boss_BarrierCore(ref GameObject initEnemyObj, ref GameEntryEnemyMake.GameEnemyData enemyBoss)
	{
		if (enemyBoss.CoreId <= 0)
		{
			return;
		}
		if (enemyBoss.CoreMutekiTime <= 0f)
		{
			return;
		}
		GameBossBarrierCore[] componentsInChildren = initEnemyObj.GetComponentsInChildren<GameBossBarrierCore>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].hp = enemyBoss.HP;
			componentsInChildren[i].mCoverChange_Time = enemyBoss.CoreMutekiTime;
			componentsInChildren[i].mCoverChange_CoolTime = enemyBoss.CoreMutekiCoolTime;
			componentsInChildren[i].barrierHp = enemyBoss.BarrierHP;
			componentsInChildren[i].barrierHpMax = enemyBoss.BarrierHP;
		}
	}

	/// <summary>
	/// Moving barrier cores get the HP and the switch timings, but no barrier HP.
	/// </summary>
	private void CreateEnemyEnemyData_Boss_MoveBarrierCore(ref GameObject initEnemyObj, ref GameEntryEnemyMake.GameEnemyData enemyBoss)
	{
		if (enemyBoss.CoreId <= 0)
		{
			return;
		}
		if (enemyBoss.CoreMutekiTime <= 0f)
		{
			return;
		}
		GameBossMoveBarrierCore[] componentsInChildren = initEnemyObj.GetComponentsInChildren<GameBossMoveBarrierCore>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].hp = enemyBoss.HP;
			componentsInChildren[i].mCoverChange_Time = enemyBoss.CoreMutekiTime;
			componentsInChildren[i].mCoverChange_CoolTime = enemyBoss.CoreMutekiCoolTime;
		}
	}

	/// <summary>
	/// Each called-zako id is built as zako data. Its HP and speed go only to the bits and balls
	/// whose mBitGroupNo matches the slot, 1 or 2. When at least one id is set, both kinds of bit
	/// hole also receive the throw cool time and the throw count.
	/// </summary>
	private void CreateEnemyEnemyData_Boss_Bit(ref GameObject initEnemyObj, ref GameEntryEnemyMake.GameEnemyData enemy)
	{
		if (enemy.CallZako1Id <= 0 && enemy.CallZako2Id <= 0)
		{
			return;
		}
		if (enemy.CallZako1Id > 0)
		{
			GameEntryEnemyMake.GameEnemyData enemyBitData = this.CreateEnemyData_Zako(enemy.CallZako1Id, false);
			GameBossBit[] componentsInChildren = initEnemyObj.GetComponentsInChildren<GameBossBit>(true);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				if (componentsInChildren[i].mBitGroupNo == 1)
				{
					componentsInChildren[i].hp = enemyBitData.HP;
					componentsInChildren[i].moveSpeed = enemyBitData.Speed;
				}
			}
			GameBossBall[] componentsInChildren2 = initEnemyObj.GetComponentsInChildren<GameBossBall>(true);
			for (int j = 0; j < componentsInChildren2.Length; j++)
			{
				if (componentsInChildren2[j].mBitGroupNo == 1)
				{
					componentsInChildren2[j].hp = enemyBitData.HP;
					componentsInChildren2[j].moveSpeed = enemyBitData.Speed;
				}
			}
		}
		if (enemy.CallZako2Id > 0)
		{
			GameEntryEnemyMake.GameEnemyData enemyBitData2 = this.CreateEnemyData_Zako(enemy.CallZako2Id, false);
			GameBossBit[] componentsInChildren3 = initEnemyObj.GetComponentsInChildren<GameBossBit>(true);
			for (int k = 0; k < componentsInChildren3.Length; k++)
			{
				if (componentsInChildren3[k].mBitGroupNo == 2)
				{
					componentsInChildren3[k].hp = enemyBitData2.HP;
					componentsInChildren3[k].moveSpeed = enemyBitData2.Speed;
				}
			}
			GameBossBall[] componentsInChildren4 = initEnemyObj.GetComponentsInChildren<GameBossBall>(true);
			for (int l = 0; l < componentsInChildren4.Length; l++)
			{
				if (componentsInChildren4[l].mBitGroupNo == 2)
				{
					componentsInChildren4[l].hp = enemyBitData2.HP;
					componentsInChildren4[l].moveSpeed = enemyBitData2.Speed;
				}
			}
		}
		GameBossBitHole[] componentsInChildren5 = initEnemyObj.GetComponentsInChildren<GameBossBitHole>(true);
		for (int m = 0; m < componentsInChildren5.Length; m++)
		{
			componentsInChildren5[m].mBitShotTime = enemy.ThrowZakoCoolTime;
			componentsInChildren5[m].mBitShotNum = enemy.ThrowZakoNum;
		}
		GameBossBitHoleLastBoss[] componentsInChildren6 = initEnemyObj.GetComponentsInChildren<GameBossBitHoleLastBoss>(true);
		for (int n = 0; n < componentsInChildren6.Length; n++)
		{
			componentsInChildren6[n].mBitShotTime = enemy.ThrowZakoCoolTime;
			componentsInChildren6[n].mBitShotNum = enemy.ThrowZakoNum;
		}
	}

	/// <summary>
	/// Shield parts take their HP from the zako data found at ShieldId.
	/// </summary>
	private void CreateEnemyEnemyData_Boss_Shield(ref GameObject initEnemyObj, ref GameEntryEnemyMake.GameEnemyData enemy)
	{
		if (enemy.ShieldId <= 0)
		{
			return;
		}
		GameEntryEnemyMake.GameEnemyData enemyBitData = this.CreateEnemyData_Zako(enemy.ShieldId, false);
		GameBossShield[] componentsInChildren = initEnemyObj.GetComponentsInChildren<GameBossShield>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].hp = enemyBitData.HP;
		}
	}

	/// <summary>
	/// This also uses ShieldId, so the shields and blocks on one boss get the same HP.
	/// </summary>
	private void CreateEnemyEnemyData_Boss_Block(ref GameObject initEnemyObj, ref GameEntryEnemyMake.GameEnemyData enemy)
	{
		if (enemy.ShieldId <= 0)
		{
			return;
		}
		GameEntryEnemyMake.GameEnemyData enemyBitData = this.CreateEnemyData_Zako(enemy.ShieldId, false);
		GameBossBlock[] componentsInChildren = initEnemyObj.GetComponentsInChildren<GameBossBlock>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].hp = enemyBitData.HP;
		}
	}

	/// <summary>
	/// Disables the renderer on each GameEnemyBase object inside clone No, inactive children
	/// included. Objects without a renderer are skipped.
	/// </summary>
	private void InitAllInVissble(ref GameObject[] initEnemyObj, int No)
	{
		GameEnemyBase[] componentsInChildren = initEnemyObj[No].GetComponentsInChildren<GameEnemyBase>(true);
		foreach (GameEnemyBase gameEnemyBase in componentsInChildren)
		{
			if (!(gameEnemyBase.gameObject.renderer == null))
			{
				gameEnemyBase.gameObject.renderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// Creates one meteorite for each of the size indexes 0 to 4.
	/// </summary>
	private void EntryMeteoriteObject()
	{
		this.CreateEntryMeteo(0);
		this.CreateEntryMeteo(1);
		this.CreateEntryMeteo(2);
		this.CreateEntryMeteo(3);
		this.CreateEntryMeteo(4);
	}

	/// <summary>
	/// Size index No uses enemy id 401 + No and the prefab Meteorite_Size(No + 1), so No 2 gives id
	/// 403 and Meteorite_Size3. The prefab's renderer is disabled before cloning, so the clone
	/// starts hidden. The clone is deactivated after its stats are set, and unlike the groups it
	/// gets no phase or route.
	/// </summary>
	private void CreateEntryMeteo(int No)
	{
		GameEntryEnemyMake.GameEnemyData gameEnemyData = this.CreateEnemyData_Zako(401 + No, false);
		string path = "GameMain/Enemy/Meteorite_Size" + (No + 1);
		GameObject gameObject = Resources.Load(path) as GameObject;
		gameObject.renderer.enabled = false;
		GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject) as GameObject;
		gameObject2.transform.parent = base.transform;
		GameEnemyBase component = gameObject2.transform.GetComponent<GameEnemyBase>();
		component.hp = gameEnemyData.HP;
		component.moveSpeed = gameEnemyData.Speed;
		component.mEnemyMoveType = (GameEnemyBase.EnemyMoveType)gameEnemyData.MoveType;
		component.mEnemyType = (GameEnemyBase.EnemyType)gameEnemyData.Type;
		gameObject2.SetActive(false);
	}

	/// <summary>
	/// Holds one enemy's stats between the master-data builders and the component setters. Any
	/// property that is not set stays at 0, false or ZAKO.
	/// </summary>
	private class GameEnemyData
	{
		public enum GroupType
		{
			ZAKO,
			BOSS,
			UFO
		}

		public GameEntryEnemyMake.GameEnemyData.GroupType GType
		{
			get;
			set;
		}

		public int Point
		{
			get;
			set;
		}

		public int HP
		{
			get;
			set;
		}

		public float Speed
		{
			get;
			set;
		}

		public byte MoveType
		{
			get;
			set;
		}

		public int BarrierHP
		{
			get;
			set;
		}

		public byte Type
		{
			get;
			set;
		}

		public int GraphicNo
		{
			get;
			set;
		}

		public int ActionType
		{
			get;
			set;
		}

		public int ActionRate
		{
			get;
			set;
		}

		public int CoreId
		{
			get;
			set;
		}

		public int ShieldId
		{
			get;
			set;
		}

		public int CallZako1Id
		{
			get;
			set;
		}

		public int CallZako2Id
		{
			get;
			set;
		}

		public float CoreMutekiCoolTime
		{
			get;
			set;
		}

		public float CoreMutekiTime
		{
			get;
			set;
		}

		public float ActionTime
		{
			get;
			set;
		}

		public float ThrowZakoCoolTime
		{
			get;
			set;
		}

		public int ThrowZakoNum
		{
			get;
			set;
		}

		public float StealthCoolTime
		{
			get;
			set;
		}

		public float StealthTime
		{
			get;
			set;
		}

		public float RePopTime
		{
			get;
			set;
		}

		public float LifeTime
		{
			get;
			set;
		}

		public bool isBigZako
		{
			get;
			set;
		}
	}
}
