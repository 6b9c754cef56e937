/*
 * Runs a boss that slides down to a fixed line and then loops through three core states. In NOMAL
 * it waits out mActionTime and fires a volley of mShotNum arrows. In WEAK it waits until every
 * fired arrow ends, then breaks the core shields. In WAIT it swings sideways and fires its bit
 * holes, then repairs the shields and returns to NOMAL. OnMove drives all of this each frame once
 * the descent ends, and mShieldActionTime is the shared timer for the NOMAL and WAIT phases. When
 * mLifeTime runs out the boss flies off and is removed, and when no GameBossCore child remains it
 * is killed and plays a shaking, fading death.
 */
using UnityEngine;

public class GameBoss08 : GameEnemyBase {
    [SerializeField] private GameBossCore bossCore;
    /// <summary>
    /// Arrow slots. A volley uses the first mShotNum entries, so five are needed for the highest
    /// levels.
    /// </summary>
    [SerializeField] private GameBossArrowController[] bossArrow = new GameBossArrowController[5];

    [SerializeField] private tk2dSprite mBodeSprite;

    [SerializeField] private GameBossBitHole[] mBitHole;
    /// <summary>
    /// Stage levels at or above which a volley grows to four or five arrows. The five-arrow check
    /// runs first.
    /// </summary>
    [SerializeField] private byte mAttackShotFourLevel = 4;
    [SerializeField] private byte mAttackShotFiveLevel = 8;

    private enum CORE_ACTION_TIME_TYPE { //コアの開閉のタイミング
        NOMAL,
        WEAK,
        WAIT,
        SHOT, //撃ってる
    };

    private enum SIDE_MOVE_TYPE {
        LEFT,
        RIGHT,
    };

    private const float BASE_LINE_Y = 700f;
    private const float ESCAPE_LINE_Y = 1200f;
    const float MOVE_WIDTH = 200f;

    SIDE_MOVE_TYPE mSideMoveType;
    CORE_ACTION_TIME_TYPE mCoreActionTimeType;
    float diePosX;
    int shakeCount;
    float alpha = 1.0f;
    /// <summary>
    /// Horizontal shake offsets for DieEffect. The index is taken modulo 6, so the cycle runs
    /// through the first six entries.
    /// </summary>
    int[] shakeOfsPos = { 0, 10, 20, 10, 0, -10, -20, -10 };
    /// <summary>
    /// Explosion offsets from the boss position, taken in turn on every third DieEffect call.
    /// </summary>
    int[,] exploadPos = new int[,]{
		{120, 90}, {-60, -90}, {-120, -30}, { 60, 30},
		{ 90, -120}, {-30, 120},{ -90,  60},{ 30, -60}
	};

    bool isAppear;
    bool isEscapeFlag;
    bool isEscapeDestoryFlag;
    float mEscapeMoveTime;

    /// <summary>
    /// Counts up to mActionTime in NOMAL and up to repopTimeMax in WAIT. It is reset to 0 or -1 on
    /// each state change.
    /// </summary>
    float mShieldActionTime;

    int mBossLevel = 1;
    /// <summary>
    /// Advances only while the core is in WAIT.
    /// </summary>
    float mBitShotTimer;

    float mReShotTime = 1f;
    int mShotNum = 3;

