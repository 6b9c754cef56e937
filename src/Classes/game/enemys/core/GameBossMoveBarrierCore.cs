/*
 * A boss core that rides its parent's route and toggles between a hidden, undamageable FRAME state
 * and an exposed, damageable CORE state. After ObjInit it waits one second, then fades from black
 * to white over the next second with its collider on. StartAction begins the accelerate, blink and
 * animation loop. OpenCoverMode brakes and exposes the core, and CloseCoverMode accelerates and
 * hides it. ObjDie only flags the death, which OnDead turns into the destroy sequence; SetEscape
 * instead sends the core upward until it leaves the screen.
 */
using UnityEngine;

public class GameBossMoveBarrierCore : GameEnemyChildObjectBase {

    [SerializeField]
    public byte mGroupNo;
    bool isDead;
    bool isDeadCheck;

    private enum MOVE_CONTROL
    {
        STOP,
        ACCEL,
        MOVE,
        BRAKE,
    };
    MOVE_CONTROL mMoveCntl;
    float mBaseMoveSpeed;

    public bool isCoverMode{get; protected set;}
    tk2dSpriteAnimator animPlayer;

    // カバーチェンジクールタイム.
    [SerializeField]
    public float mCoverChange_CoolTime = 1.0f;

    // カバーチェンジ法亞時間.
    [SerializeField]
    public float mCoverChange_Time = 1.0f;

	float mAppearWaitTime;
	float mAppearTime;
	bool isAppear;

	bool isMoveAction;

	public bool isEscape;

    /// <summary>
    /// Init this instance.
    /// </summary>
    protected override void ObjInit() {
        base.ObjInit();
        isCoverMode=false;
        isVisible = true;
        animPlayer = GetComponent<tk2dSpriteAnimator>();
        isNoDamage = true;
        isCoverMode = true;
		isMoveAction=false;
        isBossFlag = true;
        mEnemyType = EnemyType.FRAME;

        // The route object and base speed are read from the parent GameEnemyBase, so the parent
        // must carry one. Speed starts at 0, and only Method_Accel raises it.
        GameObject moveObj = transform.parent.GetComponent<GameEnemyBase>().mRouteObject;
        SetMoveRoute(ref moveObj,0);
        mEnemyMoveType = GameEnemyBase.EnemyMoveType.ROUTE;
        mBaseMoveSpeed = transform.parent.GetComponent<GameEnemyBase>().moveSpeed;
        moveSpeed = 0.0f;
        mMoveCntl = MOVE_CONTROL.STOP;
        mObjSpr = transform.GetComponent<tk2dSprite>();
        mObjSpr.color = Color.black;
		isAppear = false;
		mAppearTime = 0.0f;
		mAppearWaitTime = 1.0f;
		transform.GetComponent<SphereCollider>().enabled=false;
    }

    protected override void OnMove() {
		OnAppear();
        base.OnMove();
		OnUpdate_SpeedCntl();
		// Before StartAction, only the appear fade, route movement and speed ramp run, so death
		// and escape are not processed yet.
		if(isMoveAction==false) return;

		OnEscape();

		// ダメージアニメ中はオーバーライドする.
		if(animPlayer.IsPlaying("BlinkOut")==false && isNoDamage==false) {
			animPlayer.Play("Nomal");
		}
		if(animPlayer.IsPlaying("BlinkIn")==false && isNoDamage==true) {
			animPlayer.Play("Erase");
		}
        OnDead();
    }

	/// <summary>
	/// 引。
	/// </summary>
	void OnEscape() {
		if(isEscape==false) return;

		currentPos.y += Time.deltaTime * moveSpeed / 0.1f * 2f;
		// Climbs at moveSpeed × 20 units per second; at a speed of 10 that is 200 per second until
		// y reaches 1100.
		if(currentPos.y < 1100) return;

		GameMainController.GetInstance().BossDestory( true );
		Destroy(gameObject);
	}

	public void SetEscape() {
		isEscape = true;
		isRouteOutFlag = true;
		Call_Accel();
	}

