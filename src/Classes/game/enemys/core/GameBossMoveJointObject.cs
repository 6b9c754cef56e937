/*
 * Drives one boss segment: its cover slide, a shake-and-explode effect, a laugh jitter, a
 * shrink-and-fall followed by a regrow, and timed bit shots, all stepped in ObjMovement in a fixed
 * order. Path movement is not stepped there. Instead, an InitMove_ method sets up a pattern; then,
 * each frame, OnMoveTimeUpdate, OnMoveRate and the matching Move method must be called, with
 * CheckMoveEnd polled for the end. OpenCover with fallflag chains the states: the open slide, then
 * two seconds of laughing, then a fall with a shrink, after which InitMove_Together queues a
 * regrow.
 */
using System;
using UnityEngine;

public class GameBossMoveJointObject : GameEnemyChildObjectBase {
    [SerializeField]
    private Vector3 CoverBasePos;

    [SerializeField]
    private Vector3 CoverUpperPos;

    [SerializeField]
	private tk2dSprite[] objSpres;

    [SerializeField]
    private GameObject coverObj;

    [SerializeField]
    private GameBossBitHole bossBitHole;

    /// <summary>
    /// Opening lasts 0.5 s. CloseMoveCover also interpolates over this value but stays active until
    /// CLOSE_COVER_TIME.
    /// </summary>
    private const float OPEN_COVER_TIME = 0.5f;
    private const float FALL_DOWN_TIME = 1.0f;
    private const float CLOSE_COVER_TIME = 1.0f;

    private const float BOTTOM_UP_TIME = 1.0f;

	int exploadCount;
	/// <summary>
	/// An offset table read as [row, 0] for x and [row, 1] for y, with the row chosen by
	/// exploadCount % 8.
	/// </summary>
	private int[,] exploadPos = 
		new int[,]	{{  30,120 },
					 {-15,  0 },
					 {-30, 30 },
					 { 15, 90 },
					 { 30,  0 },
					 {-15,120 },
					 {-30, 90 },
					 { 15, 30 },
		};

	/// <summary>
	/// Suppresses the shake and the explosions during the first open only; it is cleared when any
	/// open slide finishes.
	/// </summary>
	bool firstOpenFlag = true;

    Vector3 objPosition;

    bool isOpen;
    bool isOpenMove;
    bool isCloseMove;
    float mMoveCoverTime;

	Vector3 memPos3;
	Vector3 tagPos3;

	float mBitShotTime;

	float mMoveRate;

    public bool isExMoveFlag{get; set;}
    public bool isShieldDesotry{get; set;}
    public float mMoveTime{get; set;}
    public float mMoveEndTime{get; set;}
    public float mMoveWaitTime{get; set;}
    public float mNowMoveSpeed{get; set;}
    public float mMaxMoveSpeed{get; set;}
    public float mBrakeTime{get; set;}
    public byte mObjectNo{get; set;}

    public bool isBitShot{get; set;}

    bool isFallDown;
    bool isBottomUp;
    float mScaleTime;
    bool isOpenEndFall;
    bool isNoSE;

    bool isLaugh;
    float mLaughTime;
    float mLaughWaitTime;
    bool isLaughMove;
    Vector3 memBottomPos;

    byte mShakeCount = 0;

    /// <summary>
    /// Init this instance.
    /// </summary>
    protected override void ObjInit() {
		base.ObjInit();
        // objSpres must hold at least three sprites: index 0 is saved here and restored after the
        // laugh, and LaughMove also moves index 2.
        memBottomPos = objSpres[0].transform.localPosition;

        currentPos.z = mBasePosZ;

        firstOpenFlag = true;
    }

    [SerializeField]
    private float mBasePosZ;


    /// <summary>
    /// BottomUpMove waits while isFallDown is set, so a regrow requested mid-fall starts only after
    /// the fall completes. The two share mScaleTime, and each resets it when it finishes.
    /// </summary>
    protected override void ObjMovement() {
        BottomUpMove();
        FallDownMove();

        LaughMove();

        OpenMoveCover();

        CloseMoveCover();

        // ビット射出.
        BitShot();

    }

    protected override void ObjDie() {
    }

    /// <summary>
    /// 爆発エフェクト
    /// </summary>
    protected override void ObjDieEffect() {
    }

