/*
 * Drives one enemy: screen-entry detection, travel along a spline route, damage, a death sequence,
 * score and coin drops. InitializeObj parks the enemy off-screen and initializes its child parts;
 * SetMoveRoute or SetInitMove then chooses between route following and route-out movement. Each
 * OnUpdate runs OnMove (route, route-out, action, then the death steps) before BaseUpdate and the
 * damage flash. Damage, Kill and BombKill reach OnDie, which sets isDieFlag. A later OnMove runs
 * DieEffect until it sets isDieEffectEndFlag, and EndDieEffect then destroys the object.
 */
using System;
using UnityEngine;

public class GameEnemyBase : GameFieldObjBase
{
	public enum EnemyMoveType : int
	{
		NO_MOVE,
		ROUTE,
		WARP,
		LINE,
	}

	public enum EnemyType : int
	{
		NONE,
		ZAKO,
		UFO,
		BOSS,
		METEORITE,
		BIT,
		FRAME,
		BARRIER,
		PRESENT,
		CORE,
		FIELED_DESOTRY_OBJECT,
		BOSS_METEO,
	}

	public GameEnemyBase.EnemyType mEnemyType;
	public GameEnemyBase.EnemyMoveType mEnemyMoveType;
	private const float LINEDISTANCE = 70f;
	private const float BASE_MOVE_SPEED = 0.1f;
	public float moveSpeed;
	public int hp;
	public float mWaitCount;
	public int mPoint;
	public float mActionTime;
	public float mStealthUseTime;
	public float mStealthCoolTime;
	public int mGraphicID;
	/// <summary>
	/// Node number recorded at the end of the previous OnMove; the node checks in MoveDistance act
	/// only when mNodeNo differs from it, and the starting value of -1 lets them act on the first
	/// move.
	/// </summary>
	private int mPrevNodeNo = -1;
	private float mMoveSpeedRate = 1f;
	/// <summary>
	/// Target node for JumpNode; -1 means no jump. The value stays until a later node change reads
	/// a new one from the node manager.
	/// </summary>
	private int mJumpNodeNo = -1;
	public bool isDestroy { get; protected set; }
	public bool isLineMoveFlag;
	public int mActionType;
	public int mActionRate;
	public int barrierHp;
	public int barrierHpMax;
	public float repopTimeMax;
	public bool isBigZako;
	public GameObject mRouteObject;
	private int mLineNumber;
	protected MakeSpline.NodeManager2 mNodeManager;
	protected float mStealthUseCount;
	protected bool isNoDamage;
	protected tk2dSprite mObjSpr;
	protected bool isDamageEffect;
	protected bool isDamageColorEffect;
	protected float warpModeCounter;
	protected int mNodeNo;
	protected float mDistance;
	protected bool isRouteOutFlag;
	private bool isMoveReverseFlag;
	protected bool isDieFlag;
	protected bool isDieEffectEndFlag;
	protected bool isVisible;
	protected bool isAction;
	protected bool isCheckAction;
	public float mLifeTime;
	protected bool isPlayMove;
	private bool isInnerScreen;
	public bool isHitFlag;
	protected Color baseColor;
	public bool isBossFlag;
	protected bool isBombKill;
	/// <summary>
	/// Cumulative coin weights built by SetItemRate_Coin; index 3 holds the total used as the
	/// random range.
	/// </summary>
	protected int[] mCoinGetRate = new int[4];

	public bool isHit()
	{
		return this.isHitFlag || this.isClipOutDestroy || this.isInnerScreen;
	}

	protected override void OnStart()
	{
		this.isClipOutDestroy = false;
		this.isDestroy = false;
		this.isInnerScreen = false;
		this.isHitFlag = false;
		this.mObjSpr = base.GetComponent<tk2dSprite>();
	}