	public void StartAction() {
		animPlayer.Play("BlinkIn");
		transform.GetComponent<SphereCollider>().enabled=false;
		Call_Accel();
		isMoveAction = true;
	}

    void OnDead() {
        if(isDead==false) return;
        // isDeadCheck makes the destroy sequence run once, even though OnDead is called every
        // tick.
        if(isDeadCheck==true) return;
        isDeadCheck=true;
        GameAudioController.GetInstance().PlaySE(GameAudioController.SE.BOSS_DESTORY);
        transform.Find("BossDestoryMessage").gameObject.SetActive(true);
        SetVisible(false);
        base.ObjDie();
    }

    void OnAppear() {
        if(isAppear==true) return;

		if(mAppearWaitTime>0) {
			mAppearWaitTime -= Time.deltaTime;
			return;
		}

        transform.GetComponent<SphereCollider>().enabled=true;
        // The color channels equal mAppearTime, so halfway through the fade the sprite is
        // mid-grey.
        mAppearTime += Time.deltaTime/1.0f;
        if(mAppearTime >= 1.0f) {
            mAppearTime = 1.0f;
            isAppear=true;
        }

        Color appearColor = Color.white;
		appearColor.r = mAppearTime;
		appearColor.g = mAppearTime;
		appearColor.b = mAppearTime;
		appearColor.a = 1.0f;
		mObjSpr.color = appearColor;

    }

    void OnUpdate_SpeedCntl() {
        Method_Brake();
        Method_Accel();
    }
    void Method_Brake() {
        if(mMoveCntl != MOVE_CONTROL.BRAKE) return;

        // The decay is per frame, so braking time depends on the frame rate: from a speed of 10 it
        // takes 149 frames to fall below 0.5 and stop.
        moveSpeed *= 0.98f;
        if(moveSpeed < 0.5f) {
            moveSpeed = 0.0f;
            mMoveCntl = MOVE_CONTROL.STOP;
        }
    }

    void Method_Accel() {
        if(mMoveCntl != MOVE_CONTROL.ACCEL) return;
        // Adds mBaseMoveSpeed per second, so accelerating from zero reaches full speed in one
        // second and then switches to MOVE.
        moveSpeed += Time.deltaTime * mBaseMoveSpeed;
        if(moveSpeed >= mBaseMoveSpeed) {
            moveSpeed = mBaseMoveSpeed;
            mMoveCntl = MOVE_CONTROL.MOVE;
        }
    }

    protected override void ObjMovement() {
        base.ObjMovement();
    }

	public void OpenCoverMode() {
        // カバーモードじ・あったら実行.
        if(isCoverMode==false) return;
        // Cover changes are ignored once the core is dead or escaping.
        if(isDead==true) return;
        if(isEscape==true) return;

        Call_Brake();
		animPlayer.Play("BlinkOut");
		mEnemyType=EnemyType.CORE;
		isNoDamage=false;
        transform.GetComponent<SphereCollider>().enabled=true;
		// isCoverModeをbool反転させる.
		isCoverMode = !isCoverMode;
    }

	public void CloseCoverMode() {
        // カバーモードじ・あったら実行.
        if(isCoverMode==true) return;
        if(isDead==true) return;
        if(isEscape==true) return;

        Call_Accel();
		isNoDamage=true;
		transform.GetComponent<SphereCollider>().enabled=false;
		mEnemyType=EnemyType.FRAME;
        // isCoverModeをbool反転させる.
        isCoverMode = !isCoverMode;
        animPlayer.Play("BlinkIn");
    }

    protected override void ObjDie() {
        // The base death is deferred; OnDead performs it on a later move tick.
        isDead = true;
        isDeadCheck = false;
    }

    protected override void ObjDieEffect() {
        base.ObjDieEffect();
    }

	/// <summary>
	/// Shields all break.
	/// </summary>
	public void ShieldAllBreak() {
    }

    public void Call_Brake() {
        mMoveCntl = MOVE_CONTROL.BRAKE;
    }
    public void Call_Accel() {
        mMoveCntl = MOVE_CONTROL.ACCEL;
    }
}
