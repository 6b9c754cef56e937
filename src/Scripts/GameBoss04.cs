/*
 * Runs a two-armed boss that drops onto its start line, attacks with its arms, and exposes its
 * cores once the shield on its body is broken. OnMove calls every step each frame in a fixed
 * order, and each step guards itself with the appear, die and escape flags. A break seen by
 * OnUpdate_ShieldGage starts OnUpdate_ShieldMove, whose end sets mWeakOpenFlag; Check_WeakClose
 * then raises mWeakCloseFlag after repopTimeMax, the next attack sends every arm REPAIR_UP, and
 * CloseWeak restores the shield, position and cores and clears that flag. The boss dies when no
 * active GameBossCore is left in its hierarchy, and leaves upward once its life timer has run out
 * and both arms are idle.
 */
using UnityEngine;

///////////////////////////////////
//GameBoss04
//
//
public class GameBoss04 : GameEnemyBase
{
    /// <summary>
    /// 出現するときはこの座標のみ
    /// </summary>
    const float BASE_SHIELD_POS_Y = -60.0f;

    //シールド壊れるときはこの座標のみ
    const float TAG_SHIELD_POS_Y = 49.0f;

    //破壊弱点開放時はこの座標のみ
    const float TAG_BREAK_POS_Y = 720.0f;

    /// <summary>
    /// 開始の位置
    /// </summary>
    const float START_BASE_POS_Y = 778.0f;

    /// <summary>
    /// 出現エフェクト時間
    /// </summary>
    const float APPEAR_EFFECT_TIME = 3.0f;

//******************************************************
//
//  変数宣言
//
//******************************************************

    //腕にの動作設定
    enum ATTACK_ARM_TYPE
    {
        /// <summary>
        /// DOUBLE, LEFT and RIGHT must stay consecutive in this order, because OnUpdate_Attack
        /// computes DOUBLE + index into actRateAry.
        /// </summary>
        DOUBLE = 0,
        LEFT,
        RIGHT
    };

    // ボスパーツ
    [SerializeField]
    private GameBossCore[] bossCore = new GameBossCore[2];

    //ボスの腕
    [SerializeField]
    private GameBossBigArm[] bossArm = new GameBossBigArm[2];

    //ボスのシールド
    [SerializeField]
    private GameBossShield bossShield = null;

    //ボスのパーツ
    [SerializeField]
    private tk2dSprite bossShiledSprite = null;
    [SerializeField]
    private tk2dSlicedSprite bossShieldGage = null;
    [SerializeField]
    private tk2dSprite[] objSprite = null;

    //行動のレートテーブル
    readonly int[] actRateAry = new int[]
    {
         40, 70, 100
    };

    //ボスの色情報
    private float alpha = 1.0f;

    //ボスの揺れるタイプ
    private readonly int[] shakeOfsPos = new int[]
    {
        0, 10, 20, 10, 0, -10, -20, -10
    };

    //ボスの爆発
    private readonly int[,] exploadPos = new int[,]
    {
        { 120, 90 }, { -60, -90 }, { -120, -30 }, { 60, 30 },
        { 90, -120 }, { -30,  120 }, { -90,  60 }, { 30, -60 },
    };


    //出現フラグ
    private bool isAppear = false;

    //出現エフェクトのフラグ
    private bool isAppearEffectEnd = false;

    //今の攻撃の腕フラグ
    private ATTACK_ARM_TYPE mAttackArmType = ATTACK_ARM_TYPE.DOUBLE;

    //出現エフェクトの時間
    float mAppearEffectTime = 0.0f;

    //死亡した時のX座標
    float diePosX = 0.0f;

    //揺れタイプの現在地
    int shakeCount = 0;

    //現在のシールドの値
    int shieldHp = 0;
    /// <summary>
    /// shieldMax keeps the shield's starting hp, which OnUpdate_ShieldGage divides by to scale the
    /// gauge.
    /// </summary>
    int shieldMax = 0;

    //シールドの移動フラグ
    bool isShieldMoveFlag = false;

    //シールドの移動の時間
    float shieldMoveTime = 0.0f;

    //シールド破壊エフェクト
    int shieldShakeCount = 0;