	protected override void OnUpdate()
	{
		// Template objects and uninitialized objects do nothing; once isDestroy is set, the object
		// only awaits destruction.
		if (this.isOriginal || !this.isInitialize)
		{
			return;
		}
		if (this.isDestroy)
		{
			return;
		}
		if (!this.isHitFlag)
		{
			// Types outside this list (NONE, FRAME, BARRIER, CORE, FIELED_DESOTRY_OBJECT) become
			// hittable at once, without entering the screen.
			switch (this.mEnemyType)
			{
			case GameEnemyBase.EnemyType.ZAKO:
			case GameEnemyBase.EnemyType.UFO:
			case GameEnemyBase.EnemyType.BOSS:
			case GameEnemyBase.EnemyType.METEORITE:
			case GameEnemyBase.EnemyType.BIT:
			case GameEnemyBase.EnemyType.PRESENT:
			case GameEnemyBase.EnemyType.BOSS_METEO:
				break;
			default:
				this.isHitFlag = true;
				break;
			}
			// Screen test on currentPos: x in [-80, 720) and y in [-80, 1040). Once isHitFlag is
			// set, the test is not repeated.
			if (this.currentPos.x >= -80f && this.currentPos.x < 720f && this.currentPos.y >= -80f && this.currentPos.y < 1040f)
			{
				// Zako set isInnerScreen; UFO, meteorite, bit and present set isClipOutDestroy;
				// bosses set neither. All of them become hittable.
				switch (this.mEnemyType)
				{
				case GameEnemyBase.EnemyType.ZAKO:
					this.isInnerScreen = true;
					break;
				case GameEnemyBase.EnemyType.UFO:
				case GameEnemyBase.EnemyType.METEORITE:
				case GameEnemyBase.EnemyType.BIT:
				case GameEnemyBase.EnemyType.PRESENT:
					this.isClipOutDestroy = true;
					break;
				case GameEnemyBase.EnemyType.BOSS:
				case GameEnemyBase.EnemyType.BOSS_METEO:
					break;
				}
				this.isHitFlag = true;
			}
		}
		// OnMove runs first, so this frame's route position is already in currentPos when
		// BaseUpdate runs.
		this.OnMove();
		this.BaseUpdate();
		this.PlayDamageEffect();
	}

	public void Initialize_RouteMove(Transform field, Transform parent, Vector3 startPos, int lineNo)
	{
		// The line number offsets both the start distance and the depth. mRouteObject must already
		// be set, or SetMoveRoute leaves the route unassigned.
		this.InitializeObj(field, parent, startPos);
		this.mLineNumber = lineNo;
		this.SetMoveRoute(ref this.mRouteObject, this.mLineNumber);
	}

	public void Initialize_NotRouteMove(Transform field, Transform parent, Vector3 startPos)
	{
		this.InitializeObj(field, parent, startPos);
		// Without a route, the enemy starts in route-out mode at distance 0.
		this.SetInitMove();
	}

	/// <summary>
	/// Hook that a parent enemy's InitializeObj calls on each child part.
	/// </summary>
	protected virtual void Initialize_Option(Transform field, Transform parent)
	{
	}

	protected void InitializeObj(Transform field, Transform parent, Vector3 startPos)
	{
		this.Initialize(field, parent, startPos);
		GameEnemyChildObjectBase[] componentsInChildren = this.transform.GetComponentsInChildren<GameEnemyChildObjectBase>();
		foreach (GameEnemyChildObjectBase current in componentsInChildren)
		{
			current.Initialize_Option(field, this.transform);
		}
		// Starts hidden with movement enabled; isVisible takes effect only when OnMove calls
		// SetVisible.
		this.SetVisible(false);
		this.isOriginal = false;
		this.isInnerScreen = false;
		this.isClipOutDestroy = false;
		this.isDestroy = false;
		this.isVisible = true;
		this.isPlayMove = true;
		this.isDamageEffect = false;
		this.isDamageColorEffect = false;
		this.SetItemRate_Coin(GameMainController.GetInstance().stage.GetItemDropRate_StageBase());
		// Parks the object far off-screen until movement places it.
		this.transform.position = new Vector3(-30000f, -30000f, -30000f);
	}

