/*
 * Animates a pair of repair cats that drive in, lower wheels, repair a boss and run off, as a
 * timed state machine in mMoveMode. SetMoveEntry starts the sequence. Each Update then runs every
 * state handler, and the one matching the current mode advances mMoveTime, then moves to the next
 * mode and resets the timer. Callers poll CheckRepairEnd and CheckMoveEnd to learn when the repair
 * has finished and when the cats have left. Pause and isStop freeze everything.
 */
using UnityEngine;

/*-----------------------------------------------*/
/**
 *	@ ゲーム中のボス修理猫
 */
/*-----------------------------------------------*/

public class GameRepairCat : MonoBehaviour
{
	public enum MOVE_MODE
	{
		NONE = 0,
		ENTRY,
		WHEEL_DOWN,
		REPAIR,
		REPAIR_END,
		RUN_AWAY,
	}
	public MOVE_MODE mMoveMode;

	const float LINE_Y = -313f;

	const float RUN_AWAY_TIME   = 1.0f;
	const float MOVE_ENTRY_TIME = 2.0f;

	const float RUN_AWAY_WAIT_TIME = 1.0f;
	const float WHEEL_DOWN_TIME = 0.5f;
	const float REPAIR_TIME = 2.0f;

	[SerializeField]
	private GameObject bossObject;
	[SerializeField]
	private GameObject[] WheelObject;
	[SerializeField]
	private GameObject[] CatObject;
	public bool isStop;

	private float mMoveTime;
	private float mMoveWaitTime;
	private Vector3 mNowPos;
	private Vector3 mNowRot;
	private Vector3 memPos;
	private float mRunAwayLength;
	/// <summary>
	/// Cat x positions before and after the wheel-down phase, and the wheel y range; the cat arrays
	/// are indexed 0 and 1 to match CatObject.
	/// </summary>
	private readonly float[] catStartPosX = new float[2]{-40f, 45f};
	private readonly float wheelStartPosY = 284f;
	private readonly float[] catTagPosX   = new float[2]{-65f, 71f};
	private readonly float wheelTagPosY   =  241f;

	void Start ()
	{
		this.mNowPos = transform.localPosition;
		this.mNowRot = Vector3.zero;
	}

	void Update ()
	{
		//ポーズ中止
		if (GameMainController.GetInstance().MainGamePause)
		{
			return;
		}

		if (isStop)
		{
			return;
		}
		// Handlers run in reverse order of the sequence, so a mode set by one handler is not run
		// by a later handler in the same frame, and each frame advances at most one stage.
		OnUpdate_MoveRunAway();
		OnUpdate_RepairEnd();
		OnUpdate_Repair();
		OnUpdate_WheelDown();
		OnUpdate_MoveEntry();
	}

	//! 修理が終わったか
	public bool CheckRepairEnd()
	{
		if(this.mMoveMode == MOVE_MODE.REPAIR_END)
		{
			return true;
		}

		return false;
	}

	//! 移動が終わったか
	public bool CheckMoveEnd()
	{
		if(this.mMoveMode == MOVE_MODE.NONE)
		{
			return true;
		}

		return false;
	}

	//! 逃走準備
	public void SetRunAway()
	{
		// Moves under the boss's parent so the cats no longer follow the boss; Unity's parent
		// setter keeps the world position, and memPos records the resulting local position as the
		// run-away start.
		this.transform.parent = this.bossObject.transform.parent;
		this.memPos = this.transform.localPosition;
		// 1 s wait in REPAIR_END before cat 0 turns around.
		this.mMoveWaitTime = 1.0f;

		// アニメーション停止
		this.CatObject[0].GetComponent<tk2dSpriteAnimator>().Stop();
		this.CatObject[1].GetComponent<tk2dSpriteAnimator>().Stop();

		// 修理終了
		this.mMoveMode = MOVE_MODE.REPAIR_END;
		this.mRunAwayLength = 800f;
		// Runs 800 units left when the boss's x scale is zero or positive, right when it is
		// negative.
		if(this.bossObject.transform.localScale.x >= 0 )
		{
			this.mRunAwayLength = -1 * this.mRunAwayLength;
		}
	}

	//! ホイール隠す
	public void InVisibleWheel()
	{
		foreach(var wheel in this.WheelObject)
		{
			wheel.SetActive(false);
		}
	}

	//! 画面外から登場
	public void SetMoveEntry()
	{
		// 登場開始
		mMoveMode = MOVE_MODE.ENTRY;

		// 位置
		mNowPos.x = -800f;
		mNowPos.y = LINE_Y;
		this.transform.localPosition = mNowPos;

		// ホイール位置リセット
		foreach(var wheel in this.WheelObject)
		{
			var mtp = wheel.transform.localPosition;
			mtp.y = this.wheelStartPosY;
			wheel.transform.localPosition = mtp;
			wheel.SetActive(true);
		}

		// 修理猫位置リセット
		for(int i = 0; i < 2; i++)
		{
			var mtp2 = this.CatObject[i].transform.localPosition;
			mtp2.x = this.catStartPosX[i];
			this.CatObject[i].transform.localPosition = mtp2;
		}
		// Cat 0 is mirrored for the entry and unmirrored in REPAIR_END before running away.
		this.CatObject[0].transform.localScale = new Vector3(-1, 1, 1);

		// 表示
		this.gameObject.SetActive(true);
	}

