/*
 * Runs the stage flow of a shooting game scene: each OnUpdate advances the timers, decides whether
 * the current enemy phase has ended, and then spawns UFOs, random meteors and the next phase's
 * zako groups through events that the owning controller subscribes to. A phase ends when every
 * group is cleared, when its timer reaches the master appear time, or when its group leaves the
 * screen. At the middle-boss or final phase it raises WARNING instead of advancing, and
 * EntryBossEnemy and BossDestory then carry the sequence on. SetStageState and SetMstStage must
 * run before OnUpdate, because the phase checks index transEnemyNowPhase and read mstStage and
 * appearEnemyData. A separate last-boss sequence blacks out the mother-ship background, restores
 * its scroll speeds, switches to the last-boss background and fades that background in, raising
 * CreateBoss partway through.
 */
using UnityEngine;
using System;

public class GameStageControlBase : MonoBehaviour
{
    public delegate void EventHandler();
    public delegate void EventHandler_Enemy( GameEnemyGroupBase child );
    public delegate void EventHandler_Meteo( Vector3 startPos, Vector3 targetPos, GameMeteorite.METEORITE_TYPE size);
	public delegate void EventHandler_State( GameMainController.STATE state );
    /// <summary>
    /// These events are invoked with no null check, so each needs a subscriber before a path that
    /// raises it runs.
    /// </summary>
    public event EventHandler			CreateUFO;
    public event EventHandler			CreateBoss;
    public event EventHandler_Enemy		CreateEnemy;
    public event EventHandler_Meteo		CreateMeteoright;
	public event EventHandler_State 	SetState;

    /// <summary>
    /// Compared only with mSelectStageNo, and equal to STAGE_BG_NO.MOTHER_SHIP, so the last regular
    /// stage is the one drawn on the mother-ship background.
    /// </summary>
    private const byte LAST_STAGE_NO = 6;	// ラスボスの直前のステージ

    private int mStageLv = 1;
    protected byte mSelectStageNo = 1;
    /// <summary>
    /// Phase numbers run from 1 to mstStage.EnemyGroupNum_Max; BossDestory sets 0 after the final
    /// phase, and OnUpdate_NomalStage turns that 0 back into 1.
    /// </summary>
    protected int mPhaseNo = 1;
    protected MasterStage.Detail mstStage = null;
    protected MasterAppearEnemyData.Detail appearEnemyData = null;
    /// <summary>
    /// True only during the update in which the phase advanced; OnUpdate clears it each frame, so
    /// zako groups are created once per phase.
    /// </summary>
    protected bool isEnemyEntryFlag = false;
    protected float mUFOAppearTimeCounter = 0.0f;
	protected float mPhaseTimeCounter = 0.0f;
    protected float mMeteoTimeCounter = 0.0f;
    protected float mBossZakoAppearTimeCounter = 0.0f;
    protected int mBossZakoAppearNo = 0;
    /// <summary>
    /// Holds four rates copied from mstStage.ItemRate by SetMstStage.
    /// </summary>
    protected int[] mItemDropRate_Stage = new int[4];
    /// <summary>
    /// Set by CallEnemyScreenOut and cleared whenever a phase's enemies are entered.
    /// </summary>
    protected bool mEnemyScreenOutFlag = false;

	protected Transform transEnemy = null;
	public    Transform transBackGround = null;
	protected Transform transEnemyEntry = null;
    /// <summary>
    /// Indexed by phase number from 1 to EnemyGroupNum_Max; slot 0 stays null, which makes
    /// CheckEnemyAllDestory return false in phase 0.
    /// </summary>
    protected Transform[] transEnemyNowPhase = null;

    /// <summary>
    /// Stage numbers double as indices into this enum, so stage N shows mBackGroundObj[N]; stages
    /// above MOTHER_SHIP show no regular background, and KIND (8) sizes the array.
    /// </summary>
    private enum STAGE_BG_NO
    {
        NONE = 0,

        SPACE,				// 暗い宇宙
        REMAIN,				// 残骸
        MOON,				// 月面
        ASTEROID,			// 小惑星
        PROMINENCE,			// プロミネンスエッジ内部
        MOTHER_SHIP,		// 予言船
        LASTBOSS,			// 宇宙