    void LaughMove() {
        if(isLaugh==false) return;
        if(isBottomUp==true) return;

        // mLaughTime counts every frame, but the jitter steps only every 0.05 s. Two seconds of
        // laughing therefore give about 40 alternating 20-unit shifts of sprites 0 and 2 in
        // opposite directions.
        mLaughTime += Time.deltaTime;

        if(mLaughWaitTime > 0.0f) {
            mLaughWaitTime -= Time.deltaTime;
            return;
        } else {
            mLaughWaitTime = 0.05f;
        }

        Vector3 mPos = objSpres[0].transform.localPosition;
        Vector3 mPosB = objSpres[2].transform.localPosition;
        if(isLaughMove==true) {
            mPos.y += 20;
            mPosB.y -= 20;
        } else {
            mPos.y -= 20;
            mPosB.y += 20;
        }

        objSpres[0].transform.localPosition = mPos;
        objSpres[2].transform.localPosition = mPosB;

        isLaughMove = !isLaughMove;

        if(mLaughTime < 2.0f) return;

        isLaugh = false;

        mLaughWaitTime = 0.0f;
        mLaughTime = 0.0f;

        // A finished laugh starts the fall unless a regrow is pending.
        if(isBottomUp==false) {
            isFallDown = true;
        }

        objSpres[0].transform.localPosition = memBottomPos;

    }

    void BottomUpMove() {
        if(isBottomUp==false) return;

        if(isFallDown==true) return;

        mScaleTime += Time.deltaTime;
        // Scale rises linearly from 0 to 1 over one second, for example to 0.25 after 0.25 s.
        float mRate = mScaleTime / BOTTOM_UP_TIME;
        if(mRate >= 1.0f) {
            mRate = 1.0f;
        }

        float set = mRate;

        Vector3 mScale = transform.localScale;
        mScale.x = set;
        mScale.y = set;
        transform.localScale = mScale;

        if(mScaleTime >= BOTTOM_UP_TIME) {
            mScaleTime = 0.0f;

            isBottomUp = false;

            isOpenEndFall = false;
            isFallDown = false;
        }
    }

    void FallDownMove() {
        if(isFallDown==false) return;

        mScaleTime += Time.deltaTime;

        float mRate = mScaleTime / FALL_DOWN_TIME;
        if(mRate >= 1.0f) {
            mRate = 1.0f;
        }

		// Drops 200 units per second while the scale shrinks from 1 to 0 over one second.
		currentPos.y -= Time.deltaTime/0.1f * 20.0f;

		float set0 = 1.0f - mRate;

        Vector3 mScale = transform.localScale;
        mScale.x = set0;
        mScale.y = set0;
        transform.localScale = mScale;

        if(mScaleTime >= FALL_DOWN_TIME) {
            mScaleTime = 0.0f;

            isFallDown = false;
        }
    }

    void OpenMoveCover() {
        if(isOpenMove==false) return;

        mMoveCoverTime += Time.deltaTime;

        float mRate = mMoveCoverTime / OPEN_COVER_TIME;
        if(mRate >= 1.0f) mRate = 1.0f;

        // At 0.25 s the rate is 0.5, so the cover sits halfway between its base and upper
        // positions.
        Vector3 mPos = CoverBasePos + ((CoverUpperPos-CoverBasePos) * mRate);

		coverObj.transform.localPosition = mPos;

		OnUpdate_ShakeExpload();

        if(mMoveCoverTime >= OPEN_COVER_TIME) {
			firstOpenFlag=false;

            mShakeCount = 0;

            mMoveCoverTime = 0.0f;

            isOpenMove = false;

            // Only an open requested with fallflag leads into the laugh.
            if(isOpenEndFall==true) {
                isLaugh=true;
            }
        }
    }

    void OnUpdate_ShakeExpload() {
		if(firstOpenFlag==true) return;

		exploadCount++;
        // Every fifth frame spawns an explosion. Counts 5, 10, 15 and 20 read rows 5, 2, 7 and 4,
        // and successive blasts cycle through all eight offsets.
        if(exploadCount%5==0) {
			Vector3 bossPos = currentPos + transform.parent.localPosition;
			int setCnt = (exploadCount % 8);
			bossPos.x += exploadPos[setCnt,0];
			bossPos.y += exploadPos[setCnt,1];
			CreateExploadEffect(bossPos,4);
			if(!isNoSE) GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
        }

        mShakeCount++;

        // Odd counts give +15 and even counts give -15, so the x jitter cancels over each pair of
        // frames. OpenCover resets the count to 0, which makes the first step +15.
        float setValue = mShakeCount % 2;
        if(setValue == 0.0f) {
            setValue = -1.0f;
        }
        setValue *= 15;

        currentPos.x += setValue;
	}

