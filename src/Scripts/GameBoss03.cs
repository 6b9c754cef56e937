/*
 * Drives a three-part boss that descends to a fixed line, cycles through movement patterns, and
 * either dies or leaves once its life timer has run out. OnMove first runs the descent and the
 * timed cover animation. Only after arrival does it sync hit points, react to shield breaks, check
 * for death and the timer, and step the current pattern. The patterns chain through mLineMoveType
 * and the shared initMove flag: TOGETHER leads to CIYCLE_OUT, which hands over to a random pick
 * among CIYCLE_IN, SIDE and RADIUM, and a break of the active core's shield brakes the parts into
 * BREAK_WAIT, which repairs every shield and restarts at TOGETHER. nowCoreNo picks which of the
 * three joint cores is active and is rerolled on each repair, while leaving happens only at the
 * end of a pattern, through MoveEscape setting the flag that DestoryEscapeBoss acts on.
 */
using UnityEngine;

///////////////////////////////////
//GameBoss03
//
//
public class GameBoss03 : GameEnemyBase
{
    /// <summary>
    /// 生存時間
    /// </summary>
    const float LIFE_TIME_MAX = 30.0f;

    /// <summary>
    /// 貫通中心ライン
    /// </summary>
    const float BASE_LINE_Y = 650.0f;

    /// <summary>
    /// 脱出ライン
    /// </summary>
    const float ESCAPE_LINE_Y = 1200.0f;

    /// <summary>
    /// 出現エフェクト時間
    /// </summary>
    const float APPEAR_EFFECT_TIME = 1.5f;



//******************************************************
//
//  変数宣言
//
//******************************************************

    // ボスパーツ
    [SerializeField]
    private GameBossMoveJointObject[] bossPartObj = null;

    //ボスの関節コア
    [SerializeField]
    private GameBossJointCore[] bossJointCore = new GameBossJointCore[3];

    //ボスが一発撃った判定を受け付ける用のフラグ
    [SerializeField]
    private GameObject[] bossMissFlag = new GameObject[3];

    //ボスのシールド
    [SerializeField]
    private GameBossShield[] bossShield = new GameBossShield[3];

    //ボスの揺れるタイプ
    private readonly int[] shakeOfsPos = new int[]
    {
        0, 10, 20, 10, 0, -10, -20, -10
    };

    //ボスの爆発
    private readonly int[,] exploadPos = new int[,]
    {
        { 60, 60 }, { -30, -60 }, { -60, -30 }, { 30, 30 },
        { 60, -60 }, { -30,  60 }, { -60,  30 }, { 30, -30 },
    };

    //ボスの移動タイプ
    private enum LINE_MOVE_TYPE
    {
        /// <summary>
        /// Set by BrakeSpeed once every part has finished braking after a shield break; BreakWait
        /// holds here for two seconds and then returns to TOGETHER.
        /// </summary>
        BREAK_WAIT  = 0,
        /// <summary>
        /// The pattern the boss starts with, and the one BreakWait resumes with; it puts every
        /// shield into no-damage mode while the parts gather.
        /// </summary>
        TOGETHER    = 1,

        /// <summary>
        /// Always follows TOGETHER; at its end every shield is unlocked and the next pattern is
        /// drawn at random.
        /// </summary>
        CIYCLE_OUT  = 2,    //円

        /// <summary>
        /// CIYCLE_IN, SIDE and RADIUM must stay consecutive: the patterns compute CIYCLE_IN +
        /// Random.Range(0, 3), so 0, 1 and 2 map to 3, 4 and 5.
        /// </summary>
        CIYCLE_IN = 3,      //円
        SIDE = 4,           //横
        RADIUM = 5,         //横2

    }

    //爆発カウント
    private int exploadCount = 0;

    //出現フラグ
    private bool isAppear = false;

    //ボスの透明度
    private float alpha = 1.0f;