	public int Damage(int damage)
	{
		// Returns -1 when the hit is ignored: hp is already 0 or less (FRAME excepted), movement
		// is stopped, the world position is outside x [-80, 720] or y [-80, 1040], or the enemy is
		// invulnerable. An invulnerable FRAME returns 0; an invulnerable BARRIER passes the damage
		// to BarrierDamage and returns it.
		if (this.hp <= 0 && this.mEnemyType != GameEnemyBase.EnemyType.FRAME)
		{
			return -1;
		}
		if (!this.isPlayMove)
		{
			return -1;
		}
		if (base.transform.position.x < -80f || base.transform.position.x > 720f || base.transform.position.y < -80f || base.transform.position.y > 1040f)
		{
			return -1;
		}
		if (this.isNoDamage)
		{
			if (this.mEnemyType == GameEnemyBase.EnemyType.FRAME)
			{
				return 0;
			}
			if (this.mEnemyType == GameEnemyBase.EnemyType.BARRIER)
			{
				GameAudioController.GetInstance().PlaySE(GameAudioController.SE.ENEMY_DAMAGE);
				this.BarrierDamage(damage);
				return damage;
			}
			return -1;
		}
		else
		{
			// Example: hp 3 and damage 5 leave hp at -2, so Kill runs and 5 is returned; hp 8
			// would leave 3 and start the flash.
			this.hp -= damage;
			if (this.hp <= 0)
			{
				this.Kill();
			}
			else
			{
				GameAudioController.GetInstance().PlaySE(GameAudioController.SE.ENEMY_DAMAGE);
				// baseColor is captured only when no flash is running, so a hit during the red
				// frame does not store the tinted color.
				if (!this.isDamageEffect)
				{
					if (this.mObjSpr != null)
					{
						this.baseColor = this.mObjSpr.color;
					}
					this.isDamageEffect = true;
					this.isDamageColorEffect = true;
				}
				this.DamageAction();
			}
		}
		return damage;
	}

	public void Kill()
	{
		// A second lethal hit does not score, drop or explode again.
		if (this.isDieFlag)
		{
			return;
		}
		this.OnDie();
	}

	protected virtual void OnMove()
	{
		if (!this.isPlayMove)
		{
			return;
		}
		this.SetVisible(this.isVisible);
		this.MoveObject_Route();
		this.MoveObject_RouteOut();
		this.MoveObject_Action();
		this.UpdatePrevNodeNo();
		this.PlayDieEffect();
		this.EndDieEffect();
	}

	protected virtual void OnDie()
	{
		this.CreateExploadEffect(base.transform.position, 1);
		// BIT enemies give score but drop nothing.
		if (this.mEnemyType != GameEnemyBase.EnemyType.BIT)
		{
			this.OnDropItem();
		}
		bool flag = false;
		// Boss kills stop time and pass true to AddScore.
		if (this.mEnemyType == GameEnemyBase.EnemyType.BOSS || this.mEnemyType == GameEnemyBase.EnemyType.BOSS_METEO)
		{
			GameMainController.GetInstance().TimeStopByBossDestory();
			flag = true;
		}
		GameMainController.GetInstance().player.AddScore(this.mPoint, flag);
		if (this.mEnemyType == GameEnemyBase.EnemyType.BOSS || this.mEnemyType == GameEnemyBase.EnemyType.BOSS_METEO || this.mEnemyType == GameEnemyBase.EnemyType.ZAKO)
		{
			GameMainController.GetInstance().AddTotalKillNum(1);
		}
		this.isDieFlag = true;
		this.isDieEffectEndFlag = false;
		// Colliders are disabled at once, while the object itself remains until EndDieEffect.
		this.SetHitCollider(false);
	}