    //振動のX座標
    float shieldShakeWidth = -20.0f;

    //シールド破壊後の爆発演出が終わるまでウェイト時間
    float shieldDestoryEffectWait = 0.0f;


    //揺れフラグ
    protected bool isShakeFlag = false;

    //揺れ時間
    protected float mShakeTime = 0.0f;

    //揺れ時間の最大値
    protected float mShakeTimeMax = 0.0f;

    //揺れ幅
    protected float mShakeWidth = 0.0f;

    //揺れカウンタ
    protected int mShakeCount = 0;

    //今のＹ座標
    protected float nowPosY = 0.0f;

    //弱点フラグ
    protected bool mWeakOpenFlag = false;
    /// <summary>
    /// mWeakCloseFlag is raised by Check_WeakClose and cleared by CloseWeak; while it is set, every
    /// arm is sent REPAIR_UP.
    /// </summary>
    protected bool mWeakCloseFlag = false;
    /// <summary>
    /// Seconds the weak point has been open, compared with repopTimeMax.
    /// </summary>
    protected float mWeakCloseTime = 0.0f;


    //脱出のフラグ
    private bool isEscape = false;

    //脱出用破壊フラグ
    private bool isEscapeDestoryFlag = false;



    //------------------------------
 	//  初期化
 	//------------------------------
    protected override void OnInit()
    {
        //エネミータイプ
        mEnemyType = EnemyType.BOSS;

        //開始座標
        currentPos.x = 320.0f;
        currentPos.y = 1400.0f;

        //シールド情報
        shieldHp = bossShield.hp;
        // The current and maximum gauge values both start from the shield's hp.
        shieldMax = bossShield.hp;

        //腕の初期設定
        foreach(GameBossBigArm arm in bossArm)
        {
            // Each arm's base speed is the boss's moveSpeed.
            arm.baseSpeed = this.moveSpeed;
        }
    }


	//------------------------------
 	//  移動
 	//------------------------------
    protected override void OnMove()
    {
        // The shake runs before base.OnMove, which itself runs only after the entrance and its
        // effect; the remaining steps run every frame and return on their own.
        MoveAppear();
        View_AppearEffect();
        OnUpdate_Shake();

        //出現後＆出現エフェクト後なら通常処理
        if (isAppear && isAppearEffectEnd)
        {
            base.OnMove();
        }

        DestoryBoss();
        OnUpdate_ShieldGage();
        CheckEscape();
        OnUpdate_Attack();
        // OnEscape raises the destroy flag once the boss passes y 1100, and OnEscapeDestory,
        // called last, removes the boss in that same frame.
        OnEscape();
        OnUpdate_ShieldMove();
        Check_WeakClose();
        OnEscapeDestory();
    }

    //脱走用の破壊が飛んでいる時
    private void OnEscapeDestory()
    {
        //フラグが立ってないなら抜ける
        if (!isEscapeDestoryFlag)
        {
            return;
        }

        //死亡時なら抜ける
        if (isDieFlag)
        {
            return;
        }

        //自分を消す
        GameMainController.GetInstance().BossDestory(true);
        // Reports the escape with true before destroying the object.
        Destroy(this.gameObject);

    }

    //脱走の移動
    private void OnEscape()
    {
        //自分を脱走用削除用のフラグでしたら抜ける
        if (isEscapeDestoryFlag)
        {
            return;
        }

        //脱出中でない場合は抜ける
        if (!isEscape)
        {
            return;
        }

        //死亡時なら抜ける
        if (isDieFlag)
        {
            return;
        }

        //後ろに下げて行く
        currentPos.y += Time.deltaTime * this.moveSpeed / 0.1f * 2.0f;

        // Rises at moveSpeed * 20 units per second; from 778 it must climb past 1100, which takes
        // about 3.2 seconds with moveSpeed 5.
        if (currentPos.y < 1100.0f)
        {
            return;
        }

        isEscapeDestoryFlag = true;
    }