    protected override void OnInit() {
        isBossFlag = true;
        isNoDamage = true;
        mEnemyType = EnemyType.BOSS;
        baseColor = Color.white;
        currentPos.x = 320.0f;
        currentPos.y = 1400.0f;
        currentPos.z = 1.0f;

        mBossLevel = GameMainController.GetInstance().stage.StageLv;
        if( mBossLevel >= mAttackShotFiveLevel ) {
            mShotNum = 5;
        } else if( mBossLevel >= mAttackShotFourLevel ) {
            mShotNum = 4;
        } else {
            mShotNum = 3;
        }
        // Example with the default thresholds: level 6 gives 4 arrows and mReShotTime 3 / 4 = 0.75
        // s.
        mReShotTime = 3.0f / mShotNum;

        // Only arrow 0 starts ready. The others wait until OnUpdate_NomalMode repops them behind
        // it.
        for( int i = 0; i < bossArrow.Length; i++ ) {
            if( i != 0 ) {
                bossArrow[ i ].SetRepopWait(); //弾を待機させておく
            }
            bossArrow[ i ].SetSpeed( this.moveSpeed );
            bossArrow[ i ].SetRepopSpeed( mReShotTime );
        }

        // Pairs with the level check in OnUpdate_BitShot, which fires only hole 0 below level 5.
        if( mBossLevel < 5 ) {
            Vector3 pos = mBitHole[ 0 ].transform.localPosition;
            pos.x = 0;
            mBitHole[ 0 ].transform.localPosition = pos; //一個にしてるのに他のビット登場場所に置いてると変なのでここに持ってくる
            mBitHole[ 0 ].mFallType = GameBossBitHole.FALL_TYPE.RANDAM;
        }
    }

    protected override void OnMove() {
        base.OnMove();
        Move_Appear();

        // Until the descent ends, none of the attack, lifetime or escape logic runs.
        if( !isAppear ) {
            return;
        }
        OnUpdate_BitShot();
        OnUpdate_MoveControl();
        CheckLifeTime();
        MoveEscape();
        DestoryEscapeBoss();
        DestoryBoss();
    }

    void OnUpdate_BitShot() {
        if( this.isDieFlag ) {
            return;
        }
        if( isEscapeFlag ) {
            return;
        }
        if( this.mCoreActionTimeType != CORE_ACTION_TIME_TYPE.WAIT ) {
            return;
        }
        this.mBitShotTimer += Time.deltaTime;
        // Returns unless the timer has passed every hole's mBitShotTime, so the slowest hole sets
        // the pace for all of them.
        foreach( var bit in mBitHole ) {
            if( mBitShotTimer < bit.mBitShotTime ) {
                return;
            }
        }
        this.mBitShotTimer = 0f;
        for( int i = 0; i < mBitHole.Length; i++ ) {
            if( mBossLevel < 5 && i > 0 ) {
                continue;
            }
            mBitHole[ i ].CallBitShot( false );
        }
    }

    void DestoryEscapeBoss() {
        if( !isEscapeDestoryFlag ) {
            return;
        }
        // Reports the end to the main controller and removes the object directly, with no death
        // effect.
        GameMainController.GetInstance().BossDestory( false );
        Destroy( this.gameObject );
    }

    void MoveEscape() {
        if( !isEscapeFlag ) {
            return;
        }
        if( isDieFlag ) {
            return;
        }
        // Escape pauses while the core is open and resumes afterwards, because the escape timer
        // only grows outside WEAK.
        if( mCoreActionTimeType == CORE_ACTION_TIME_TYPE.WEAK ) {
            return;
        }
        mEscapeMoveTime += Time.deltaTime;
        // y is recomputed from BASE_LINE_Y rather than added to, rising 500 per second. After 1 s
        // of escape time y reaches 1200 and the boss is flagged for removal.
        this.currentPos.y = BASE_LINE_Y + ( 500.0f * mEscapeMoveTime );

        if( this.currentPos.y < ESCAPE_LINE_Y ) {
            return;
        }
        isEscapeDestoryFlag = true;
    }

    void CheckLifeTime() {
        if( isDieFlag ) {
            return;
        }
        if( isEscapeFlag ) {
            return;
        }
        // Counts down only after the descent and stops once escape starts. At zero the boss
        // switches to escaping.
        this.mLifeTime -= Time.deltaTime;
        if( mLifeTime > 0f ) {
            return;
        }
        isEscapeFlag = true;

    }