    //ボスの移動タイプ
    private LINE_MOVE_TYPE mLineMoveType = LINE_MOVE_TYPE.TOGETHER;

    //初期移動フラグ
    private bool initMove = false;

    //出現エフェクトの時間
    float mAppearEffectTime = 0.0f;

    //出現エフェクトのフラグ
    private bool isAppearEffectEnd = false;

    //今のボスは何番目か
    private byte nowCoreNo = 0;

    //脱出フラグ
    private bool isEscapeFlag = false;

    //脱出してよろしいかのフラグ
    private bool isEscapeDestoryFlag = false;

    //シェイクカウンタ
    int shakeCount = 0;

    //今ダメージ入った弾の属
    int memDamageEffectCoreNo = 0;

    //急ブレーキフラグ
    bool isBrakeFlag = false;





    //------------------------------
 	//  初期化
 	//------------------------------
    protected override void OnInit()
    {
        //エネミータイプ
        mEnemyType = EnemyType.BOSS;

        //開始座標
        currentPos.y = 1400.0f;
        // Starts above the line at the horizontal center used throughout (320); Move_Appear lowers
        // y from 1400 to BASE_LINE_Y.
        currentPos.x = 320.0f;

        //脱出フラグ
        isEscapeFlag = false;

        // The boss's hp starts as a mirror of joint core 0; UpdateBossHp later follows whichever
        // core is current.
        hp = bossJointCore[0].hp;
        // Ensures the first pattern after the entrance is TOGETHER.
        mLineMoveType = LINE_MOVE_TYPE.TOGETHER;

        //パーツのスピードコピー
        foreach(GameBossMoveJointObject bo in bossPartObj)
        {
            // Each part starts with the boss's moveSpeed as both its maximum and its current
            // speed.
            bo.mMaxMoveSpeed = this.moveSpeed;
            bo.mNowMoveSpeed = this.moveSpeed;
            // Parts start with shooting off; UpdateBossShield also turns it off when a part's
            // shield breaks.
            bo.isBitShot = false;
        }
    }


	//------------------------------
 	//  移動
 	//------------------------------
    protected override void OnMove()
    {
        // Base movement runs every frame, both during and after the entrance.
        base.OnMove();

        // Descent and the appear timer run before the isAppear check so the entrance can finish;
        // each one returns on its own once it is done.
        Move_Appear();
        View_Appear_Effect();

        //出現してない場合は抜ける
        if(!isAppear)
        {
            return;
        }
        // Order matters: hp is synced from the current core before DestoryBoss tests it, and
        // DestoryEscapeBoss runs before MoveMain, so an escape flagged at the end of a pattern is
        // acted on in the following frame.
        UpdateBossHp();
        UpdateBossShield();
        DestoryBoss();
        CheckLifeTime();
        DestoryEscapeBoss();
        MoveMain();
    }

    //脱走ボスの破壊
    private void DestoryEscapeBoss()
    {
        //フラグが立ってなければぬける
        if (!isEscapeDestoryFlag)
        {
            return;
        }

        //自分自身を消す
        GameMainController.GetInstance().BossDestory(false);
        // Reports the escape to the main controller with false before removing the whole boss
        // object.
        Destroy(this.gameObject);

    }

    //脱走の移動
    private void MoveEscape()
    {
        //脱出フラグが立っていない場合は抜ける
        if (!isEscapeFlag)
        {
            // MoveEscape is called at the end of CIYCLE_OUT, CIYCLE_IN, SIDE and RADIUM, so an
            // expired timer only takes effect between patterns.
            return;
        }

        //死亡してる時ぬける
        if (isDieFlag == true)
        {
            // A dying boss does not escape, even if its timer ran out.
            return;
        }

        //自分を脱出にしちゃう
        isEscapeDestoryFlag = true;
    }