    //脱走チェック
    private void CheckEscape()
    {
        //脱出中なら抜ける
        if (isEscape)
        {
            return;
        }

        //死亡時なら抜ける
        if (isDieFlag)
        {
            return;
        }

        //出現してないならまだ抜ける
        if (!isAppear)
        {
            return;
        }

        //時間が残ってる場合はまだ抜ける
        mLifeTime -= Time.deltaTime;
        // The timer runs from arrival, including during the appear effect.
        if (mLifeTime > 0.0f)
        {
            return;
        }

        //腕の動作が終わるまで抜ける
        foreach (GameBossBigArm arm in bossArm)
        {
            // An expired timer waits until both arms are idle, so that a running attack finishes
            // first.
            if (arm.mMoveType != GameBossBigArm.MOVE_TYPE.NONE)
            {
                return;
            }
        }

        //脱走のフラグを立てる
        isRouteOutFlag = true;
        // isRouteOutFlag is set alongside isEscape, while MoveObject_RouteOut is overridden empty,
        // so leaving the route triggers none of the base handling.
        isEscape = true;
    }

    //弱点を閉じる
    public void CloseWeak()
    {
        //シールドを閉じる
        bossShiledSprite.SetSprite("st02_1_01_boss");
        // The body snaps back to the center and START_BASE_POS_Y, and nowPosY is reset so that the
        // shake centres on the same height.
        currentPos.x = 320.0f;
        currentPos.y = START_BASE_POS_Y;
        nowPosY = START_BASE_POS_Y;
        // The shield returns to its base offset with the gauge visible, full hp and damage
        // re-enabled.
        bossShield.currentPos.y = BASE_SHIELD_POS_Y;
        bossShieldGage.gameObject.SetActive(true);
        bossShield.RepairShield();
        bossShield.UnlockNoDamageMode();

        //コアを閉じる
        foreach (GameBossCore bossCore in bossCore)
        {
            bossCore.ShieldRepair();
        }

        // Clearing the flag lets OnUpdate_Attack choose normal attacks again.
        mWeakCloseFlag = false;
    }
    
    //弱点を閉じる処理
    private void Check_WeakClose()
    {
        //弱点が開いていなければ終わり
        if (!mWeakOpenFlag)
        {
            return;
        }

        //時間加算
        mWeakCloseTime += Time.deltaTime;

        //弱点を閉じる時間にあっていなければ抜ける
        if (mWeakCloseTime < repopTimeMax)
        {
            // The weak point stays open for repopTimeMax seconds.
            return;
        }

        // The closing flag is raised and the open flag cleared together, so attack type 3 drops
        // out of the draw.
        mWeakCloseFlag = true;
        mWeakCloseTime = 0.0f;

        //弱点を開いていないようにする
        mWeakOpenFlag = false;
    }

