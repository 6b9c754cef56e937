/*
 * Runs a stationary boss built around a GameBossMoveBarrierCore child and a set of
 * GameBossBitHoleLastBoss children. On its first frame it shows itself, moves the core under its
 * own parent and stops moving. After a 3-second appearance wait it starts the core and re-enables
 * the player's time decrease. It then alternates between two phases. While the weak point is
 * closed, all holes fire and it opens after mCoverChange_Time. While it is open, it closes after
 * mCoverChange_CoolTime. The boss is killed once the core reports isDestroy.
 */
using UnityEngine;

/// <summary>
/// new enemy base
/// </summary>
public class GameBoss11:GameEnemyBase {
	private const float 					BASE_LINE_Y = 740f;
	
	private int	exploadCount;		//爆発演出のカウント

	private int[,]							exploadPos = new int[,]{
		{120,  90},{-60, -90},{-120, -30},{60,  30},
		{ 90, -120},{-30,  120},{ -90,  60},{30, -60},
	};
	
	private bool isAppear;
    private bool isEscape;

    private bool isEscapeStart;

    private bool isAppearEffectEnd;
    private float mAppearEffectTime;
    private const float EFFECT_APPEAR_WAIT_TIME = 3.0f;

    private const float NAVI_VIEW_TIME = 0f;

    private GameBossBitHoleLastBoss[] bossHoleGrp = null;
    private GameBossMoveBarrierCore bossMoveBarrierCore = null;

    private bool isWeakOpenFlag;
    private float mWeakCloseTime;
    private float mWeakOpenTime;
    private float mBitShotCount;
	
	//作成時の処理
	protected override void OnInit () {
        currentPos.x = 320f;
        currentPos.y = BASE_LINE_Y;
        mEnemyType = GameEnemyBase.EnemyType.BOSS;

        bossHoleGrp = transform.GetComponentsInChildren<GameBossBitHoleLastBoss>();
        bossMoveBarrierCore = transform.GetComponentInChildren<GameBossMoveBarrierCore>();
	}

    protected override void OnMove()
    {
        Move_Appear();
        ViewAppearEffect();

        // Until the appearance wait ends, the base move and all fight steps are skipped.
        if (!isAppearEffectEnd || !isAppear)
        {
            return;
        }


        base.OnMove();

        CheckEscapeTime();
        Attack_BitHole();
        UpdateWeakOpen();
        UpdateWeakClose();
        DestoryBoss();
    }
	/// <summary>
	/// 寿命の監視
	/// </summary>
	private void CheckEscapeTime()
	{
		if(  isEscape		){return;}
        if (isDieFlag)
        {
            return;
        }
        if (!isAppear)
        {
            return;
        }

		mLifeTime -= Time.deltaTime;
		if( mLifeTime > 0f ){ return; }
		
        isEscape = true;
	}

    //左右開く処理
    private void UpdateWeakOpen()
    {
        if (isEscapeStart)
        {
            return;
        }

        if (isDieFlag)
        {
            return;
        }

        if (!isWeakOpenFlag)
        {
            return;
        }

        // The open period does not advance while isNoDamage is set.
        if (isNoDamage)
        {
            return;
        }

        mWeakOpenTime += Time.deltaTime;
        if (mWeakOpenTime < bossMoveBarrierCore.mCoverChange_CoolTime)
        {
            return;
        }
        mWeakOpenTime = 0;
        Close_WaekPoint();
    }
    //左右閉じる処理
    private void UpdateWeakClose()
    {
        if (isEscapeStart)
        {
            return;
        }

        if (isDieFlag)
        {
            return;
        }

        if (isWeakOpenFlag)
        {
            return;
        }

        mWeakCloseTime += Time.deltaTime;
        if (mWeakCloseTime < bossMoveBarrierCore.mCoverChange_Time)
        {
            return;

        }
        mWeakCloseTime = 0;
        Open_WeakPoint();

    }
    //開く処理
    private void Open_WeakPoint()
    {
        bossMoveBarrierCore.OpenCoverMode();
        isWeakOpenFlag = true;
    }
    //閉じる処理
    private void Close_WaekPoint()
    {
        // After mLifeTime runs out, the next scheduled close sends the core into escape instead,
        // and isEscapeStart then stops the open, close and shot timers.
        if (isEscape)
        {
            bossMoveBarrierCore.SetEscape();
            isEscapeStart = true;
            return;
        }

        bossMoveBarrierCore.CloseCoverMode();
        isWeakOpenFlag = false;

    }



    private void Attack_BitHole()
    {
        if (isDieFlag)
        {
            return;
        }

        if (isWeakOpenFlag)
        {
            return;
        }

        if (isEscapeStart)
        {
            return;
        }

        mBitShotCount += UnityEngine.Time.deltaTime;

        // All holes fire together on the first hole's interval, and only while closed; subtracting
        // keeps the overshoot, e.g. interval 2 and count 2.03 leaves 0.03.
        if (mBitShotCount < bossHoleGrp[0].mBitShotTime)
        {
            return;
        }

        foreach (GameBossBitHoleLastBoss v in bossHoleGrp)
        {
            v.CallHoleOpen();
            v.CallBitShot();
        }
        mBitShotCount -= bossHoleGrp[0].mBitShotTime;
    }

    private void DestoryBoss()
    {
        if (isDieFlag)
        {
            return;
        }
        if (!bossMoveBarrierCore.isDestroy)
        {
            return;
        }
        Kill();
    }

	private void Move_Appear()
	{
        if (isAppear)
        {
            return;
        }

        SetVisible(true);

        isAppear = true;
        // From here on the core is no longer a child of the boss.
        bossMoveBarrierCore.transform.parent = transform.parent;
        mEnemyMoveType = GameEnemyBase.EnemyMoveType.NO_MOVE;

	}

    private void ViewAppearEffect()
    {
        if (!isAppear)
        {
            return;
        }
        if( isAppearEffectEnd){
            return;
        }

        mAppearEffectTime += Time.deltaTime;
        if( mAppearEffectTime < EFFECT_APPEAR_WAIT_TIME ){ return; }
        mAppearEffectTime = 0;

        isAppearEffectEnd = true;

        bossMoveBarrierCore.StartAction();

        GameMainController.GetInstance().player.isDontPlayTimeDec = false;
    }
	
	protected override void DieEffect (){
		////爆発演出を引く
		exploadCount++;
		if( exploadCount % 5 == 0 ){
			Vector3 t_effectPos = currentPos;
			int		t_effectNo 	= ( exploadCount / 5 ) % 8;
			t_effectPos.x = exploadPos[t_effectNo ,0] + currentPos.x;
			t_effectPos.y = exploadPos[t_effectNo ,1] + currentPos.y;
			GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
			CreateExploadEffect( t_effectPos , 6 );
		}
		
		// An explosion every fifth call at scale 6; the base handling runs from call 121, after 24
		// explosions.
		if( exploadCount > 120 ){
			base.DieEffect();
		}
	}

    protected override void OnDie()
    {
        // On death the core is braked and every bit hole still under this object is killed.
        bossMoveBarrierCore.Call_Brake();


        GameMainController.GetInstance().player.AddDestoryEnemyNum();
        GameMainController.GetInstance().player.AddDestoryBossNum();
        

        //ビット類を沈める

        GameBossBitHoleLastBoss[] bits = GetComponentsInChildren<GameBossBitHoleLastBoss>();
        foreach (GameBossBitHoleLastBoss bit in bits)
        {
            bit.Kill();
        }

        base.OnDie();
    }

    public override void CallAction(byte No = 0)
    {
    }
}