    protected override void PlayDamageEffect() {
        if( !isDamageEffect ) {
            return;
        }
        // Red tint: green and blue are zeroed on a copy of baseColor and applied to the body
        // sprite only.
        if( isDamageColorEffect ) {
            Color baseColor = this.baseColor;
            baseColor.g = 0;
            baseColor.b = 0;
            mBodeSprite.color = baseColor;
        } else {
            mBodeSprite.color = this.baseColor;
        }
        base.PlayDamageEffect();
    }

    const float MOVE_SPEED = 40f;

    void Move_Appear() {
        if( isAppear ) {
            return;
        }
        // MOVE_SPEED / 0.1 gives 400 units per second, so the 700-unit drop from 1400 takes about
        // 1.75 s.
        float posy = this.currentPos.y - ( ( MOVE_SPEED * Time.deltaTime ) / 0.1f );

        if( posy <= BASE_LINE_Y ) {
            posy = BASE_LINE_Y;
            isAppear = true;
            // Lets the player's time decrease resume once the boss is in place.
            GameMainController.GetInstance().player.isDontPlayTimeDec = false;
        }
        this.currentPos.y = posy;
        this.currentPos.x = 320f;
    }

    void DestoryBoss() {
        if( isDieFlag ) {
            return;
        }
        // The boss dies only when no GameBossCore is left among its children. This local array
        // shadows the bossCore field.
        GameBossCore[] bossCore = this.transform.GetComponentsInChildren<GameBossCore>();
        if( bossCore.Length >= 1 ) {
            return;
        }

        GameBonusScoreController.Instance().AddSet_Bonus_DestoryMiddleBoss();

        // Every arrow is stopped so that no volley carries on after the kill.
        foreach( var arrow in this.bossArrow ) {
            arrow.SetStop( true );
        }
        Kill();
    }

    protected override void OnDie() {
        GameMainController.GetInstance().player.AddDestoryEnemyNum();
        GameMainController.GetInstance().player.AddDestoryBossNum();
        diePosX = this.currentPos.x;
        base.OnDie();
    }

    protected override void DieEffect() {
        this.shakeCount += 1;
        // The offset is always added to diePosX, so the boss jitters around where it died.
        // Example: shakeCount 3 gives offset 10 and explosion index 1, which is (-60, -90).
        int shakerate = shakeOfsPos[ this.shakeCount % 6 ];
        this.currentPos.x = diePosX + shakerate;

        if( this.shakeCount % 3 == 0 ) {
            Vector3 pos = currentPos;
            int index = ( shakeCount / 3 ) % 8;

            pos.x = exploadPos[ index, 0 ] + currentPos.x;
            pos.y = exploadPos[ index, 1 ] + currentPos.y;

            GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.BOSS_DESTORY );
            CreateExploadEffect( pos, 5 );
        }

        // Fades at 0.5 per second, so about 2 s after death every child sprite is transparent and
        // the base death handling runs.
        this.alpha -= Time.deltaTime * 0.5f;

        if( this.alpha <= 0f ) {
            this.alpha = 0f;
        }

        Color alphaColor = Color.white;
        alphaColor.a = this.alpha;
        tk2dSprite[] tk2d = GetComponentsInChildren<tk2dSprite>();
        foreach( tk2dSprite tk in tk2d ) {
            tk.color = alphaColor;
        }