    //腕の攻撃
    void OnUpdate_Attack()
    {
        //出現演出中は抜ける
        if (!isAppearEffectEnd)
        {
            return;
        }

        //死亡中ならぬける
        if (isDieFlag == true)
        {
            return;
        }

        //脱出フラグが立ってたらぬける
        if (isEscape)
        {
            return;
        }

        //腕の動作が終わるまで抜ける
        foreach (GameBossBigArm arm in bossArm)
        {
            // A new attack is chosen only once both arms are back to NONE.
            if (arm.mMoveType != GameBossBigArm.MOVE_TYPE.NONE)
            {
                return;
            }
        }


        //右腕が先か左腕が先のフラグ
        bool isRightStart = false;
        // Random.Range(0, 2) gives 0 or 1, so each side starts first half of the time.
        if(Random.Range(0,2) == 1)
        {
            isRightStart = true;
        }

        //攻撃タイプを決める
        int movePatternCount = 3;
        // Attack type 3 is in the draw only while the weak point is open: types 0-2 normally, 0-3
        // then.
        if (mWeakOpenFlag) { movePatternCount = 4; }
        int attackType = UnityEngine.Random.Range(0, movePatternCount);

        //攻撃腕の割り当て
        int rand = Random.Range(0, 100);
        mAttackArmType = ATTACK_ARM_TYPE.DOUBLE;
        bool isGoRight = false;
        // Every arm's delay starts from mActionTime.
        float addTime = mActionTime;;

        //レートで割り当てる
        for (int count=0; count < actRateAry.Length; ++count)
        {
            //レートにあっていなければ
            if (rand >= actRateAry[count])
            {
                // rand 0-39 keeps DOUBLE, 40-69 gives LEFT and 70-99 gives RIGHT, a 40/30/30
                // split; for example, rand 55 fails 40, passes 70 at index 1, and becomes LEFT.
                continue;
            }

            //腕の決定
            mAttackArmType = ATTACK_ARM_TYPE.DOUBLE + count;

            break;
        }
         
        //右攻撃の時
        if(mAttackArmType == ATTACK_ARM_TYPE.RIGHT)
        {
            isGoRight = true;
        }

        //腕に命令を下す
        foreach (GameBossBigArm arm in bossArm)
        {
            //弱点が開放中なら
            if (mWeakCloseFlag)
            {
                // While the weak point is closing, every arm repairs and the drawn attack is
                // ignored.
                arm.SetPlayMove(GameBossBigArm.MOVE_TYPE.REPAIR_UP, addTime, bossShake: false);
                continue;
            }

            //段々降ろす攻撃なら
            if(attackType == 3)
            {
                // Type 3 sends both arms whichever arm was drawn.
                arm.SetPlayMove(
                    GameBossBigArm.MOVE_TYPE.FALL_DUBLE_DIRECT_DOWN_PRE, 
                    addTime, bossShake: false);
                continue;
            }

            //片腕だけの攻撃なら攻撃しない方の腕を飛ばす
            if (mAttackArmType != ATTACK_ARM_TYPE.DOUBLE)
            {
                // For a single-arm attack, isGoRight flips for each arm and the arm for which it
                // becomes true is skipped. With RIGHT the first array element attacks and the
                // second is skipped, and with LEFT the reverse. isRightStart is forced true, so
                // the attacking arm gets no extra delay.
                isRightStart = true;
                isGoRight = !isGoRight;
                if(isGoRight)
                {
                    continue;
                }
            }

                
            //攻撃切り替え
            switch (attackType)
            {
                //中央揃え/両腕同時に落とす
                case 0:
                    //両腕ならば
                    if (mAttackArmType == ATTACK_ARM_TYPE.DOUBLE)
                    {
                        // Only a two-arm CENTER attack shakes the boss.
                        arm.SetPlayMove(GameBossBigArm.MOVE_TYPE.CENTER, addTime, bossShake: true);
                    }
                    else   //左右のどちらかならば
                    {
                        arm.SetPlayMove(GameBossBigArm.MOVE_TYPE.CENTER, addTime, bossShake: false);
                    }
                    break;

                //下まで降ろして戻す
                case 1:
                    //後から動く腕は待たせる
                    float addWait = 2.0f;
                    // In types 1 and 2, the arm marked by isRightStart goes at once and the other
                    // waits 2 seconds more; with mActionTime 1 and isRightStart false, the first
                    // arm waits 3 seconds and the second 1.
                    if (isRightStart)
                    {
                        addWait = 0.0f;
                    }
                    addWait += addTime;
                    arm.SetPlayMove(GameBossBigArm.MOVE_TYPE.FALL_DOWN, addWait, bossShake: false);
                    break;

                //下まで降ろして横に行って戻す
                case 2:
                    //後から動く腕は待たせる
                    float setWait = 2.0f;
                    if (isRightStart)
                    {
                        setWait = 0.0f;
                    }
                    setWait += addTime;
                    arm.SetPlayMove(GameBossBigArm.MOVE_TYPE.FALL_DIRECT_DOWN_PRE, setWait, bossShake: false);
                    break;
            }

            //先に動く腕のフラグ反転
            isRightStart = !isRightStart;
        }
    }