	//! ホイール、アニメーション後の処理
	private void OnUpdate_RepairEnd()
	{
		if(mMoveMode != MOVE_MODE.REPAIR_END)
		{
			return;
		}

		// ホイールのアニメーション待ち
		if(this.mMoveWaitTime > 0.0f)
		{
			this.mMoveWaitTime -= Time.deltaTime;
			if(this.mMoveWaitTime <= 0.0f)
			{
				this.CatObject[0].transform.localScale = new Vector3(1, 1, 1);
			}
			return;
		}

		// After the 1 s wait, a further RUN_AWAY_TIME (1 s) passes before the cats animate and
		// start running, so CheckRepairEnd stays true for about 2 s.
		mMoveTime += Time.deltaTime;

		if(mMoveTime < RUN_AWAY_TIME)
		{
			return;
		}
		mMoveTime = 0;

		// アニメーション開始
		this.CatObject[0].GetComponent<tk2dSpriteAnimator>().Play();
		this.CatObject[1].GetComponent<tk2dSpriteAnimator>().Play();

		// 逃げる開始
		mMoveMode = MOVE_MODE.RUN_AWAY;
	}

	//! ホイール回転だけ
	private void OnUpdate_Repair()
	{
		if(mMoveMode != MOVE_MODE.REPAIR)
		{
			return;
		}

		this.mMoveTime += Time.deltaTime;

		// 回転変化量
		var rate = this.mMoveTime / REPAIR_TIME;
		if(rate >= 1.0f)
		{
			rate = 1.0f;
		}

		// 回転量決める
		var rot = 720.0f * rate;

		// 回転量決める
		var rRate = Mathf.Sin(rot * Mathf.PI / 180) * 30;
		// Over the 2 s repair the angle sweeps 720 degrees, so the wheel tilt swings through two
		// full sine waves of ±30 degrees: rate 0.125 gives 90 → 30, rate 0.25 gives 180 → 0, and
		// it ends back at 0.
		this.mNowRot.z = rRate;

		// 回転
		foreach(var wheel in this.WheelObject)
		{
			// eulerAngles sets the world rotation, the same for every wheel.
			wheel.transform.eulerAngles = this.mNowRot;
		}

		if(this.mMoveTime < REPAIR_TIME)
		{
			return;
		}

		this.mMoveTime = 0;
		// Timer is cleared before SetRunAway, so REPAIR_END starts counting from zero.
		this.SetRunAway();
	}

	//! ホイール下降
	private void OnUpdate_WheelDown()
	{
		if(mMoveMode != MOVE_MODE.WHEEL_DOWN)
		{
			return;
		}

		this.mMoveTime += Time.deltaTime;
		var rate = this.mMoveTime / WHEEL_DOWN_TIME;
		if(rate >= 1.0f)
		{
			rate = 1.0f;
		}

		// 位置
		var wheelPosY = this.wheelStartPosY + ((this.wheelTagPosY - this.wheelStartPosY) * rate);
		// Wheels move from y 284 to 241 over 0.5 s while each cat slides from its start x to its
		// target x (cat 0: -40 to -65, cat 1: 45 to 71).
		foreach(var wheel in this.WheelObject)
		{
			var mtp = wheel.transform.localPosition;
			mtp.y = wheelPosY;
			wheel.transform.localPosition = mtp;
		}

		for(int i = 0; i < 2; i++)
		{
			var catPosX = this.catStartPosX[i] + ((this.catTagPosX[i] - this.catStartPosX[i]) * rate);
			var mtp2 = this.CatObject[i].transform.localPosition;
			mtp2.x = catPosX;
			this.CatObject[i].transform.localPosition = mtp2;
		}

		if(this.mMoveTime < WHEEL_DOWN_TIME)
		{
			return;
		}
		this.mMoveTime = 0.0f;

		// 修理開始
		this.mMoveMode = MOVE_MODE.REPAIR;

		// アニメーション開始
		this.CatObject[0].GetComponent<tk2dSpriteAnimator>().Play();
		this.CatObject[1].GetComponent<tk2dSpriteAnimator>().Play();
	}

	//! 画面外から移動
	private void OnUpdate_MoveEntry()
	{
		if(mMoveMode != MOVE_MODE.ENTRY)
		{
			return;
		}

		mMoveTime += Time.deltaTime;

		// 移動時間を計算
		float rate = mMoveTime / MOVE_ENTRY_TIME;
		if(rate >= 1.0f)
		{
			rate = 1.0f;
		}
		// Slides in from x -800 to 0 along LINE_Y over 2 s; at 1 s it is at -400.
		mNowPos.x = -800f * (1.0f - rate);
		mNowPos.y = LINE_Y;
		this.transform.localPosition = mNowPos;

		if(mMoveTime < MOVE_ENTRY_TIME)
		{
			return;
		}

		// アニメーション停止
		this.CatObject[0].GetComponent<tk2dSpriteAnimator>().Stop();
		this.CatObject[1].GetComponent<tk2dSpriteAnimator>().Stop();

		// ホイール下降
		mMoveTime = 0;
		mMoveMode = MOVE_MODE.WHEEL_DOWN;
	}

	//! 逃げ
	private void OnUpdate_MoveRunAway()
	{
		if(mMoveMode != MOVE_MODE.RUN_AWAY)
		{
			return;
		}

		mMoveTime += Time.deltaTime;

		// 移動時間を計算
		float rate = mMoveTime / RUN_AWAY_TIME;
		if(rate >= 1.0f)
		{
			rate = 1.0f;
		}
		// Over 1 s the cats travel mRunAwayLength from memPos; then they hide, go back under the
		// boss, and return to NONE with the timer reset.
		mNowPos.x = memPos.x + (mRunAwayLength * rate);
		mNowPos.y = memPos.y;
		this.transform.localPosition = mNowPos;

		if(mMoveTime < RUN_AWAY_TIME)
		{
			return;
		}

		// 移動終了
		this.gameObject.SetActive(false);
		this.transform.parent = this.bossObject.transform;
		this.mMoveMode = MOVE_MODE.NONE;
		this.mMoveTime = 0;
	}
}