        if( this.alpha <= 0f ) {
            base.DieEffect();
        }
    }

    void OnUpdate_MoveControl() {
        if( this.isDieFlag ) {
            return;
        }
        // Each handler acts on the state left by the one before it, so a change from NOMAL to WEAK
        // or from WEAK to WAIT is handled in the same frame.
        OnUpdate_NomalMode();
        OnUpdate_Weak();
        OnUpdate_ShiledRepopWaitTime();
    }

    // シールド展開処理
    void OnUpdate_NomalMode() {
        if( this.mCoreActionTimeType == CORE_ACTION_TIME_TYPE.NOMAL ) {
            mShieldActionTime += Time.deltaTime;
            if( mShieldActionTime >= mActionTime ) {
                if( !isEscapeFlag ) {
                    // Every arrow in the volley takes arrow 0's current angle. Arrows 1 onward are
                    // queued at (i-1) * mReShotTime; with 4 shots at 0.75 s they repop at 0, 0.75
                    // and 1.5 s.
                    float firstAngle = bossArrow[ 0 ].GetKakudo();
                    bossArrow[ 0 ].SetShot();
                    for( int i = 1; i < mShotNum; i++ ) {
                        bossArrow[ i ].SetKakudo( firstAngle );
                        bossArrow[ i ].SetRepop( ( i - 1 ) * mReShotTime, true );
                    }
                    this.mCoreActionTimeType = CORE_ACTION_TIME_TYPE.WEAK;
                } else {
                    // While escaping no volley is fired and the core goes straight to WAIT.
                    mCoreActionTimeType = CORE_ACTION_TIME_TYPE.WAIT;
                }
                mShieldActionTime = 0f;
            }
        }
    }

    void OnUpdate_Weak() {
        if( this.mCoreActionTimeType != CORE_ACTION_TIME_TYPE.WEAK ) {
            return;
        }
        // The core opens only after every arrow of this volley reports that its shot has ended.
        for( int i = 0; i < mShotNum; i++ ) {
            if( !bossArrow[ i ].CheckShotEnd() ) {
                return;
            }
        }
        mShieldActionTime = 0f;
        this.mCoreActionTimeType = CORE_ACTION_TIME_TYPE.WAIT;
        bossCore.ShieldAllBreak();
        mBodeSprite.SetSprite( "st03_1_m02_boss" );
        // The integer overload of Range excludes 2, so only 0 or 1 is cast.
        mSideMoveType = ( SIDE_MOVE_TYPE ) ( 0 + UnityEngine.Random.Range( 0, 2 ) );  // ランダムで左右決定
    }

    void OnUpdate_ShiledRepopWaitTime() {
        if( this.mCoreActionTimeType != CORE_ACTION_TIME_TYPE.WAIT ) {
            return;
        }

        mShieldActionTime += Time.deltaTime;
        float timeRate = mShieldActionTime / this.repopTimeMax;
        if( timeRate >= 1f ) {
            timeRate = 1f;
        }
        // Maps the WAIT period onto one 0–360 sweep.
        float angle = ( timeRate * 360f );
        float moveX = 0;

        // In the first quarter the boss swings out along a sine curve to MOVE_WIDTH, and in the
        // last quarter it swings back. In between, x is left alone, so it holds the far point.
        // Example: rate 0.125 gives angle 45 and moveX ≈ 141, so x ≈ 461 (right) or 179 (left);
        // rate 0.875 gives 200 - 141 = 59.
        if( angle >= 270 ) {
            angle -= 270;
            moveX = MOVE_WIDTH - Mathf.Sin( angle * Mathf.PI / 180 ) * MOVE_WIDTH;
        } else if( angle <= 90 ) {
            moveX = Mathf.Sin( angle * Mathf.PI / 180 ) * MOVE_WIDTH;
        }
        if( timeRate <= 0.25f || timeRate >= 0.75f ) {
            if( mSideMoveType == SIDE_MOVE_TYPE.LEFT ) {
                moveX = -1 * moveX;
            }
            this.currentPos.x = 320f + moveX;
        }
        // Arrow 0 is re-armed, the shields are repaired and NOMAL restarts. The -1 start makes the
        // next NOMAL phase last one second longer.
        if( mShieldActionTime >= this.repopTimeMax ) {
            bossArrow[ 0 ].SetRepop( 0f, false );
            mShieldActionTime = -1f;
            this.mCoreActionTimeType = CORE_ACTION_TIME_TYPE.NOMAL;
            mBodeSprite.SetSprite( "st03_1_m01_boss" );
            bossCore.ShieldRepair();
        }
    }
}