    //シールド体力ゲージの移動
    void OnUpdate_ShieldGage()
    {
        //出現中は抜ける
        if (!isAppearEffectEnd)
        {
            return;
        }

        //死亡中ならぬける
        if (isDieFlag == true)
        {
            return;
        }

        //同じ体力ならぬける
        if (shieldHp == bossShield.hp)
        {
            // Work happens only on frames when the shield's hp has changed.
            return;
        }

        //体力同期
        shieldHp = bossShield.hp;

        // The gauge grows as the shield weakens: height is 128 + 342 * (1 - rate), so full hp
        // gives 128, half gives 299 and empty gives 470, and negative hp is clamped to rate 0.
        float rate = (float)shieldHp / (float)shieldMax;
        if(rate < 0.0f)
        {
            rate = 0.0f;
        }

        //ゲージを動かす
        Vector2 a = bossShieldGage.dimensions;
        a.y = 128.0f + 342.0f * (1.0f - rate);
        bossShieldGage.dimensions = a;

        //シールドが無くならなければ抜ける
        if (!bossShield.CheckShieldDestory())
        {
            // From here the shield is broken: it is locked, the gauge is hidden, the sprite is
            // switched, and the body moves after a one-second wait.
            return;
        }

        //シールドロック
        bossShield.LockNoDamageMode();

        //ゲージを消す
        bossShieldGage.gameObject.SetActive(false);

        //貫通エフェクト出す
        bossShiledSprite.SetSprite("st02_1_04_boss");

        //SE
        GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);

        //破壊演出終わるまでウェイト
        shieldDestoryEffectWait = 1.0f;

        //シールド移動フラグ
        isShieldMoveFlag = true;

        //コアのシールドも割っておく
        foreach (GameBossCore bossCore in bossCore)
        {
            //シールドを破壊しておく
            bossCore.ShieldAllBreak();
        }