    //生存時間チェック
    private void CheckLifeTime()
    {
        //出現してない場合は抜ける
        if(!isAppear)
        {
            return;
        }

        //死亡中ならばぬける
        if(isDieFlag == true)
        {
            return;
        }

        //出現エフェクト中はぬける
        if (!isAppearEffectEnd)
        {
            return;
        }

        //脱出フラグが立っていたらぬける
        if (isEscapeFlag == true)
        {
            // Once the escape flag is set, the timer is no longer decremented.
            return;
        }

        //時間が残ってたらぬける
        mLifeTime -= Time.deltaTime;
        // mLifeTime counts down only while the boss is on the line, past its entrance effect,
        // alive and not yet escaping; at zero or below the escape flag is raised.
        if(mLifeTime > 0.0f)
        {
            return;
        }

        //脱出フラグを立てる
        isEscapeFlag = true;
    }

    //ボスの破壊
    private void DestoryBoss()
    {
        //死亡中ならばぬける
        if(isDieFlag == true)
        {
            return;
        }

        //体力が無くならなければぬける
        if(hp > 0)
        {
            return;
        }

        // Reached only when hp, synced from the current core by UpdateBossHp earlier this frame,
        // has fallen to zero or below.
        Kill();

    }


	//------------------------------
    /// <summary>
 	///  出現時の移動
    /// </summary>
 	//------------------------------
    private void Move_Appear()
    {
        //出現済みならば抜ける
        if(isAppear)
        {
            return;
        }

        //移動を実行
        float moveY = currentPos.y;
        // Falls at moveSpeed * 10 units per second; for example, with moveSpeed 5 the 750 units
        // from 1400 down to 650 take 15 seconds.
        moveY -= this.moveSpeed * Time.deltaTime / 0.1f;
        // Snapping to the line ends the descent and sets the starting state: only core 0 is
        // visible, and the miss flags for cores 1 and 2 are shown while core 0's is hidden.
        if(moveY <= BASE_LINE_Y)
        {
            moveY = BASE_LINE_Y;
            isAppear = true;

            bossJointCore[0].gameObject.SetActive(true);
            bossJointCore[1].gameObject.SetActive(false);
            bossJointCore[2].gameObject.SetActive(false);

            bossMissFlag[0].gameObject.SetActive(false);
            bossMissFlag[1].gameObject.SetActive(true);
            bossMissFlag[2].gameObject.SetActive(true);


            //カバーを上げる
            foreach (GameBossMoveJointObject gBoss in bossPartObj)
            {
                // Covers open with sound here; View_Appear_Effect closes them after
                // APPEAR_EFFECT_TIME.
                gBoss.OpenCover(isNoSE:false);
            }
        }
        currentPos.y = moveY;
        // x is pinned to the center on every frame of the descent.
        currentPos.x = 320.0f;
    }