        KIND,
    }

    /// <summary>
    /// The last-boss change steps from MODE_1 to MODE_2 to MODE_3 and back to NONE.
    /// </summary>
    private enum BG_CHANGE_MODE
    {
        NONE = 0,		// 変化しない
        MODE_1,			// BGがフェードアウト
        MODE_2,			// 戦艦BGが表示
        MODE_3,			// フェードイン
    }

    [SerializeField]
    private GameObject[] mBackGroundObj = new GameObject[(int)STAGE_BG_NO.KIND];
    private BG_CHANGE_MODE mBackGroundChange_Mode = BG_CHANGE_MODE.NONE;
    private float mBgFadeTime = 0.0f;
    private float mLastBossFadeWait = 0.0f;
    /// <summary>
    /// Init writes one slot per GameBackgroundController under the mother-ship background, so that
    /// background can hold at most four of them.
    /// </summary>
    private float[] mBaseBgSpeed = new float[4];
    private bool isSpeedUpBg = false;

    protected float skillGainUfoAppearTime = 0.0f;
    protected int skillCoinAppearNum = 0;
    protected float mBonusEnemyEntryTimer = 0.0f;
    protected int mStageNoId;
    public int StageLv
    {
        get { return mStageLv; }
    }
    public int phase
    {
        get { return mPhaseNo; }
    }
    public bool PlayTimeCounter
    {
        get;
        set;
    }
    public bool BossPhase
    {
        get;
        set;
    }

    /// <summary>
    /// Activates every background and tints all of its sprites black, so nothing is visible until
    /// StartSetBackGround whitens the current stage's sprites.
    /// </summary>
    public virtual void Init(Transform enemy, Transform enemyEntry, Transform backGround)
    {
        transEnemy = enemy;
        transBackGround = backGround;
        transEnemyEntry = enemyEntry;

		for( int i=1; i<(int)STAGE_BG_NO.KIND; ++i) {
			mBackGroundObj[i].SetActive(true);
		}
		tk2dSprite[] tkBg = transBackGround.gameObject.GetComponentsInChildren<tk2dSprite>(true);
		foreach( tk2dSprite bg in tkBg ) {
			bg.color = Color.black;
		}
		tk2dSlicedSprite[] tkSBg = transBackGround.gameObject.GetComponentsInChildren<tk2dSlicedSprite>(true);
		foreach( tk2dSlicedSprite bg in tkSBg ) {
			bg.color = Color.black;
		}

        // The base speeds are stored in child order, and SpeedUpBg_LastStage and
        // BackGroundChange_LastBoss match layers to them by that same index.
        var gameBgs = mBackGroundObj[(int)STAGE_BG_NO.MOTHER_SHIP].GetComponentsInChildren<GameBackgroundController>(true);
        int BgCount = 0;
        foreach (var gameBg in gameBgs)
        {
            mBaseBgSpeed[BgCount] = gameBg.Speed;
            BgCount++;
        }
        isSpeedUpBg = false;

        InitSelectStage();
    }

    public void SettingLeaderSkill()
    {
        // The UFO interval is shortened by the skill value, so the counter is reloaded here to
        // take effect immediately.
        skillGainUfoAppearTime = GameMainController.GetInstance().player.GetSkillDownUfoAppearTime();
        skillCoinAppearNum = (int)GameMainController.GetInstance().player.GetSkillAddCoinAppearNum();

		mUFOAppearTimeCounter = GetUfoAppearTime();
    }

    public int[] GetItemDropRate_StageBase()
    {
        return mItemDropRate_Stage;
    }

    public int GetSelectStageNumber()
    {
        return mSelectStageNo;
    }

    public int GetAddCoinAppearNum()
    {
        int at = skillCoinAppearNum;
        return at;
    }

    /// <summary>
    /// Example: a master UFOAppearTime of 30 and a skill reduction of 5 give 25 seconds; without
    /// stage data the result is 0.
    /// </summary>
    protected float GetUfoAppearTime()
    {
        if (mstStage == null)
        {
            return 0.0f;
        }
        float at = skillGainUfoAppearTime;

        float wk = mstStage.UFOAppearTime - at;
        return wk;
    }