    void BitShot() {
        if(isBitShot==false) return;

        mBitShotTime+=Time.deltaTime;
        // The interval comes from the bit hole, so changing its mBitShotTime changes this
        // segment's firing rate.
        if(mBitShotTime < bossBitHole.mBitShotTime) return;

        mBitShotTime = 0.0f;

        bossBitHole.CallBitShot(false);
    }

    void CloseMoveCover() {
        if(isCloseMove==false) return;

        mMoveCoverTime += Time.deltaTime;

        float mRate = mMoveCoverTime / OPEN_COVER_TIME;
        if(mRate >= 1.0f) mRate = 1.0f;

        Vector3 mPos = CoverUpperPos + ((CoverBasePos-CoverUpperPos) * mRate);
        coverObj.transform.localPosition = mPos;

        if(mMoveCoverTime >= CLOSE_COVER_TIME) {
            mMoveCoverTime = 0.0f;

            isCloseMove = false;
        }
    }

    public void OpenCover(bool fallflag=false, bool isNoSE=false) {
        if(isOpen==true) return;

        mShakeCount = 0;

        isOpen=true;
        isOpenMove = true;

        isOpenEndFall = fallflag;
        this.isNoSE = isNoSE;
    }

    public void CloseCover() {
        if(isOpen==false) return;

        isOpen=false;
        isCloseMove = true;
    }

    // 色変更.
    public void SetColor(Color color) {
        foreach(tk2dSprite mSpr in objSpres) {
            mSpr.color = color;
        }
    }

    public void OnMoveTimeUpdate(float typeSpeed) {
        if(mMoveWaitTime > 0.0f) {
            mMoveWaitTime -= Time.deltaTime;
            return;
        }

        // At mNowMoveSpeed 10 and typeSpeed 1, time advances by 1 per second, so an end time of 3
        // takes three seconds after the wait.
        mMoveTime += (Time.deltaTime * mNowMoveSpeed * 0.1f * typeSpeed);
    }

    public void OnMoveRate() {
        // The Move methods read mMoveRate, so this must run after OnMoveTimeUpdate each frame, and
        // mMoveEndTime must be nonzero.
        mMoveRate = mMoveTime / mMoveEndTime;
        if(mMoveRate >= 1.0f) {
            mMoveRate = 1.0f;
        }
    }

	/// <summary>
	/// Unlike OnMoveRate, this result is not clamped and exceeds 1 once mMoveTime passes the end.
	/// </summary>
	public float GetTimeRate() {
		float set = mMoveTime / mMoveEndTime;
        return set;
    }

    public void MoveLine() {
        if(isLaugh==true)return;
        if(isFallDown==true) return;

		if(mMoveTime >= mMoveEndTime) return;

		Vector3 setPos = memPos3 + (tagPos3-memPos3) * mMoveRate;

		currentPos = setPos;
    }

    public void MoveTogether() {
        // Unlike MoveLine, this keeps moving during the laugh, so the segment can regroup at the
        // origin while its jitter plays.
        if(isFallDown==true) return;

		if(mMoveTime >= mMoveEndTime) return;

		Vector3 setPos = memPos3 + (tagPos3-memPos3) * mMoveRate;

		currentPos = setPos;
    }

    public void MoveCiycleOut() {
        if(isFallDown==true) return;

		if(mMoveTime >= mMoveEndTime) return;

        if(currentPos.x <= -480) return;

		// The angle advances 180° per unit of mMoveTime, and mObjectNo offsets the segments by
		// 120°; at mMoveTime 0.5, segment 1 sits at 210°.
		float angle = ((mMoveTime * 0.5f) * 360.0f + (mObjectNo * 120.0f)) % 360.0f;

		// The ellipse grows with mMoveRate up to radii of 600 by 300. Updates stop once x reaches
		// -480.
		float setX = Mathf.Cos(angle * Mathf.Deg2Rad) * (240.0f * mMoveRate * 2.5f);
		float setY = Mathf.Sin(angle * Mathf.Deg2Rad) * (120.0f * mMoveRate * 2.5f);
		currentPos.x = setX;
		currentPos.y = setY;
    }