	private int GetGroupNo()
	{
		// For zako, the group number is parsed from the parent's name: "12GroupObject" splits to
		// "12" and returns 12. A first piece of "Enemy", or one that is not numeric, gives 0;
		// other types also return 0.
		if (this.mEnemyType != GameEnemyBase.EnemyType.ZAKO)
		{
			return 0;
		}
		int result = 0;
		string name = this.transform.parent.name;
		string[] separator = new string[]
		{
			"GroupObject"
		};
		string[] array = name.Split(separator, StringSplitOptions.RemoveEmptyEntries);
		if (array[0] == "Enemy")
		{
			result = 0;
		}
		else
		{
			int.TryParse(array[0], out result);
		}
		return result;
	}

	protected void CreateExploadEffect(Vector3 pos3, int no = 1)
	{
		// The effect slot is 0 + no, so the default no = 1 selects effect 1.
		GameEffectController.GetInstance().UseEffectObject(0 + no, pos3, 0f);
	}

	protected virtual void EndDieEffect()
	{
		// Acts only after DieEffect has reported completion.
		if (!this.isDieFlag || !this.isDieEffectEndFlag)
		{
			return;
		}
		if (this.mEnemyType == GameEnemyBase.EnemyType.BOSS || this.mEnemyType == GameEnemyBase.EnemyType.BOSS_METEO)
		{
			GameMainController.GetInstance().BossDestory(false);
		}
		this.isDestroy = true;
		this.Destroy();
	}

	protected virtual void OnDropItem()
	{
		// Meteorites drop nothing. The count is 1 by default, or the ConstData amount for a middle
		// or stage boss, plus the stage's extra coin count; a bomb kill makes a single CreateItem
		// call instead.
		if (this.mEnemyType == GameEnemyBase.EnemyType.METEORITE)
		{
			return;
		}
		Transform transItem = GameMainController.GetInstance().transItem;
		int num = 1;
		if (this.isBombKill)
		{
			this.CreateItem(ref transItem);
			return;
		}
		if (this.mEnemyType == GameEnemyBase.EnemyType.BOSS || this.mEnemyType == GameEnemyBase.EnemyType.BOSS_METEO)
		{
			if (GameMainController.GetInstance().stage.CheckStageMiddleBoss())
			{
				num = ConstData.GetIntNum(ConstData.INT_NUM.DROPNUM_COIN_MIDDLE_BOSS);
			}
			else if (GameMainController.GetInstance().stage.CheckStageBoss())
			{
				num = ConstData.GetIntNum(ConstData.INT_NUM.DROPNUM_COIN_STAGE_BOSS);
			}
		}
		num += GameMainController.GetInstance().stage.GetAddCoinAppearNum();
		for (int i = 0; i < num; i++)
		{
			this.CreateItem(ref transItem);
		}
	}

	private void CreateItem(ref Transform transItem)
	{
		// UFO and present enemies create no items, even though OnDropItem loops for them.
		if (this.mEnemyType == GameEnemyBase.EnemyType.METEORITE || this.mEnemyType == GameEnemyBase.EnemyType.UFO || this.mEnemyType == GameEnemyBase.EnemyType.PRESENT)
		{
			return;
		}
		int num = 0;
		int i = -1;
		// Weighted pick: with cumulative weights {50, 80, 95, 100}, a roll of 87 first falls below
		// a weight at index 2. If the total is 0, Range(0, 0) returns 0, no index matches and
		// nothing drops.
		num = UnityEngine.Random.Range(0, this.mCoinGetRate[3]);
		for (int j = 0; j < this.mCoinGetRate.Length; j++)
		{
			if (num < this.mCoinGetRate[j])
			{
				i = j;
				break;
			}
		}
		if (i == -1)
		{
			return;
		}
		// For indexes 0 to 3, num2 + num3 recombines to index + 1, so the roll above requests item
		// type 3.
		int num2 = i + 1;
		int num3 = 0;
		if (num2 >= 1 && num2 <= 4)
		{
			num3 = num2 - 1;
			num2 = 1;
		}
		GameObject unuseItem = GameItemBase.getUnuseItem(num2 + num3);
		if (unuseItem != null)
		{
			// Every GameItemBase in the pooled object, inactive ones included, is used at the
			// enemy's position; a null pool result drops nothing.
			GameItemBase[] componentsInChildren = unuseItem.GetComponentsInChildren<GameItemBase>(true);
			GameItemBase[] array = componentsInChildren;
			for (int k = 0; k < array.Length; k++)
			{
				GameItemBase item = array[k];
				item.Use(this.transform.position, false);
			}
		}
	}