    public void InitSelectStage()
    {
        mSelectStageNo = 1;
    }

    public int GetStageNo()
    {
        return mStageNoId;
    }

	public virtual void OnUpdate()
    {
		// While paused, no timer, phase check or spawn runs.
		if( GameMainController.GetInstance().MainGamePause ) {
			return;
		}
        isEnemyEntryFlag = false;
        UpdateTimeCounter();
        OnUpdate_NomalStage();
    }

	/// <summary>
	/// UpdateStagePhase runs first so that a phase advanced this frame gets its zako groups created
	/// at the end of the same update.
	/// </summary>
	protected void OnUpdate_NomalStage()
    {
        UpdateStagePhase();

		// Phase 0 follows the defeat of the final boss, and starts the group sequence again from
		// phase 1 with an entry this frame.
		if( mPhaseNo == 0 ) {
			isEnemyEntryFlag = true;
			mPhaseNo++;
		}
		
		EntryUFO();
        FallMeteoright_Random();
        if (isEnemyEntryFlag)
        {
            EntryZakoEnemy();
        }
    }

    /// <summary>
    /// Starts the last-boss change at MODE_1; the last-boss sprite is set to black so it can fade
    /// in later, and isSpeedUpBg lets the mother-ship layers accelerate during the blackout.
    /// </summary>
    public void PlayLastBossChange()
    {
        mBgFadeTime = 0;
        mBackGroundChange_Mode = BG_CHANGE_MODE.MODE_1;
        mBackGroundObj[(int)STAGE_BG_NO.LASTBOSS].GetComponent<tk2dSprite>().color = Color.black;
        isSpeedUpBg = true;
    }

    /// <summary>
    /// Each call raises by 4% the speed of any layer already above ten times its base speed.
    /// Example: with a base of 2 and a speed of 25, the speed becomes 26, while a speed of 20 is
    /// left unchanged.
    /// </summary>
    public void SpeedUpBg_LastStage()
    {
        if (!isSpeedUpBg)
        {
            return;
        }
        int i = 0;
        var gameBgs = mBackGroundObj[(int)STAGE_BG_NO.MOTHER_SHIP].GetComponentsInChildren<GameBackgroundController>();
        foreach (var gameBg in gameBgs)
        {
            if (gameBg.Speed > mBaseBgSpeed[i] * 10)
            {
                gameBg.Speed *= 1.04f;
            }
            i++;
        }
    }

    /// <summary>
    /// Returns true only when no change is running, and false while paused or mid-sequence. The
    /// three steps run in the reverse of their mode order, so a mode set by one step is picked up
    /// on the next call rather than in the same frame.
    /// </summary>
    public bool OnUpdate_LastBossBgChange()
    {
        if (GameMainController.GetInstance().MainGamePause)
        {
            return false;
        }

        if (mBackGroundChange_Mode == BG_CHANGE_MODE.NONE)
        {
            return true;
        }
        BlackInBackGround_LastBoss();
        BackGroundChange_LastBoss();
        BlackOutBackGround_LastBoss();
        return false;
    }

    /// <summary>
    /// Fades the background RGB from 1 to 0 over two seconds (0.5 per second); for example, after
    /// one second every sprite is at 0.5 grey. Sliced sprites keep their own alpha.
    /// </summary>
    private void BlackOutBackGround_LastBoss()
    {
        if (mBackGroundChange_Mode != BG_CHANGE_MODE.MODE_1)
        {
            return;
        }
        mBgFadeTime += Time.deltaTime * 0.5f;
        if (mBgFadeTime >= 1.0f)
        {
            // Starts a two-second pause before the fade-in and stops the acceleration.
            mLastBossFadeWait = 2.0f;
            mBackGroundChange_Mode = BG_CHANGE_MODE.MODE_2;
            isSpeedUpBg = false;
        }
        Color alp = Color.white;
        alp.r = 1.0f - mBgFadeTime;
        alp.g = 1.0f - mBgFadeTime;
        alp.b = 1.0f - mBgFadeTime;

        tk2dSprite[] tkBg = transBackGround.gameObject.GetComponentsInChildren<tk2dSprite>(true);
        foreach (tk2dSprite bg in tkBg)
        {
            bg.color = alp;
        }
        tk2dSlicedSprite[] tkSBg = transBackGround.gameObject.GetComponentsInChildren<tk2dSlicedSprite>(true);
        foreach (tk2dSlicedSprite bg in tkSBg)
        {
            alp.a = bg.color.a;
            bg.color = alp;
        }
        // The final-boss group, in slot EnemyGroupNum_Max, darkens together with the background.
        tk2dSprite[] tkBoss = transEnemyNowPhase[mstStage.EnemyGroupNum_Max].gameObject.GetComponentsInChildren<tk2dSprite>();
        foreach (tk2dSprite boss in tkBoss)
        {
            boss.color = alp;
        }
    }