    public void MoveCiycleIn() {
        if(isLaugh==true) return;
        if(isFallDown==true) return;

		if(mMoveTime >= mMoveEndTime) return;

        if(currentPos.x <= -400 && mMoveRate >= 0.5f) return;

		// rate runs from 1 at the start, to 0 at mid-move, to -1 at the end. The 480 by 240
		// ellipse therefore shrinks to the centre and then grows on the opposite side; at
		// mMoveRate 0.25 the radii are 240 by 120.
		float rate = (0.5f - mMoveRate) * 2.0f;
		float angle = ((mMoveTime * 0.5f) * 360.0f) % 360.0f;

		float setX = Mathf.Cos(angle * Mathf.Deg2Rad) * (480.0f * rate);
		float setY = Mathf.Sin(angle * Mathf.Deg2Rad) * (240.0f * rate);
		currentPos.x = setX;
		currentPos.y = setY;
    }

    public void MoveRadium() {
        if(isLaugh==true) return;
        if(isFallDown==true) return;

		if(mMoveTime >= mMoveEndTime) return;

		// A half-turn over the move. With memPos3 at (0, 400), the segment goes from (320, 400)
		// through (0, -200) to (-320, 400), mirrored in x when isExMoveFlag is set.
		float angle = (mMoveRate * 180.0f);

        float setX = Mathf.Cos(angle * Mathf.Deg2Rad) * 320f + memPos3.x;
        float setY = Mathf.Sin(angle * Mathf.Deg2Rad) * (-600f) + memPos3.y;
        if(isExMoveFlag==true) {
            setX *= -1;
        }
        currentPos.x = setX;
        currentPos.y = setY;

    }

    public bool CheckMoveEnd() {
		if(mMoveTime >= mMoveEndTime) return true;

        return false;
    }

	/// <summary>
	/// Zeroing the speed stops OnMoveTimeUpdate from advancing time.
	/// </summary>
	public bool SpeedBrake() {
        mNowMoveSpeed = 0.0f;
        return true;
    }

    public void RepairSpeed() {
        mNowMoveSpeed = mMaxMoveSpeed;
    }

    public void ClearTimeState() {
        mMoveTime = 0.0f;
        mMoveWaitTime = 0.0f;
    }

    public void ClearSpeadBrake() {
        mBrakeTime = 0.0f;
    }

    public void InitMove_Together() {
		memPos3 = currentPos;
		tagPos3 = Vector3.zero;
		tagPos3.z = currentPos.z;
		mMoveEndTime = 1.0f;
        isBitShot = false;

        // If the fall chain ran and the laugh is over, a regrow is queued. Otherwise any pending
        // laugh or fall is cancelled and the bottom sprite is put back.
        if(isOpenEndFall==true && isLaugh==false) {
            isBottomUp = true;
        } else {
            isFallDown = false;
            isLaugh=false;
            isOpenEndFall = false;
            objSpres[0].transform.localPosition = memBottomPos;
        }
    }
    public void InitMove_CiycleOut(byte no) {
        mObjectNo = no;
		mMoveEndTime = 5.0f;
        isBitShot = false;
    }

    public void InitMove_CiycleIn(byte no) {
        // Each segment waits no seconds before moving, so segment 2 starts two seconds after
        // segment 0.
        mMoveWaitTime = (float)no * 1.0f;
        mMoveEndTime = 10.0f;
        mObjectNo = no;
        isBitShot = true;

        Vector3 set = new Vector3(1.0f,1.0f,1.0f);

        transform.localScale = set;
    }

    public void InitMove_Side(byte no) {
		memPos3.x = -480.0f;
		tagPos3.x = 480.0f;
        // Integer Random.Range(0, 2) yields 0 or 1, so the direction is reversed half of the time.
        if(UnityEngine.Random.Range(0,2) == 0) {
            memPos3.x = memPos3.x * -1.0f;
            tagPos3.x = tagPos3.x * -1.0f;
        }
		// Rows are 180 units apart going downward; segment 2 runs at y -360 after a two-second
		// wait.
		memPos3.y = no * 180 * -1;
		tagPos3.y = no * 180 * -1;
		mMoveWaitTime = (float)no * 1.0f;
        mMoveEndTime = 3.0f;
        mObjectNo = no;
        isBitShot = false;

        Vector3 set = new Vector3(1.0f,1.0f,1.0f);

        transform.localScale = set;
    }

    public void InitMove_Radium(byte no) {
        memPos3.x = 0.0f;
        memPos3.y = 400.0f;
        if(UnityEngine.Random.Range(0,2) == 0) {
            isExMoveFlag = true;
        } else {
            isExMoveFlag = false;
        }
        mMoveEndTime = 3.0f;
        mMoveWaitTime = (float)no * 1.0f;
        mObjectNo = no;
        isBitShot = false;

        Vector3 set = new Vector3(1.0f,1.0f,1.0f);

        transform.localScale = set;
    }

}