	public void SetMoveRoute(ref GameObject obj, int number)
	{
		// A null route leaves the previous route and line number untouched.
		if (obj == null)
		{
			return;
		}
		this.mLineNumber = number;
		this.mRouteObject = obj;
		this.mNodeManager = this.mRouteObject.transform.GetComponent<MakeSpline.NodeManager2>();
		this.mDistance = -1 * number * 70;
	}

	protected void SetInitMove()
	{
		// In route-out mode, MoveObject_Route skips its work and MoveObject_RouteOut advances the
		// distance instead.
		this.isRouteOutFlag = true;
		this.mDistance = 0f;
	}

	protected void MoveObject_Route()
	{
		if (this.isAction)
		{
			return;
		}
		if (this.isRouteOutFlag)
		{
			return;
		}
		if (this.mEnemyMoveType == GameEnemyBase.EnemyMoveType.NO_MOVE)
		{
			return;
		}
		if (this.isDieFlag)
		{
			return;
		}
		// The position is read before the distance advances, so currentPos reflects the distance
		// reached in the previous frame.
		this.UpdatePosition();
		this.MoveEndCheck();
		this.MoveDistance();
		if (this.mNodeManager != null)
		{
			// A pending jump target is applied on every route step until a node change reads a new
			// value.
			if (this.mJumpNodeNo > -1)
			{
				this.mNodeManager.JumpNode(ref this.mNodeNo, this.mJumpNodeNo, ref this.mDistance);
			}
			// Only the first action node triggers an action, since isCheckAction is not cleared in
			// this class; isAction starts only when mActionType is positive.
			if (this.mNodeManager.GetNodeActionFlag(ref this.mNodeNo) && !this.isCheckAction)
			{
				this.isCheckAction = true;
				if (this.mActionType > 0)
				{
					this.isAction = true;
				}
			}
		}
		this.isVisible = true;
	}

	private void MoveObject_Action()
	{
		if (!this.isAction)
		{
			return;
		}
		// mWaitCount counts tenths of a second, so 5 means 0.5 s. When it runs out, the wait of
		// every line member is cleared, so the line resumes together.
		if (this.mWaitCount > 0f)
		{
			this.mWaitCount -= Time.deltaTime / 0.1f;
			if (this.mWaitCount <= 0f)
			{
				this.AllClearWaitCount();
				this.mWaitCount = 0f;
			}
			return;
		}
		this.Move_Action();
	}

	protected virtual void Move_Action()
	{
	}

	private void UpdatePosition()
	{
		if (this.mNodeManager == null)
		{
			return;
		}
		// The node manager receives mNodeNo, mDistance and mWaitCount by reference and can change
		// them.
		Vector3 position = this.mNodeManager.GetPosition(ref this.mNodeNo, ref this.mDistance, ref this.mWaitCount);
		this.currentPos.x = position.x;
		this.currentPos.y = position.y;
		if (this.mLineNumber > 0)
		{
			this.currentPos.z = (float)(-1 * this.mLineNumber) * 0.01f;
		}
	}

	/// <summary>
	/// Unlike MoveObject_Route, this never calls UpdatePosition, so only the distance advances
	/// here.
	/// </summary>
	protected virtual void MoveObject_RouteOut()
	{
		if (this.isAction)
		{
			return;
		}
		if (!this.isRouteOutFlag)
		{
			return;
		}
		if (this.mEnemyMoveType == GameEnemyBase.EnemyMoveType.NO_MOVE)
		{
			return;
		}
		this.MoveEndCheck();
		this.MoveDistance();
		this.isVisible = true;
	}