    /// <summary>
    /// After mLastBossFadeWait has run out, raises RGB from 0 to 1 over one second, clamps it at 1
    /// and ends the sequence with NONE.
    /// </summary>
    private void BlackInBackGround_LastBoss()
    {
        if (mBackGroundChange_Mode != BG_CHANGE_MODE.MODE_3)
        {
            return;
        }
        if (mLastBossFadeWait > 0)
        {
            mLastBossFadeWait -= Time.deltaTime;
            return;
        }
		mBgFadeTime += Time.deltaTime;
		if( mBgFadeTime >= 1.0f ) {
			mBgFadeTime = 1.0f;
			mBackGroundChange_Mode = BG_CHANGE_MODE.NONE;
		}
		Color alp = Color.white;
		alp.r = mBgFadeTime;
		alp.g = mBgFadeTime;
		alp.b = mBgFadeTime;

		tk2dSprite[] tkBg = transBackGround.gameObject.GetComponentsInChildren<tk2dSprite>(true);
		foreach( tk2dSprite bg in tkBg ) {
			bg.color = alp;
		}
    }

    /// <summary>
    /// No is also stored as a byte for mSelectStageNo, so values above 255 wrap; mStageNoId keeps
    /// the full int.
    /// </summary>
    public void SetStageState( int Lv, int No, int Phase )
    {
		mStageLv   = Lv;
		mStageNoId = No;
		mSelectStageNo = (byte)No;
		mPhaseNo = Phase;
    }
    
    /// <summary>
    /// Raises CreateEnemy for each non-boss entry whose EntryPhaseNo matches the current phase. It
    /// also resets the phase timer and the screen-out flag, so the next phase's end checks start
    /// fresh.
    /// </summary>
    protected void EntryZakoEnemy()
    {
        if (BossPhase)
        {
            return;
        }
        mPhaseTimeCounter = 0.0f;
        GameEnemyGroupBase[] entries = transEnemyEntry.GetComponentsInChildren<GameEnemyGroupBase>();
        foreach (GameEnemyGroupBase entry in entries)
        {
            if (entry.EntryPhaseNo != mPhaseNo)
            {
                continue;
            }
            if (entry.BossFlag)
            {
                continue;
            }
            CreateEnemy(entry);
        }
        mEnemyScreenOutFlag = false;
    }

    /// <summary>
    /// Same as EntryZakoEnemy but for boss entries only; it also arms the boss-zako timer from
    /// ConstData and sets the group number to the middle-boss phase.
    /// </summary>
    public void EntryBossEnemy()
    {
        if (!BossPhase)
        {
            return;
        }
        mBossZakoAppearTimeCounter = ConstData.GetFloatNum(ConstData.FLOAT_NUM.BOSSZAKO_APPEAR_TIME);
        mBossZakoAppearNo = mstStage.EnemyGroupNum_AppearMiddleBoss;
        mPhaseTimeCounter = 0.0f;
        GameEnemyGroupBase[] entries = transEnemyEntry.GetComponentsInChildren<GameEnemyGroupBase>();
        foreach (GameEnemyGroupBase entry in entries)
        {
            if (entry.EntryPhaseNo != mPhaseNo)
            {
                continue;
            }
            if (!entry.BossFlag)
            {
                continue;
            }
            CreateEnemy(entry);
        }
        mEnemyScreenOutFlag = false;
    }