    //出現時のエフェクト
    private void View_Appear_Effect()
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
            // Holds for 1.5 seconds after arrival; MoveMain and CheckLifeTime stay idle until
            // isAppearEffectEnd is set.
            return;
        }
        mAppearEffectTime = 0.0f;
        isAppearEffectEnd = true;

        //カバーを降ろす
        foreach(GameBossMoveJointObject gBoss in bossPartObj)
        {
            gBoss.CloseCover();
        }

        //プレイヤーの時間減少を復活
        GameMainController.GetInstance().player.isDontPlayTimeDec = false;
    }


    /// <summary>
    /// 死亡時の処理
    /// </summary>
    protected override void OnDie()
    {
        //プレイヤーに伝達
        GameMainController.GetInstance().player.AddDestoryEnemyNum();

        //ボスカウンターを増やす
        GameMainController.GetInstance().player.AddDestoryBossNum();

        //中ボスのボーナススコア
        GameBonusScoreController.Instance().AddSet_Bonus_DestoryMiddleBoss();

        //爆発SE追加
        bossJointCore[nowCoreNo].PlayDesotoryMessage();

        //死亡時処理
        base.OnDie();
    }

    /// <summary>
    /// 死亡エフェクト処理
    /// </summary>
    protected override void DieEffect()
    {
        //爆発カウントをアップ
        exploadCount++;
        // Every fifth frame, one explosion spawns at each part, offset by a row of exploadPos that
        // advances with both the frame count and the part's place in the array.
        if(exploadCount % 5 == 0)
        {
            int num = 0;
            foreach(GameBossMoveJointObject bBoss in bossPartObj)
            {
                //爆発カウンター
                num++;

                //爆発場所の比べ
                Vector3 pos = bBoss.transform.position;
                // Worked example: at exploadCount 10 the first part (num 1) gets (11 / 5) % 8 = 2,
                // offset (-60, -30); the fourth gets (14 / 5) % 8 = 2 as well, and a fifth part
                // would get 3.
                int index = ((exploadCount + num) / 5) % 8;
                pos.x += exploadPos[index, 0];
                pos.y += exploadPos[index, 1];

                //爆発生成
                CreateExploadEffect(pos, 4);
            }
        }

        //カウンターをアップ
        shakeCount++;
        // Horizontal jitter around the center; with shakeCount % 6 the offset cycles through 0,
        // 10, 20, 10, 0, -10.
        int moveOfs = shakeOfsPos[shakeCount % 6];
        currentPos.x = 320.0f + moveOfs;

        //爆発SE
        if (shakeCount % 5 == 0)
        {
            // The destroy sound plays every fifth frame while the boss fades.
            GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
        }

        //下げて行く
        alpha -= Time.deltaTime * 0.5f;
        // Alpha drops by 0.5 per second, so the fade lasts about two seconds.
        if (alpha <= 0.0f)
        {
            alpha = 0.0f;
        }
        // The boss sinks 100 units as it fades: at alpha 0.5, y is 650 - 50 = 600, and at alpha 0
        // it ends at 550.
        currentPos.y = BASE_LINE_Y - 100.0f * (1.0f - alpha);

        //色
        Color setColor = Color.white;
        setColor.a = alpha;

        //ボスのカラーを変える
        foreach (GameBossMoveJointObject gBoss in bossPartObj)
        {
            gBoss.SetColor(setColor);
        }

        if (alpha <= 0.0f)
        {
            // Base DieEffect is reached only once alpha has hit zero, which ends the death
            // sequence.
            base.DieEffect();
        }

    }

    //その他
    public override void CallAction(byte No = 0)
    {

    }


    //-------------------------------
    /// <summary>
    /// ダメージエフェクト
    /// </summary>
    /// <remarks>
    /// 被ダメ時に真っ赤になる
    /// </remarks>
    //-------------------------------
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
            // Two-step effect: the first call tints the current core's part red by zeroing green
            // and blue, and the next call restores white and ends the effect.
            Color col = Color.white;
            col.g = 0.0f;
            col.b = 0.0f;
            // The index is remembered so that the restore hits the same part even if nowCoreNo is
            // rerolled in between.
            memDamageEffectCoreNo = nowCoreNo;
            bossPartObj[memDamageEffectCoreNo].SetColor(col);

            isDamageColorEffect = false;
        }
        else
        {
            bossPartObj[memDamageEffectCoreNo].SetColor(Color.white);
            isDamageEffect = false;
        }
    }

    //----------------------
    /// <summary>
    /// ボスシールドの更新
    /// </summary>
    //----------------------
    protected void UpdateBossShield()
    {
        // Checks exactly three slots, so bossPartObj, bossShield, bossJointCore and bossMissFlag
        // each need at least three entries, with index n of each belonging to the same joint.
        for(int no=0; no!=3; ++no)
        {
            // Acts only when a shield's destroyed state differs from what the part last recorded,
            // so each change is handled once.
            if (bossPartObj[no].isShieldDesotry == bossShield[no].CheckShieldDestory())
            {
                continue;
            }

            //ボスパーツにシールド破壊をセット
            bossPartObj[no].isShieldDesotry = bossShield[no].CheckShieldDestory();

            // A repaired shield only updates the recorded state; the reactions below apply to
            // breaks.
            if (!bossPartObj[no].isShieldDesotry)
            {
                continue;
            }

            //シールド動作を止める
            bossShield[no].LockNoDamageMode();

            //弾撃ち出さないようにする
            bossPartObj[no].isBitShot = false;

            //破壊したのは今のでしたら
            if(no == nowCoreNo)
            {
                //関節コア表示
                bossJointCore[no].gameObject.SetActive(true);
                // Breaking the active core's shield exposes that core, hides its miss flag, starts
                // the brake that leads to BREAK_WAIT, and opens its cover with sound.
                bossMissFlag[no].gameObject.SetActive(false);

                //今のをシールド破壊
                bossJointCore[no].ShieldAllBreak();

                //ブレーキかける
                MoveStopForShieldBreak();

                //フタを上げる
                bossPartObj[no].OpenCover(isNoSE:false);
            }
            else   //今のじゃなければ、関節コアを消す
            {
                //カバーを上げて外部に影響ないようにする
                bossPartObj[no].OpenCover(isNoSE:true);

                //破壊フラグのボスを消す
                bossMissFlag[no].gameObject.SetActive(true);
                // A broken shield on an inactive joint instead shows its miss flag and hides its
                // core, with the cover opened silently.
                bossJointCore[no].gameObject.SetActive(false);
            }
        }

    }

    //----------------------
    /// <summary>
    /// ボスの体力の更新
    /// </summary>
    //----------------------
    protected void UpdateBossHp()
    {
        //変わった事が無ければ抜ける
        if(bossJointCore[nowCoreNo].hp >= hp)
        {
            // hp only moves down here; an unchanged or higher core value is ignored.
            return;
        }

        //体力が減ったのなら、ボスの関節体力を変えてあげる
        hp = bossJointCore[nowCoreNo].hp;

        // All three cores are set to the same value, so switching nowCoreNo keeps the damage; for
        // example, hp 100 with the current core hit down to 90 sets every core to 90.
        foreach(GameBossJointCore b in bossJointCore)
        {
            b.SetJointCoreHp(hp);
        }
    }

    //----------------------
    /// <summary>
    /// 全てのシールド回復とコアランダム
    /// </summary>
    //----------------------
    protected void AllRepairShieldPot()
    {
        //シールドの復旧
        foreach(GameBossJointCore b in bossJointCore)
        {
            b.ShieldRepair();
        }
        foreach(GameBossShield s in bossShield)
        {
            // After both kinds of shield are repaired, the active core is rerolled to 0, 1 or 2
            // (the int upper bound of Random.Range is exclusive), and any pending brake is
            // cancelled.
            s.RepairShield();
        }

        //今のコアをランダム
        nowCoreNo = (byte)Random.Range(0, 3);

        //ブレーキフラグを戻す
        isBrakeFlag = false;
    }

    //----------------------
    /// <summary>
    ///  移動のメイン
    /// </summary>
    //----------------------
    protected void MoveMain()
    {
         //出現エフェクトが終わってない場合は抜ける
        if(isAppearEffectEnd == false)
        {
            return;
        }

        //死亡中ならぬける
        if (isDieFlag == true)
        {
            return;
        }

        //移動モードに合わせて実行
        switch(mLineMoveType)
        {
            // Each pattern sets up its parts on the first call while initMove is false, and clears
            // initMove when it switches mLineMoveType so the next pattern initialises. BrakeSpeed
            // runs after every step, so a shield break can interrupt any pattern mid-way.
            case LINE_MOVE_TYPE.TOGETHER: MoveTogether(); break;
            case LINE_MOVE_TYPE.CIYCLE_OUT: MoveCiycleOut(); break;
            case LINE_MOVE_TYPE.SIDE: MoveSide(); break;
            case LINE_MOVE_TYPE.CIYCLE_IN: MoveCiycleIn(); break;
            case LINE_MOVE_TYPE.RADIUM: MoveRadium(); break;

            case LINE_MOVE_TYPE.BREAK_WAIT:
                BreakWait();
                break;
        }

        //ブレーキ処理
        BrakeSpeed();
    }

    //----------------------
    /// <summary>
    /// 前後の移動をブレーキよ
    /// </summary>
    //----------------------
    protected void BrakeSpeed()
    {
        if(!isBrakeFlag)
        {
            return;
        }

        //減速してない場合は抜ける
        foreach(GameBossMoveJointObject b in bossPartObj)
        {
            // Every part must report that it has finished braking; the first part still slowing
            // ends this frame's check.
            if(!b.SpeedBrake())
            {
                return;
            }
        }

        //移動状態のクリア
        foreach(GameBossMoveJointObject b in bossPartObj)
        {
            // Once all parts have stopped, time and brake state are cleared so that BreakWait
            // starts from rest.
            b.ClearTimeState();
            b.ClearSpeadBrake();
        }

        //変身状態にする
        mLineMoveType = LINE_MOVE_TYPE.BREAK_WAIT;
        // Resetting initMove makes BreakWait arm its two-second timer on its first call.
        initMove = false;

        //ブレーキフラグを戻す
        isBrakeFlag = false;
    }


    //----------------------
    /// <summary>
    /// シールド破壊時の移動停止
    /// </summary>
    //----------------------
    protected void MoveStopForShieldBreak()
    {
        //もうブレーキかかってる場合は抜ける
        if(isBrakeFlag)
        {
            // A second break while braking does not restart anything.
            return;
        }

        //ブレーキをかける
        isBrakeFlag = true;

    }

    //----------------------
    /// <summary>
    /// シールド破壊ウェイト動作
    /// </summary>
    //----------------------
    protected void BreakWait()
    {
        //最初の初期化
        if (!initMove)
        {
            // The two-second hold is kept in the first part's mMoveWaitTime.
            bossPartObj[0].mMoveWaitTime = 2.0f;
            initMove = true;
        }

        //ウェイト時間を減らす
        if (bossPartObj[0].mMoveWaitTime > 0.0f)
        {
            bossPartObj[0].mMoveWaitTime -= Time.deltaTime;

            // Returns every frame until the wait has run out.
            return;
        }

        //フタを閉める
        foreach (GameBossMoveJointObject b in bossPartObj)
        {
            // Covers close and part speeds are restored before the shields repair and the cycle
            // restarts at TOGETHER.
            b.CloseCover();
            b.ClearTimeState();
            b.RepairSpeed();
        }

        //シールドを回復
        AllRepairShieldPot();

        //初期化ずれ
        initMove = false;

        mLineMoveType = LINE_MOVE_TYPE.TOGETHER;
    }

    //--------------------
    /// <summary>
    /// 固まりで移動
    /// </summary>
    //--------------------
    protected void MoveTogether()
    {
        // On entry every part is set up to gather, and all shields are put into no-damage mode for
        // the whole pattern.
        if(!initMove)
        {
            //固まった移動での移動初期化
            foreach (GameBossMoveJointObject bo in bossPartObj)
            {
                bo.InitMove_Together();
            }

            //シールド動作を止める
            foreach (GameBossShield s in bossShield)
            {
                s.LockNoDamageMode();
            }

            initMove = true;
        }

        //タイムの進行
        foreach(GameBossMoveJointObject bo in bossPartObj)
        {
            // Each frame, every part's time advances by this pattern's value, its rate is updated,
            // and it moves.
            bo.OnMoveTimeUpdate(0.5f);
            bo.OnMoveRate();

            //移動
            bo.MoveTogether();
        }

        //移動が終わらなければ抜ける
        if (!bossPartObj[0].CheckMoveEnd())
        {
            // Only the first part decides when this pattern ends.
            return;
        }

        //タイムを戻しておく
        foreach (GameBossMoveJointObject bo in bossPartObj)
        {
            // Times are cleared, CIYCLE_OUT is queued, and shields and the active core are reset
            // before the next pattern starts.
            bo.ClearTimeState();
        }

        //円で移動に切り替え
        mLineMoveType = LINE_MOVE_TYPE.CIYCLE_OUT;

        //初期化をずらす
        initMove = false;


        //関節が回復してなければ回復させておく
        AllRepairShieldPot();
    }

    /// <summary>
    /// 丸を描く形で広がる
    /// </summary>
    protected void MoveCiycleOut()
    {
        //最初の初期化
        if(!initMove)
        {
            // Each part receives its index in bossPartObj (0, 1, 2, and so on) when the pattern
            // starts.
            byte count = 0;
            foreach(GameBossMoveJointObject bo in bossPartObj)
            {
                bo.InitMove_CiycleOut(count);
                ++count;
            }
            initMove = true;
        }

        //タイムの進行
        foreach(GameBossMoveJointObject bo in bossPartObj)
        {
            bo.OnMoveTimeUpdate(1.0f);
            bo.OnMoveRate();

            //移動
            bo.MoveCiycleOut();
        }

        //移動が終わらなければ抜ける
        if(!bossPartObj[0].CheckMoveEnd())
        {
            // As in TOGETHER, only the first part's end is checked.
            return;
        }

        //シールド動作を元に戻す
        foreach(GameBossShield s in bossShield)
        {
            // Shields are unlocked here; the random patterns that follow lock and unlock them
            // frame by frame.
            s.UnlockNoDamageMode();
        }

        //初期化をずらす
        initMove = false;

        //移動の切り替え（ランダムな動きのうちどれかにする）
        int random = Random.Range(0, 3);
        // Random.Range(0, 3) yields 0, 1 or 2, giving CIYCLE_IN, SIDE or RADIUM.
        mLineMoveType = LINE_MOVE_TYPE.CIYCLE_IN + random;

        //移動タイムを戻しておく
        foreach(GameBossMoveJointObject bo in bossPartObj)
        {
            bo.ClearTimeState();
        }

        // MoveEscape runs after the switch, so an expired timer ends the boss between patterns.
        MoveEscape();
    }

    /// <summary>
    /// 横に移動
    /// </summary>
    protected void MoveSide()
    {
        //最初の初期化
        if (!initMove)
        {
            byte count = 0;
            foreach (GameBossMoveJointObject bo in bossPartObj)
            {
                bo.InitMove_Side(count);
                ++count;
            }
            initMove = true;
        }

        //タイムの進行
        for (int count = 0; count < bossPartObj.Length; ++count)
        {
            bossPartObj[count].OnMoveTimeUpdate(0.4f);
            bossPartObj[count].OnMoveRate();

            //移動
            bossPartObj[count].MoveLine();

            //シールド動作
            float rate = bossPartObj[count].GetTimeRate();
            // Each shield is open only in the middle of its part's travel: it is locked below rate
            // 0.1 or at 0.8 and above, so rate 0.5 leaves it damageable and rate 0.85 does not.
            if (rate < 0.1f || rate >= 0.8f)
            {
                bossShield[count].LockNoDamageMode();
            }
            else
            {
                bossShield[count].UnlockNoDamageMode();
            }
        }

        //移動が終わらなければ抜ける
        foreach(GameBossMoveJointObject bo in bossPartObj)
        {
            // Unlike TOGETHER and CIYCLE_OUT, every part must report its end before the pattern
            // switches.
            if (!bo.CheckMoveEnd())
            {
                return;
            }
        }

        //静止処理をさっさと終わりたいので応急対応
        foreach (GameBossMoveJointObject bo in bossPartObj)
        {
            bo.ClearTimeState();
        }

        //初期化をずらす
        initMove = false;

        //移動の切り替え（ランダムな動きのうちどれかにする）
        int random = Random.Range(0, 3);
        // Any of the three patterns can be drawn, including this one again.
        mLineMoveType = LINE_MOVE_TYPE.CIYCLE_IN + random;

        //脱走処理
        MoveEscape();
    }

    /// <summary>
    /// 渦巻き中
    /// </summary>
    protected void MoveCiycleIn()
    {
        //最初の初期化
        if (!initMove)
        {
            byte count = 0;
            foreach (GameBossMoveJointObject bo in bossPartObj)
            {
                bo.InitMove_CiycleIn(count);
                ++count;
            }
            initMove = true;
        }

        //タイムの進行
        for (int count = 0; count < bossPartObj.Length; ++count)
        {
            bossPartObj[count].OnMoveTimeUpdate(0.2f);
            bossPartObj[count].OnMoveRate();

            //移動
            bossPartObj[count].MoveCiycleIn();

            //シールド動作
            float rate = bossPartObj[count].GetTimeRate();
            // Shields stay open for almost the whole run, from rate 0.02 up to just under 0.97.
            if (rate < 0.02f || rate >= 0.97f)
            {
                bossShield[count].LockNoDamageMode();
            }
            else
            {
                bossShield[count].UnlockNoDamageMode();
            }
        }

        //移動が終わらなければ抜ける
        foreach (GameBossMoveJointObject bo in bossPartObj)
        {
            if (!bo.CheckMoveEnd())
            {
                return;
            }
        }

        //静止処理をさっさと終わりたいので応急対応
        foreach (GameBossMoveJointObject bo in bossPartObj)
        {
            bo.ClearTimeState();
        }

        //初期化をずらす
        initMove = false;

        //移動の切り替え（ランダムな動きのうちどれかにする）
        int random = Random.Range(0, 3);
        // Same random draw as the other patterns, followed by the escape check.
        mLineMoveType = LINE_MOVE_TYPE.CIYCLE_IN + random;

        //脱走処理
        MoveEscape();
    }

    /// <summary>
    /// 横2
    /// </summary>
    protected void MoveRadium()
    {
        //最初の初期化
        if (!initMove)
        {
            byte count = 0;
            foreach (GameBossMoveJointObject bo in bossPartObj)
            {
                bo.InitMove_Radium(count);
                ++count;
            }
            initMove = true;
        }

        //タイムの進行
        for (int count = 0; count < bossPartObj.Length; ++count)
        {
            bossPartObj[count].OnMoveTimeUpdate(0.4f);
            bossPartObj[count].OnMoveRate();

            //移動
            bossPartObj[count].MoveRadium();

            //シールド動作
            float rate = bossPartObj[count].GetTimeRate();
            // Same window as MoveSide: open from rate 0.1 up to just under 0.8.
            if (rate < 0.1f || rate >= 0.8f)
            {
                bossShield[count].LockNoDamageMode();
            }
            else
            {
                bossShield[count].UnlockNoDamageMode();
            }
        }

        //移動が終わらなければ抜ける
        foreach (GameBossMoveJointObject bo in bossPartObj)
        {
            if (!bo.CheckMoveEnd())
            {
                return;
            }
        }

        //静止処理をさっさと終わりたいので応急対応
        foreach (GameBossMoveJointObject bo in bossPartObj)
        {
            bo.ClearTimeState();
        }

        //初期化をずらす
        initMove = false;

        //移動の切り替え（ランダムな動きのうちどれかにする）
        int random = Random.Range(0, 3);
        // Draws the next pattern from CIYCLE_IN, SIDE and RADIUM.
        mLineMoveType = LINE_MOVE_TYPE.CIYCLE_IN + random;

        //脱走処理
        MoveEscape();
    }
}