	protected void MoveDistance()
	{
		// The enemy does not advance while it is waiting.
		if (this.mWaitCount > 0f)
		{
			this.mWaitCount -= Time.deltaTime / 0.1f;
			if (this.mWaitCount <= 0f)
			{
				this.AllClearWaitCount();
				this.mWaitCount = 0f;
			}
			return;
		}
		float num = 1f;
		// Speed is per 0.1 s: moveSpeed 2 at a deltaTime of 0.016 adds 0.32, scaled by the current
		// node's speed rate.
		num = this.moveSpeed * Time.deltaTime / 0.1f;
		if (!this.isMoveReverseFlag)
		{
			this.mDistance += num * this.mMoveSpeedRate;
		}
		else
		{
			this.mDistance -= num * this.mMoveSpeedRate;
		}
		if (this.mNodeManager != null)
		{
			this.mNodeManager.NodeCheck(ref this.mNodeNo, ref this.mDistance);
		}
		// These three checks read node properties only when the node has changed since the last
		// OnMove, so a node's wait is set once, on arrival.
		this.nodeSpeedRateCheck();
		this.nodeWaitCheck();
		this.nodeJumpCheck();
	}

	public void AllClearWaitCount()
	{
		// Only line-move enemies share waits; every GameEnemyBase under the parent, including this
		// one, is reset.
		if (!this.isLineMoveFlag)
		{
			return;
		}
		GameEnemyBase[] componentsInChildren = this.transform.parent.GetComponentsInChildren<GameEnemyBase>();
		GameEnemyBase[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			GameEnemyBase enemy = array[i];
			enemy.mWaitCount = 0f;
		}
	}

	private void MoveEndCheck()
	{
		this.Method_MoveEnd_Loop_Zako();
		this.Method_MoveEnd_Destory();
	}

	private void Method_MoveEnd_Loop_Zako()
	{
	}

	private void Method_LineAllLoop()
	{
		// Line-move enemies restart the whole line together; Method_Loop restarts a single enemy.
		if (!this.isLineMoveFlag)
		{
			return;
		}
		GameEnemyBase[] componentsInChildren = this.transform.parent.GetComponentsInChildren<GameEnemyBase>();
		GameEnemyBase[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			GameEnemyBase enemy = array[i];
			enemy.LoopSetting();
		}
	}

	private void Method_Loop()
	{
		if (this.isLineMoveFlag)
		{
			return;
		}
		this.LoopSetting();
	}

	/// <summary>
	/// Puts the enemy back at the route start, refreshes currentPos and passes the parent group to
	/// the controller's screen-out handling.
	/// </summary>
	public void LoopSetting()
	{
		this.mNodeNo = 0;
		this.mDistance = 0f;
		this.UpdatePosition();
		GameMainController.GetInstance().CallEnemyScreenOut(this.transform.parent);
	}