        //爆発エフェクト生成
        int createCount = 8;
        // Eight explosions, one for each exploadPos row, appear around the body at once.
        for (int count = 0; count < createCount; ++count)
        {
            //爆発生成
            Vector3 pos = currentPos;
            pos.x = exploadPos[count, 0] + currentPos.x;
            pos.y = exploadPos[count, 1] + currentPos.y;
            CreateExploadEffect(pos, 5);
        }
    }

    //シールドの移動
    void OnUpdate_ShieldMove()
    {
        //シールド移動フラグが立っていなければ抜ける
        if (!isShieldMoveFlag)
        {
            return;
        }

        //破壊演出が終わったかな？
        if (shieldDestoryEffectWait > 0.0f)
        {
            // Waits out the one-second destruction effect before moving.
            shieldDestoryEffectWait -= Time.deltaTime;
            return;
        }

        //移動経過を進める
        shieldMoveTime += Time.deltaTime;

        //移動経過を時間で割る（0.0f〜1.0f）
        float moveRate = shieldMoveTime / 1.0f;
        // The move lasts one second, and moveRate is the elapsed time clamped to 1.
        if (moveRate >= 1.0f) { moveRate = 1.0f; }

        //目標Y座標
        float setPosY = START_BASE_POS_Y + (TAG_BREAK_POS_Y - START_BASE_POS_Y) * moveRate;
        // The body slides from 778 down to 720 and the shield from -60 to 49; at moveRate 0.5 they
        // are at 749 and -5.5.
        currentPos.y = setPosY;
        currentPos.x = 320.0f + shieldShakeWidth;
        nowPosY = setPosY;

        //目標Y座標
        float setShieldPosY = BASE_SHIELD_POS_Y + (TAG_SHIELD_POS_Y - BASE_SHIELD_POS_Y) * moveRate;
        bossShield.currentPos.y = setShieldPosY;
        bossShield.currentPos.x = shieldShakeWidth;
        // The x offset flips sign every frame, so body and shield jitter 20 units to either side.
        shieldShakeWidth = shieldShakeWidth * -1.0f;

        //爆発SE
        if (shieldShakeCount % 5 == 0)
        {
            // Sound plays every fifth frame of the move, starting with the first.
            GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
        }
        shieldShakeCount++;


        //移動時間を超えていなければ抜ける
        if (shieldMoveTime < 1.0f)
        {
            return;
        }
        // Counters and the shield's x are reset so that a later break starts fresh.
        shieldShakeCount = 0;
        bossShield.currentPos.x = 0.0f;
        shieldMoveTime = 0.0f;
        isShieldMoveFlag = false;


        //移動が終わったのでシールド破壊を弱点解放
        mWeakOpenFlag = true;
    }

    //ボスの破壊
    private void DestoryBoss()
    {
        //死亡中ならぬける
        if (isDieFlag == true)
        {
            return;
        }

        //関節部品が残ってればぬける
        GameBossCore[] al = transform.GetComponentsInChildren<GameBossCore>();
        // GetComponentsInChildren without includeInactive returns only active components, so the
        // boss dies once no active GameBossCore remains on it or its children.
        if (al.Length >= 1)
        {
            return;
        }

        Kill();
    }

    /// <summary>
    /// 移動ライン外に出た場合の処理
    /// </summary>
    protected override void MoveObject_RouteOut()
    {
        //脱走スイッチでは、移動ライン外脱出での処理はさせないようにする
    }

    //-----------------------------
    /// <summary>
    /// 死亡時
    /// </summary>
    /// <remarks>
    /// 死亡（爆発）エフェクトへ
    /// </remarks>
    //-----------------------------
    protected override void OnDie()
    {
        //プレイヤーに伝達
        GameMainController.GetInstance().player.AddDestoryEnemyNum();

        //ボスカウンターを増やす
        GameMainController.GetInstance().player.AddDestoryBossNum();

        //その時のＸ座標
        diePosX = currentPos.x;

        //腕の移動を止める
        foreach(GameBossBigArm bboss in bossArm)
        {
            // Arms are stopped so they stay in place during the death effect.
            bboss.isStop = true;
        }

        //死亡時処理
        base.OnDie();
    }

	//-----------------------------
    /// <summary>
    /// 死亡エフェクト処理
    /// </summary>
    /// <remarks>
    /// 死亡（爆発）エフェクト
    /// </remarks>
    //-----------------------------
    protected override void DieEffect()
    {
        //死亡領域カウンターアップ
        shakeCount++;
        // Jitter is centred on the x stored in OnDie, cycling through the first six shakeOfsPos
        // entries.
        int moveOfs = shakeOfsPos[shakeCount % 6];
        currentPos.x = diePosX + moveOfs;

        //爆発生成
        if (shakeCount % 5 == 0)
        {
            //爆発生成
            Vector3 pos = currentPos;
            // Every fifth frame brings one explosion and a sound; the row is (shakeCount / 5) % 8,
            // so shakeCount 15 uses row 3, offset (60, 30).
            int index = ((shakeCount) / 5) % 8;
            pos.x = exploadPos[index, 0] + currentPos.x;
            pos.y = exploadPos[index, 1] + currentPos.y;

            GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
            CreateExploadEffect(pos, 6);
        }

        //下げて行く
        alpha -= Time.deltaTime * 0.25f;
        // Fades at 0.25 per second, about four seconds in all.
        if (alpha <= 0.0f)
        {
            alpha = 0.0f;
        }


        Color setColor = Color.white;
        setColor.a = alpha;

        // 描画を変更
        foreach (tk2dSprite sp in objSprite)
        {
            // Only the sprites listed in objSprite fade.
            sp.color = setColor;
        }

        // The death effect ends only at full transparency.
        if (alpha <= 0.0f)
        {
            //死亡エフェクトを終了
            base.DieEffect();
        }
    }


    //出現状態
    //上から降りてくる
    private void MoveAppear()
    {
        //出現済みならば抜ける
        if (isAppear)
        {
            return;
        }

        //Visibleをオン
        SetVisible(true);

        //移動を実行
        float moveY = currentPos.y;
        // Falls 1500 units per second (30 / 0.02), so the 622 units from 1400 to 778 take about
        // 0.41 seconds.
        moveY -= 30.0f * Time.deltaTime / 0.02f;
        if (moveY <= START_BASE_POS_Y)
        {
            moveY = START_BASE_POS_Y;
            // Arrival shakes the screen, plays a sound and starts each arm's opening move.
            isAppear = true;

            //画面を揺らす
            GameMainController.GetInstance().SetShake(10.0f, 0.5f);

            //爆発SE
            GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);

            //腕を上げてから動作開始
            foreach (GameBossBigArm bossArm in bossArm)
            {
                //基本的な移動動作
                bossArm.SetPlay_StartMove();
            }
        }
        currentPos.y = moveY;
        // nowPosY tracks the resting y so that OnUpdate_Shake shakes around it.
        nowPosY = moveY;
    }

    //出現時のエフェクト
    private void View_AppearEffect()
    {
        // 出現してない時は抜ける
        if(!isAppear)
        {
            return;
        }

        // 出現エフェクトが終わってる時は抜ける
        if (isAppearEffectEnd)
        {
            return;
        }

        //演出時間用の時間を進める
        mAppearEffectTime += Time.deltaTime;

        //作成時間がまだならば抜ける
        if(mAppearEffectTime < APPEAR_EFFECT_TIME)
        {
            // Three seconds after arrival, both arms start CENTER with shaking, the shield becomes
            // damageable, and the core covers start moving.
            return;
        }
        mAppearEffectTime = 0.0f;
        isAppearEffectEnd = true;

        //腕を左右交互から開始
        foreach(GameBossBigArm bossArm in bossArm)
        {
            //基本的な移動動作
            bossArm.SetPlayMove(GameBossBigArm.MOVE_TYPE.CENTER, 0.0f, bossShake: true);
        }
        bossShield.UnlockNoDamageMode();

        //ボスコアカバーを開ける 動かす
        GameBossCoverCore[] al = transform.GetComponentsInChildren<GameBossCoverCore>();
        foreach (GameBossCoverCore al2 in al)
        {
            al2.mMoveFlag = true;
        }

        //プレイヤーの時間減少を復活
        GameMainController.GetInstance().player.isDontPlayTimeDec = false;
    }

    //行動の変更
    public override void CallAction(byte No = 0)
    {

    }

    //-----------------------------
    /// <summary>
    /// ダメージエフェクト
    /// </summary>
    /// <remarks>
    /// 被ダメ時に真っ赤になる
    /// </remarks>
    //-----------------------------
    protected override void PlayDamageEffect()
    {
        //被ダメージエフェクト中でなければ抜ける
        if (!isDamageEffect)
        {
            return;
        }

        //色を変更
        if (isDamageColorEffect)
        {
            Color col = Color.white;
            col.g = 0.0f;
            col.b = 0.0f;

            // Two calls end the effect: the first clears isDamageColorEffect, the second
            // isDamageEffect.
            isDamageColorEffect = false;
        }
        else
        {
            isDamageEffect = false;
        }
    }

    //揺れセット
    public void SetShake(float sWidth, float sTime)
    {
        // Restarts the shake from full width even if one is already running.
        isShakeFlag = true;
        mShakeTime = 0.0f;
        mShakeTimeMax = sTime;
        mShakeWidth = sWidth;
        mShakeCount = 0;
    }

    //-------------------------------
    /// <summary>
    /// 振動の更新
    /// </summary>
    //-------------------------------
    protected void OnUpdate_Shake()
    {
        //揺れていなければ抜ける
        if (!isShakeFlag)
        {
            return;
        }

        mShakeTime += Time.deltaTime;

        // Width shrinks linearly to zero: with width 10 over 0.5 s, it is 5 at 0.25 s. With sTime
        // 0 the division gives infinity, clamped to 1, so the shake ends after one frame at zero
        // width.
        float rate = (float)mShakeTime / (float)mShakeTimeMax;
        if (rate >= 1.0f) { rate = 1.0f; }

        float width = mShakeWidth * (1.0f - rate);

        Vector3 l_addPos = new Vector3(width, width, 0.0f);
        // mShakeCount % 4 cycles the offset signs through (+,+), (-,-), (+,-), (-,+).
        if (mShakeCount % 4 == 1 || mShakeCount % 4 == 3) { l_addPos.x = l_addPos.x * -1.0f; }
        if (mShakeCount % 4 == 1 || mShakeCount % 4 == 2) { l_addPos.y = l_addPos.y * -1.0f; }

        
        currentPos.x = 320.0f + l_addPos.x;
        currentPos.y = nowPosY + l_addPos.y;
        mShakeCount++;

        if (mShakeTime < mShakeTimeMax)
        {
            return;
        }

        // At the end the body returns exactly to its rest position.
        currentPos.x = 320.0f;
        currentPos.y = nowPosY;
        isShakeFlag = false;

    }
}