	/// <summary>
	/// Fires once the counter has counted down to zero or below, and reloads the interval before
	/// raising CreateUFO.
	/// </summary>
	protected void EntryUFO()
    {
        if (mUFOAppearTimeCounter > 0.0f)
		{
			return;
		}

		mUFOAppearTimeCounter = GetUfoAppearTime();
		CreateUFO();
	}

    public bool CheckStageBoss()
	{
        if (mPhaseNo == mstStage.EnemyGroupNum_Max)
        {
            return true;
        }

        return false;
	}

    public bool CheckStageMiddleBoss()
    {
        if (mPhaseNo == mstStage.EnemyGroupNum_AppearMiddleBoss)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Advances past a defeated boss. Example: with Max 10 and the middle boss at 5, defeating the
    /// boss at 5 loads phase 6 and enters its zako at once, while defeating the boss at 10 sets
    /// phase 0.
    /// </summary>
    public void BossDestory()
    {
        BossPhase = false;
        mPhaseNo++;
        if (mPhaseNo > mstStage.EnemyGroupNum_Max)
        {
            mPhaseNo = 0;
        }
        else
        {
            appearEnemyData = SingletonMonoBehaviour<MasterData>.Instance.AppearEnemyData.SerchNoFromStageData(mStageLv, mSelectStageNo, mPhaseNo);
            EntryZakoEnemy();
        }
    }

    /// <summary>
    /// Whitens the current stage's background sprites, which Init left black; stage numbers above 6
    /// stop after all backgrounds have been hidden.
    /// </summary>
    public void StartSetBackGround()
    {
		BackGroundChange();
        if (mSelectStageNo > (byte)STAGE_BG_NO.MOTHER_SHIP)	// ラスボス宇宙ならBG表示しない
        {
            return;
        }
        
        byte i = mSelectStageNo;
		tk2dSprite[] tkBg = mBackGroundObj[i].gameObject.GetComponentsInChildren<tk2dSprite>(true);
		foreach( tk2dSprite bg in tkBg ) {
			bg.color = Color.white;
		}
		tk2dSlicedSprite[] tkSBg = mBackGroundObj[i].gameObject.GetComponentsInChildren<tk2dSlicedSprite>(true);
		foreach( tk2dSlicedSprite bg in tkSBg ) {
			bg.color = Color.white;
		}
    }
 
    /// <summary>
    /// Hides backgrounds 1 to 7, shows only the current stage's background, resumes scrolling and
    /// sets the camera clear colour.
    /// </summary>
    public void BackGroundChange()
	{
		for( int i=1; i<(int)STAGE_BG_NO.KIND; ++i) {
			mBackGroundObj[i].SetActive(false);
		}
        if (mSelectStageNo > (byte)STAGE_BG_NO.MOTHER_SHIP)	// ラスボス宇宙ならBG表示しない
        {
            return;
        }
        byte stageNo = mSelectStageNo;
		mBackGroundObj[stageNo].SetActive(true);
		GameMainController.GetInstance().BgScrollStop(false);
		ChangeBackGroundColor();
	}

	/// <summary>
	/// MODE_2 step: it restores the mother-ship scroll speeds, shows only the last-boss background,
	/// stops scrolling and raises CreateBoss, then moves to MODE_3 so the fade-in begins after the
	/// wait.
	/// </summary>
	public void BackGroundChange_LastBoss()
	{
        if (mBackGroundChange_Mode != BG_CHANGE_MODE.MODE_2)
        {
            return;
        }
        int i = 0;
        var gameBgs = mBackGroundObj[(int)STAGE_BG_NO.MOTHER_SHIP].GetComponentsInChildren<GameBackgroundController>();
        foreach (var gameBg in gameBgs)
        {
            gameBg.Speed = mBaseBgSpeed[i];
            i++;
        }

		mBgFadeTime = 0.0f;
		mBackGroundChange_Mode = BG_CHANGE_MODE.MODE_3;

        for (int i2 = 1; i2 < (int)STAGE_BG_NO.KIND; ++i2)
        {
            if (i2 == (int)STAGE_BG_NO.LASTBOSS)
            {
                mBackGroundObj[i2].SetActive(true);
            }
            else
            {
                mBackGroundObj[i2].SetActive(false);
            }
        }
        GameMainController.GetInstance().BgScrollStop(true);
        CreateBoss();
	}

	/// <summary>
	/// Runs only while PlayTimeCounter is true. The meteor timer advances only on stage 4, the only
	/// stage where FallMeteoright_Random spawns meteors.
	/// </summary>
	protected void UpdateTimeCounter()
    {
		if( !PlayTimeCounter ) {
			return;
		}
		mPhaseTimeCounter += Time.deltaTime;
        mUFOAppearTimeCounter -= Time.deltaTime;
        if (mSelectStageNo == 4)
        {
            mMeteoTimeCounter += Time.deltaTime;
        }
	}

	/// <summary>
	/// At the middle-boss or final phase only CheckEnemyAllDestory can pass, since the other two
	/// checks exclude those phases, so WARNING is raised once every group is cleared there.
	/// </summary>
	protected void UpdateStagePhase()
    {
        if(!CheckEnemyAllDestory() && !CheckEntryEnemyFromPhaseTime() && !CheckEnemyScreenOut()) {
			return;
		}

        if (mPhaseNo == mstStage.EnemyGroupNum_AppearMiddleBoss || mPhaseNo == mstStage.EnemyGroupNum_Max)
        {
            SetState(GameMainController.STATE.WARNING);
        }
        else
        {
            isEnemyEntryFlag = true;
            mPhaseNo++;
            appearEnemyData = SingletonMonoBehaviour<MasterData>.Instance.AppearEnemyData.SerchNoFromStageData(mStageLv, mSelectStageNo, mPhaseNo);
        }
	}

    /// <summary>
    /// True only when CallEnemyScreenOut has flagged the current group, outside entry frames, boss
    /// phases, the middle-boss phase and the final phase.
    /// </summary>
    protected bool CheckEnemyScreenOut()
    {
        if (isEnemyEntryFlag)
        {
            return false;
        }
        if (BossPhase)
        {
            return false;
        }
        if (mPhaseNo == mstStage.EnemyGroupNum_AppearMiddleBoss)
        {
            return false;
        }
        if (mPhaseNo == mstStage.EnemyGroupNum_Max)
        {
            return false;
        }
        if (!mEnemyScreenOutFlag)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Requires every group object from 1 to Max to be empty, not only the current one, so enemies
    /// left over from earlier phases keep the phase going.
    /// </summary>
    protected bool CheckEnemyAllDestory()
    {
        if( transEnemyNowPhase[mPhaseNo] == null ) {
            return false;
        }
        if (isEnemyEntryFlag)
        {
            return false;
        }
        if( BossPhase ) {
			return false;
		}
		for( int i=1; i<=mstStage.EnemyGroupNum_Max; ++i ) {
			if( transEnemyNowPhase[i].childCount > 0 ) {
				return false;
			}
		}
		return true;
	}

    /// <summary>
    /// Applies only to time-driven phases (AppearType true). Example: with an AppearTime of 20, it
    /// passes after 20 seconds of counted phase time.
    /// </summary>
    protected bool CheckEntryEnemyFromPhaseTime()
    {
        if (isEnemyEntryFlag) {
			return false;
		}
        if( BossPhase ) {
			return false;
		}
        if (mPhaseNo == mstStage.EnemyGroupNum_AppearMiddleBoss)
        {
            return false;
        }
        if (mPhaseNo == mstStage.EnemyGroupNum_Max)
        {
            return false;
        }
		if( !appearEnemyData.AppearType ) {
			return false;
		}
		if( mPhaseTimeCounter < appearEnemyData.AppearTime ) {
			return false;
		}
		return true;
    }
    /// <summary>
    /// Affects only screen-out-driven phases (AppearType false) and only the current phase's group;
    /// the first call sets the flag and later calls are ignored until the next entry clears it.
    /// </summary>
    public void CallEnemyScreenOut( Transform groupObj )
    {
        if (mEnemyScreenOutFlag)
        {
            return;
        }
        if (appearEnemyData.AppearType)
        {
            return;
        }
        if (transEnemyNowPhase[mPhaseNo] != groupObj)
        {
            return;
        }
        mEnemyScreenOutFlag = true;
    }

	/// <summary>
	/// At or past the final phase, this stops the phase, UFO and meteor timers and returns true.
	/// </summary>
	public bool TimeStopByBossDestory()
    {
        if( mPhaseNo < mstStage.EnemyGroupNum_Max ) {
			return false;
		}

		PlayTimeCounter = false;
        return true;
	}

    public bool CheckNextPhaseByScreenOut()
    {
        return mEnemyScreenOutFlag;
    }

	public int GetStageMiddleBoss()
	{
		return mstStage.MiddleBossId;
	}
	public int GetStageFinalBoss()
	{
		return mstStage.FinalBossId;
	}

    /// <summary>
    /// Does nothing for stages above 6. Phase 0 loads phase 1's appear data.
    /// </summary>
    public virtual void SetMstStage()
    {
        if (mSelectStageNo > (byte)STAGE_BG_NO.MOTHER_SHIP)
        {
            return;
        }

        if (mPhaseNo == 0)
        {
            appearEnemyData = SingletonMonoBehaviour<MasterData>.Instance.AppearEnemyData.SerchNoFromStageData(mStageLv, mSelectStageNo, 1);
        }
        else
        {
            appearEnemyData = SingletonMonoBehaviour<MasterData>.Instance.AppearEnemyData.SerchNoFromStageData(mStageLv, mSelectStageNo, mPhaseNo);
        }
        mstStage = SingletonMonoBehaviour<MasterData>.Instance.Stages.FindLvNo(mStageLv, mSelectStageNo);
        if (mstStage == null)
        {
            Debug.LogError("NOT MASTER STAGE DATA");
        }

		transEnemy.GetComponent<GameEnemyField>().DeleteGroupObj();
		if( transEnemyNowPhase != null ) {
			transEnemyNowPhase = null;
		}
		// Rebuilds the phase slots by name with two digits, such as GroupObject03, creating any
		// group object that is missing.
		transEnemyNowPhase = new Transform[mstStage.EnemyGroupNum_Max+1];
		for( int i = 1; i <= mstStage.EnemyGroupNum_Max; ++i ) {
			string name = "GroupObject" + i.ToString("00");
			Transform next = transEnemy.Find(name);
			if( next == null ) {
				next = transEnemy.GetComponent<GameEnemyField>().MakeGroupObj( name );
			}
			transEnemyNowPhase[i] = next;
		}

		mUFOAppearTimeCounter = GetUfoAppearTime();

        for (int i = 0; i < mItemDropRate_Stage.Length; i++)
        {
            mItemDropRate_Stage[i] = mstStage.ItemRate[i];
        }

        GameEntryEnemyMake entries = transEnemyEntry.GetComponent<GameEntryEnemyMake>();
        entries.ReSetting();
    }

    /// <summary>
    /// Returns null in phase 0, because slot 0 is never filled.
    /// </summary>
    public Transform GetNowTransform()
    {
        return transEnemyNowPhase[mPhaseNo];
    }

    /// <summary>
    /// On stage 4, once METEORIGHT_FALL_TIME has elapsed, launches 1 to 10 meteors from one corner
    /// toward the opposite corner.
    /// </summary>
    private void FallMeteoright_Random()
    {
        if (!PlayTimeCounter)
        {
			return;
		}
        // 流星群ステージのみ
        if (mSelectStageNo != 4)
        {
            return;
        }
        if (mPhaseNo <= 0)
        {
            return;
        }
        if (mMeteoTimeCounter < ConstData.GetFloatNum(ConstData.FLOAT_NUM.METEORIGHT_FALL_TIME))
        {
            return;
        }
        
        mMeteoTimeCounter = 0.0f;
        int[] meteoriteRate = { 60, 90, 100 };
        float[] MeteoPosX = { -800, 480 * 3 };
        float[] MeteoPosY = { 200, 960 };
        Vector3 tSpot = new Vector3(0, 0, 0);
        Vector3 fSpot = new Vector3(0, 0, 0);

        int fallCnt = UnityEngine.Random.Range(1, 11);
        int randLR = UnityEngine.Random.Range(0, 2);	// 左右
        int randTB = UnityEngine.Random.Range(0, 2);    // 上下

        // ランダムに左右からの落下先を決定する
        tSpot.x = MeteoPosX[randLR];
        // The target always takes the other index, so meteors cross the screen; for example,
        // randLR 0 starts at x -800 and aims at x 1440.
        fSpot.x = MeteoPosX[1 - randLR];
        tSpot.y = MeteoPosY[randTB];
        fSpot.y = MeteoPosY[1 - randTB];

        Vector3 pos = tSpot;
        Vector3 target = fSpot;

        // 落ちる数だけ選択位置をずらす
        for (int i = 0; i < fallCnt; i++)
        {
            // Range(0, 8) gives 0 to 7, so each coordinate is offset by -100 to 250 in steps of
            // 50.
            pos.x = tSpot.x + UnityEngine.Random.Range(0, 8) * 50 - 100;
            pos.y = tSpot.y + UnityEngine.Random.Range(0, 8) * 50 - 100;
            target.x = fSpot.x + UnityEngine.Random.Range(0, 8) * 50 - 100;
            target.y = fSpot.y + UnityEngine.Random.Range(0, 8) * 50 - 100;

            int rate = UnityEngine.Random.Range(0, 100);

            // ランダムで隕石の大きさを決定
            for (int j = 0; j < meteoriteRate.Length; j++)
            {
                if (rate > meteoriteRate[j])
                {
                    continue;
                }

                CreateMeteoright(pos, target, (GameMeteorite.METEORITE_TYPE)(1 + j));
                break;
            }
        }
    }

    /// <summary>
    /// Returns the EntryNum of the first non-boss entry for the given phase, or 0 when GroupNo is
    /// zero or less, or when no entry matches.
    /// </summary>
    public int GetEnemyGroupNum(int GroupNo)
    {
        if (GroupNo <= 0)
        {
            return 0;
        }
        GameEnemyGroupBase[] entries = transEnemyEntry.GetComponentsInChildren<GameEnemyGroupBase>();
        foreach (GameEnemyGroupBase entry in entries)
        {
            if (entry.EntryPhaseNo != GroupNo)
            {
                continue;
            }
            if (entry.BossFlag)
            {
                continue;
            }
            return entry.EntryNum;
        }
        return 0;
    }

    // ラスボス討伐かどうか
    public bool CheckLastBoss()
    {
        if (mSelectStageNo == LAST_STAGE_NO && phase == mstStage.EnemyGroupNum_Max)
        {
            return true;
        }
        return false;
    }

    // 最終ステージかどうか
    public bool CheckLastStage()
    {
        if (mSelectStageNo == LAST_STAGE_NO)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the phase directly without loading appear data or entering enemies.
    /// </summary>
    public void SetJump_StageBoss()
    {
        mPhaseNo = mstStage.EnemyGroupNum_Max;
    }

    public void SetJump_MiddleBoss()
    {
        mPhaseNo = mstStage.EnemyGroupNum_AppearMiddleBoss;
    }

    /// <summary>
    /// Alpha is always 5/255; MOON uses RGB (235, 255, 255)/255, REMAIN uses (15, 56, 7)/255, and
    /// every other stage uses black.
    /// </summary>
    public void ChangeBackGroundColor()
    {
        if (mSelectStageNo > (byte)STAGE_BG_NO.MOTHER_SHIP)	// ラスボス宇宙ならBG表示しない
        {
            return;
        }

        Color colour = Color.black;
        colour.a = 5.0f / 255;
        switch (mSelectStageNo)
        {
            case (byte)STAGE_BG_NO.MOON:        // 月面
                colour.r = 235.0f / 255;
                colour.g = 1.0f;
                colour.b = 1.0f;
                GameMainController.GetInstance().camera2d.camera.backgroundColor = colour;
                break;
            case (byte)STAGE_BG_NO.REMAIN:      // 残骸
                colour.r = 15.0f / 255;
                colour.g = 56.0f / 255;
                colour.b = 7.0f / 255;
                GameMainController.GetInstance().camera2d.camera.backgroundColor = colour;
                break;
            default:
                GameMainController.GetInstance().camera2d.camera.backgroundColor = colour;
                break;
        }
    }
}