	private void Method_MoveEnd_Destory()
	{
		// A zako that reaches the route end is destroyed directly, bypassing OnDie, so it gives no
		// score, drop or die effect.
		if (this.mEnemyType != GameEnemyBase.EnemyType.ZAKO)
		{
			return;
		}
		if (this.mNodeManager == null)
		{
			return;
		}
		if (!this.mNodeManager.MoveEndCheck(ref this.mNodeNo))
		{
			return;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void nodeJumpCheck()
	{
		if (this.mPrevNodeNo == this.mNodeNo)
		{
			return;
		}
		if (this.mNodeManager == null)
		{
			return;
		}
		this.mJumpNodeNo = this.mNodeManager.GetNodeJumpNodeNo(ref this.mNodeNo);
	}

	private void nodeSpeedRateCheck()
	{
		if (this.mPrevNodeNo == this.mNodeNo)
		{
			return;
		}
		if (this.mNodeManager == null)
		{
			return;
		}
		this.mMoveSpeedRate = this.mNodeManager.GetNodeSpeedRate(ref this.mNodeNo);
	}

	private void nodeWaitCheck()
	{
		if (this.mPrevNodeNo == this.mNodeNo)
		{
			return;
		}
		if (this.mNodeManager == null)
		{
			return;
		}
		this.mWaitCount = this.mNodeManager.GetNodeWaitTime(ref this.mNodeNo);
	}

	private void UpdatePrevNodeNo()
	{
		this.mPrevNodeNo = this.mNodeNo;
	}

	private void PlayDieEffect()
	{
		// Called on each OnMove after death until DieEffect sets the end flag. The base version
		// sets the flag at once, so EndDieEffect destroys the object in that same OnMove;
		// overrides can spread the effect over several frames.
		if (!this.isDieFlag || this.isDieEffectEndFlag)
		{
			return;
		}
		this.DieEffect();
	}

	protected virtual void DieEffect()
	{
		this.isDieEffectEndFlag = true;
	}

	public void SetItemRate_Coin(int[] rate)
	{
		// Turns weights into running totals: {50, 30, 15, 5} becomes {50, 80, 95, 100}. rate needs
		// at least four entries.
		this.mCoinGetRate[0] = rate[0];
		this.mCoinGetRate[1] = rate[1] + this.mCoinGetRate[0];
		this.mCoinGetRate[2] = rate[2] + this.mCoinGetRate[1];
		this.mCoinGetRate[3] = rate[3] + this.mCoinGetRate[2];
	}

	protected void SetHitCollider(bool flag)
	{
		// GetComponentsInChildren without includeInactive skips inactive objects, so their
		// colliders keep their current state.
		BoxCollider[] componentsInChildren = this.transform.GetComponentsInChildren<BoxCollider>();
		BoxCollider[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			BoxCollider boxCollider = array[i];
			boxCollider.enabled = flag;
		}
		SphereCollider[] componentsInChildren2 = this.transform.GetComponentsInChildren<SphereCollider>();
		SphereCollider[] array2 = componentsInChildren2;
		for (int j = 0; j < array2.Length; j++)
		{
			SphereCollider sphereCollider = array2[j];
			sphereCollider.enabled = flag;
		}
	}

	public void SetAlpha(float alpha)
	{
		if (this.mObjSpr == null)
		{
			return;
		}
		Color color = this.mObjSpr.color;
		color.a = alpha;
		this.mObjSpr.color = color;
	}

	protected virtual void PlayDamageEffect()
	{
		if (!this.isDamageEffect)
		{
			return;
		}
		// Two-frame flash: the first call tints the stored color red by zeroing green and blue;
		// the next call restores baseColor and ends the effect.
		if (this.isDamageColorEffect)
		{
			Color color = this.baseColor;
			color.g = 0f;
			color.b = 0f;
			if (this.mObjSpr != null)
			{
				this.mObjSpr.color = color;
			}
			this.isDamageColorEffect = false;
		}
		else
		{
			if (this.mObjSpr != null)
			{
				this.mObjSpr.color = this.baseColor;
			}
			this.isDamageEffect = false;
		}
	}

	public void SetDamageEffect()
	{
		// Starts the flash without updating baseColor, so the restore uses the color stored last.
		this.isDamageEffect = true;
		this.isDamageColorEffect = true;
	}

	public void BombKill()
	{
		if (this.isDieFlag)
		{
			return;
		}
		// Bombs kill only zako; isBombKill limits the drop to a single CreateItem call.
		if (this.mEnemyType != GameEnemyBase.EnemyType.ZAKO)
		{
			return;
		}
		this.isBombKill = true;
		this.OnDie();
	}

	protected virtual void WarpKill()
	{
	}

	public virtual void DestroyCore()
	{
	}

	protected virtual void DamageAction()
	{
	}

	protected virtual void BarrierDamage(int damage)
	{
	}

	public virtual void CallAction(byte No = 0)
	{
	}
}
