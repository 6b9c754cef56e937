/*
 * Moves one of the boss's two arms along scripted paths. A caller picks a path with SetPlayMove,
 * or the entry drop with SetPlay_StartMove. Each frame, ObjMovement runs OnArmMove and then
 * OnShake. In OnArmMove the handler matching mMoveType advances a shared clock, interpolates
 * position and z angle between a start and a target, and when done chains to the next path.
 * OnShake jitters the arm around an anchor. A running shake, and the 0.3 second pause after it,
 * suspend path moves, and armType picks the entry in every two-entry table.
 */
using UnityEngine;

/// <summary>
/// ボスボール 腕
/// </summary>
public class GameBossBigArm : GameEnemyChildObjectBase
{
	/// <summary>
	/// Cast to byte, this value indexes the two-entry tables: LEFT uses entry 0 and RIGHT uses
	/// entry 1.
	/// </summary>
	enum ARM_TYPE : int
	{
		LEFT,
		RIGHT,
	}

	/// <summary>
	/// 移動タイプ
	/// </summary>
	public enum MOVE_TYPE : int
	{
		/// <summary>
		/// With NONE no handler in OnArmMove matches, so the arm moves only by shakes or the entry
		/// drop.
		/// </summary>
		NONE,
		CENTER,
		/// <summary>
		/// SCREEN_OUT_SIDE ends every chain, because its handler sets NONE when done and starts
		/// nothing new.
		/// </summary>
		SCREEN_OUT_SIDE,
		FALL_DOWN,
		UNDER_MOVE,
		FALL_DIRECT_DOWN,
		FALL_DIRECT_DOWN_PRE,
		REPAIR_UP,
		REPAIR_DOWN,
		FALL_DUBLE_DIRECT_DOWN_PRE,
		FALL_DUBLE_DIRECT_DOWN,
	}

	/// <summary>
	/// シェイク方向
	/// </summary>
	public enum SHAKE_DIRCETION : int
	{
		WIDTH,
		HEIGHT,
	}

	/// <summary>
	/// シェイクのスピードタイプ
	/// </summary>
	public enum SHAKE_SPEED_TYPE : int
	{
		/// <summary>
		/// NOMAL keeps the full width. GAIN grows from zero to full over the shake, and DOWN
		/// shrinks from full to zero.
		/// </summary>
		NOMAL,
		GAIN,
		DOWN,
	}

	/// <summary>ベースの倍率</summary>
	private const float BASE_TIME_SCALE 	= 3.0f;
	/// <summary>腕からの出現位置</summary>
	private const float START_ARM_POSY		= 700.0f;
	/// <summary>腕からの目的出現位置</summary>
	private const float START_TARGET_ARM_POSY=  50.0f;
	/// <summary>画面下からの位置</summary>
	private const float UNDER_TAGERT_LINE 	= -800.0f;
	/// <summary>再セットを行うまでの時間 デフォルト</summary>
	private const float WAIT_TIME = 1.0f;
	
	/// <summary>ターゲットに向かって進行するスピード</summary>
	private const float ATTACK_MOVE_SPEED = 150.0f;

	/// <summary>出現までの時間</summary>
	private const float START_MOVE_TIME = 0.5f;

	/// <summary>出現までの候補位置</summary>
	private readonly float[] mArmCenterPos = new float[]
	{
		-487.0f,
		 493.0f
	};
	
	/// <summary>
	/// 画面外の位置
	/// </summary>
	private readonly float[] mArmScreenOutPos = new float[]
	{
		-900.0f,
		 900.0f
	};

	/// <summary>
	/// 落下用　出現地点x
	/// </summary>
	private readonly float[] fallAppearStartPosX = new float[]
	{
		-440.0f,
		440.0f
	};
	/// <summary>
	/// 落下用　出現地点y
	/// </summary>
	private readonly float fallAppearStartPosY = 480.0f;
	/// <summary>
	/// 落下用　出現地点ｒ
	/// </summary>
	private readonly float[] fallAppearStartRot = new float[]
	{
		30.0f,
		-30.0f
	};


	/// <summary>
	/// 落下用　目標地点y
	/// </summary>
	private readonly float fallTagPosY;
	/// <summary>
	/// 落下用　目標地点x
	/// </summary>
	private readonly float[] fallTagPosX = new float[]
	{
		-380.0f,
		380.0f,
	};
	/// <summary>
	/// 落下用　目標地点ｒ
	/// </summary>
	private readonly float[] fallTagRot = new float[2];


	/// <summary>
	/// フォールダイレクト用目標地点x
	/// </summary>
	private readonly float[] fallDirectTagPosX = new float[]
	{
		-376.0f,
		376.0f,
	};
	/// <summary>
	/// フォールダイレクト用目標地点y
	/// </summary>
	private readonly float fallDirectTagPosY = -282.0f;

	/// <summary>
	/// フォールダブルダイレクト用目標地点y
	/// </summary>
	private readonly float fallDirectDoubleTagPosY = -182.0f;
	/// <summary>
	/// フォールダブルダイレクト用目標地点x
	/// </summary>
	private readonly float[] fallDirectDoubleTagPosX = new float[]
	{
		-600.0f,
		600.0f,
	};

	/// <summary>
	/// フォールダイレクト用目標地点rot
	/// </summary>
	private readonly float[] fallDirectStartRot = new float[]
	{
		 35.0f,
		-35.0f,
	};

	/// <summary>
	/// フォールダイレクト用目標地点rot
	/// </summary>
	private readonly float[] fallDirectTagRot = new float[]
	{
		-15.0f,
		 15.0f,
	};

	/// <summary>
	/// フォールダイレクト用出現地点x
	/// </summary>
	private readonly float[] fallDirectAppearStartPosX = new float[]
	{
		-476.0f,	
		 476.0f
	};
	/// <summary>
	/// フォールダイレクト用出現地点y
	/// </summary>
	private readonly float fallDirectAppearStartPosY = 100.0f;

	/// <summary>
	/// アンダー移動用　目標地点x
	/// </summary>
	private readonly float[] underTagPosX = new float[]
	{
		-660.0f,
		 660.0f,
	};

	/// <summary>
	/// アンダー移動用　目標地点rot
	/// </summary>
	private readonly float[] underTagRot = new float[]
	{
		-60.0f,
		 60.0f,
	};

	/// <summary>
	/// リペア上移動用地点x
	/// </summary>
	private readonly float[] repairStartPosX = new float[]
	{
		-426.0f,
		 426.0f,
	};
	/// <summary>
	/// リペア上移動用地点y
	/// </summary>
	private readonly float repairStartPosY = 130.0f;

	/// <summary>
	/// リペア上移動用地点rot
	/// </summary>
	private readonly float[] repairStartRot = new float[]
	{
		 25.0f,
		-25.0f,
	};

	/// <summary>
	/// リペア下移動用地点y
	/// </summary>
	private readonly float repairTagPosY = 60.0f;
	/// <summary>
	/// リペア下移動用地点rot
	/// </summary>
	private readonly float[] repairTagRot = new float[]
	{
		-15.0f,
		 15.0f,
	};

	/// <summary>スタート移動のウェイト</summary>
	[SerializeField]
	private float mStartWaitTime;
	/// <summary>アームのタイプ　LEFT,RIGHT</summary>
	[SerializeField]
	private ARM_TYPE armType;
	/// <summary>移動のタイプ</summary>
	public MOVE_TYPE mMoveType;
	/// <summary>シェイク</summary>
	private SHAKE_SPEED_TYPE mShakeSpeedType;
	/// <summary>シェイク方向</summary>
	private SHAKE_DIRCETION mShakeDir;

	/// <summary>出現移動中か</summary>
	private bool isStartMove;
	/// <summary>移動スピード</summary>
	private float mMoveTime;
	/// <summary>ウエイトカウンタ</summary>
	private float mWaitTime;

	/// <summary>
	/// Anchor shared by path moves and shakes. SetPlayMove and SetShake both overwrite it, and
	/// whichever ran last sets the point that both interpolate from or jitter around.
	/// </summary>
	private Vector3 memMoveStartPos;
	private Vector3 tagMovePos;
	/// <summary>
	/// z angles in degrees, blended by moveRate in the rotation updates.
	/// </summary>
	private float  startRot;
	private float  tagRot;
	/// <summary>
	/// Nominal duration. A move really lasts moveEndTime * BASE_TIME_SCALE on the scaled clock.
	/// </summary>
	private float  moveEndTime;
	/// <summary>
	/// Path progress from 0 to 1, clamped in OnUpdate_Time.
	/// </summary>
	private float  moveRate;
	private bool   isShake;
	/// <summary>
	/// Flipped every shake frame so the offset alternates sign.
	/// </summary>
	private bool   isShakeOfsX;
	private float  mShakeEndTime;
	private float  mShakeWidth;
	private float  mShakeTime;
	/// <summary>
	/// Only z is ever written, so x and y rotation stay 0.
	/// </summary>
	private Vector3 nowRot;
	/// <summary>シェイクのウェイト</summary>
	private float mShakeEndWaitTime;

	/// <summary>アーム側のスピードアップ率</summary>
	public float baseSpeed;

	/// <summary>ストップステート</summary>
	public bool isStop;

	/// <summary>移動が終わった時にボスをシェイクする</summary>
	public bool isMoveEndBossShake;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void ObjInit()
	{
		base.ObjInit();
		//モデル有効化
		isVisible		= true;
		// The arm takes no damage and is typed FRAME.
		isNoDamage 		= true;

		mEnemyType	  	= EnemyType.FRAME;
		
		Vector3 tpos	= base.transform.localPosition;
		// Parks the arm at y 700; OnMove_Start later drops it to 50.
		tpos.y			= START_ARM_POSY;
		currentPos		= tpos;

		nowRot = new Vector3(0.0f,0.0f,0.0f);
	}

	/// <summary>
	/// オブジェクト移動
	/// </summary>
	protected override void ObjMovement()
	{
		// isStop freezes the base movement as well as the arm logic.
		if(isStop) return;

		base.ObjMovement();
		OnObjectUpdate();
	}

	/// <summary>
	/// 敵の死ぬときに呼ばれる　継承先で個別にしたい場合はここをオーバーライドする
	/// </summary>
	protected override void ObjDie(){}

	/// <summary>
	/// 破壊時の敵のエフェクト
	/// </summary>
	protected override void ObjDieEffect (){}


	/// <summary>
	/// オブジェクトの個別アップデート
	/// </summary>
	private void OnObjectUpdate()
	{
		/// アームの移動
		OnArmMove();
		/// シェイク
		OnShake ();
	}


	/// <summary>
	/// シェイク
	/// </summary>
	private void OnShake()
	{
		if(!isShake) return;
		/// タイムをカウント
		mShakeTime += Time.deltaTime;
		/// レートを計算
		float moveRate = mShakeTime / mShakeEndTime;

		// This local moveRate shadows the field, so a shake never disturbs path progress.
		if(moveRate > 1.0f) moveRate = 1.0f;
		/// シェイクのタイプで割合を算出
		switch(mShakeSpeedType)
		{
			// GAIN is not listed, so it keeps the raw elapsed fraction. For DOWN with width 10 and
			// endTime 0.5, at 0.1 seconds the rate is 0.2, inverted to 0.8, giving an offset of 8
			// that flips sign each frame.
			case SHAKE_SPEED_TYPE.NOMAL: moveRate = 1; break;
			case SHAKE_SPEED_TYPE.DOWN:  moveRate = 1.0f - moveRate; break;
		}

		/// オフセット値を算出
		float ofs = moveRate * mShakeWidth;
		if(isShakeOfsX) ofs *= -1;


		isShakeOfsX = !isShakeOfsX;

		Vector3 tpos = memMoveStartPos;

		/// シェイク向き
		switch(mShakeDir)
		{
			case SHAKE_DIRCETION.WIDTH:  tpos.x += ofs; break;
			case SHAKE_DIRCETION.HEIGHT: tpos.y += ofs; break;
		}

		// Each frame the position is rebuilt from the anchor, so the jitter never drifts. With
		// DOWN the last frame lands exactly on the anchor.
		currentPos = tpos;
		
		/// シェイクが終了した
		if(mShakeTime >= mShakeEndTime)
		{
			mShakeTime = 0.0f;
			isShake = false;
			isShakeOfsX = false;
			// Starts a 0.3 second pause during which OnArmMove runs no handler.
			mShakeEndWaitTime = 0.3f;
		}
	}

	/// <summary>
	/// アームの移動
	/// </summary>
	private void OnArmMove()
	{
		/// シェイク中なら何もしない
		if(isShake) return;

		if(mShakeEndWaitTime > 0.0f)
		{
			mShakeEndWaitTime -= Time.deltaTime;
			// While the pause runs, no handler below is called. Each handler returns unless
			// mMoveType matches. Most successors sit earlier in this list, so a chained path
			// usually starts next frame. SCREEN_OUT_SIDE chained from repair-down or either
			// direct-fall handler is reached later in the same pass. OnMove_Start is gated by
			// isStartMove instead and can run alongside a path.
			return;
		}

		/// フォールダブルダイレクト移動
		OnMove_FallDirectDoubleDown();
		/// フォールダブルダイレクト前移動
		OnMove_FallDirectDoubleDownPre	();
		/// 修理の時の下移動
		OnMove_RepairDown	();
		/// 修理の上移動が終わったとき
		OnMove_RepairUp		();
		/// フォールダイレクト移動
		OnMove_FallDirectDown();
		/// フォールダイレクト移動
		OnMove_FallDirectDownPre();
		/// 下に移動する
		OnMove_UnderMove ();
		/// 下落する
		OnMove_FallDown	 ();
		// 画面横まで移動
		OnMove_ScreenSideOut();
		/// 中心までいどうさせる
		OnMove_Center	 ();
		/// 移動開始アームにする
		OnMove_Start	 ();
	}

	#region パブリック関数

	

	/// <summary>
	/// シェイクをセットする
	/// </summary>
	public void SetShake(float width,float endTime,SHAKE_SPEED_TYPE shakeSpdType,SHAKE_DIRCETION shakeDir)
	{
		isShake 		 = true;
		memMoveStartPos	 = base.transform.localPosition;
		mShakeTime 		 = 0.0f;
		mShakeEndTime	 = endTime;
		mShakeWidth		 = width;
		mShakeSpeedType  = shakeSpdType;
		mShakeDir 		 = shakeDir;
		// Every shake also plays the BOSS_DESTORY sound.
		GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
	}

	/// <summary>
	/// 移動をセットする
	/// </summary>
	/// <param name="moveType"></param>
	public void SetPlayMove(MOVE_TYPE moveType,float waitTime,bool bossShake = false)
	{
		isMoveEndBossShake = bossShake;

		mMoveType 	    = moveType;
		// Moves start from the current position unless the case below overrides the start.
		memMoveStartPos = currentPos;
		mMoveTime 	    = 0;
		// Resetting progress here lets a finishing handler chain a new move from inside its own
		// update.
		moveRate		= 0;
		mWaitTime       = waitTime;

		switch(moveType)
		{
			case MOVE_TYPE.CENTER:
				moveEndTime = 0.2f;

				// CENTER slides at y 50 from the current x to the side's center x, with rotation
				// reset; for LEFT the target x is -487.
				memMoveStartPos.y = START_TARGET_ARM_POSY;
				tagMovePos  	  =  memMoveStartPos;

				tagMovePos.x	  = mArmCenterPos[(byte)armType];
				tagMovePos.y	  = START_TARGET_ARM_POSY;

				ZeroClear_Rot();

				break;

			case MOVE_TYPE.SCREEN_OUT_SIDE:
				moveEndTime = 0.5f;
				tagMovePos = memMoveStartPos;
				// Only x changes, and its handler never updates rotation, so the arm leaves at its
				// last angle.
				tagMovePos.x = mArmScreenOutPos[(byte)armType];
				break;

			case MOVE_TYPE.FALL_DOWN: 
				moveEndTime  = 0.2f;
				/// 出現時の座標
				memMoveStartPos.x = fallAppearStartPosX[(byte)armType];
				memMoveStartPos.y = fallAppearStartPosY;

				startRot = fallAppearStartRot[(byte)armType];

				/// ターゲット座標
				tagMovePos   	  =  memMoveStartPos;
				tagMovePos.x 	  = fallTagPosX[(byte)armType];
				tagMovePos.y	  = fallTagPosY;
				tagRot 			  = fallTagRot[(byte)armType];
				break;

			case MOVE_TYPE.UNDER_MOVE: 
				moveEndTime  = 2.0f;
				/// ターゲット座標
				tagMovePos 	 = memMoveStartPos;
				tagMovePos.y = UNDER_TAGERT_LINE;
				// From wherever the arm is, it sinks to y -800 at x ±660 while turning from 0 to
				// ±60 degrees.
				tagMovePos.x = underTagPosX[(byte)armType];
				startRot 			= 0.0f;
				tagRot 			= underTagRot[(byte)armType];
				break;

			case MOVE_TYPE.FALL_DIRECT_DOWN:
				moveEndTime  = 0.5f;
				/// 出現時の座標
				memMoveStartPos.x = fallDirectAppearStartPosX[(byte)armType];
				memMoveStartPos.y = fallDirectAppearStartPosY;

				startRot = fallDirectStartRot[(byte)armType];

				/// ターゲット座標
				tagMovePos   	  =  memMoveStartPos;
				// Falls from (±476, 100) to (±376, -282) while the tilt swings from ±35 to ∓15
				// degrees.
				tagMovePos.x 	  = fallDirectTagPosX[(byte)armType];
				tagMovePos.y	  = fallDirectTagPosY;
				tagRot 			  = fallDirectTagRot[(byte)armType];
				break;

			case MOVE_TYPE.FALL_DIRECT_DOWN_PRE:
				moveEndTime  = 0.5f;
				/// 出現時の座標
				memMoveStartPos.x = mArmScreenOutPos[(byte)armType];
				memMoveStartPos.y = fallDirectAppearStartPosY;

				startRot = 0;

				/// ターゲット座標
				tagMovePos   	  =  memMoveStartPos;
				tagMovePos.x 	  = fallDirectAppearStartPosX[(byte)armType];
				tagMovePos.y	  = fallDirectAppearStartPosY;
				tagRot 			  = fallDirectStartRot[(byte)armType];
				break;

			case MOVE_TYPE.REPAIR_UP:
				moveEndTime  = 0.5f;
				/// 出現時の座標
				memMoveStartPos.x = mArmScreenOutPos[(byte)armType];
				memMoveStartPos.y = repairStartPosY;
				
				startRot = 0;

				// Enters from off screen at y 130 to x ±426, turning from 0 to ±25 degrees.
				tagMovePos.x = repairStartPosX[(byte)armType];
				tagMovePos.y = repairStartPosY;
				tagRot 		 = repairStartRot[(byte)armType];
				break;

			case MOVE_TYPE.REPAIR_DOWN:
				moveEndTime  = 0.1f;
				memMoveStartPos.y = repairStartPosY;
				startRot = repairStartRot[(byte)armType];
				
				/// ターゲット座標
				tagMovePos.x 	  = memMoveStartPos.x;
				tagMovePos.y	  = repairTagPosY;
				tagRot 			  = repairTagRot[(byte)armType];
				break;

			case MOVE_TYPE.FALL_DUBLE_DIRECT_DOWN_PRE:
				// Same path as FALL_DIRECT_DOWN_PRE, but 0.7 instead of 0.5, so the entry is
				// slower.
				moveEndTime  = 0.7f;
				/// 出現時の座標
				memMoveStartPos.x = mArmScreenOutPos[(byte)armType];
				memMoveStartPos.y = fallDirectAppearStartPosY;

				startRot = 0;

				/// ターゲット座標
				tagMovePos   	  =  memMoveStartPos;
				tagMovePos.x 	  = fallDirectAppearStartPosX[(byte)armType];
				tagMovePos.y	  = fallDirectAppearStartPosY;
				tagRot 			  = fallDirectStartRot[(byte)armType];
				break;

			case MOVE_TYPE.FALL_DUBLE_DIRECT_DOWN:
				
				moveEndTime  = 0.3f;
				/// 出現時の座標
				memMoveStartPos.x = fallDirectAppearStartPosX[(byte)armType];
				memMoveStartPos.y = fallDirectAppearStartPosY;

				startRot = fallDirectStartRot[(byte)armType];

				/// ターゲット座標
				tagMovePos   	  =  memMoveStartPos;
				// Ends wider and higher than a single direct fall: at (±600, -182) instead of
				// (±376, -282).
				tagMovePos.x 	  = fallDirectDoubleTagPosX[(byte)armType];
				tagMovePos.y	  = fallDirectDoubleTagPosY;
				tagRot 			  = fallDirectTagRot[(byte)armType];
				break;
		}
	}

	/// <summary>
	/// 出現時の移動をンセットする
	/// </summary>
	public void SetPlay_StartMove()
	{
		isStartMove = true;
		// mStartWaitTime lets each arm begin its entry drop after its own delay.
		mWaitTime = mStartWaitTime;
		moveEndTime = START_MOVE_TIME;
	}
	#endregion


	/// <summary>
	/// 移動用の共通アップデート
	/// </summary>
	private void OnUpdate_Time()
	{
		if(mWaitTime > 0.0f)
		{
			mWaitTime -= Time.deltaTime;
			// mWaitTime delays every move. After SetPlayMove, moveRate stays 0 during the wait, so
			// the arm holds its start pose.
			return;
		}

		// The clock runs at baseSpeed / 10 times real time. With baseSpeed 10 a moveEndTime of 0.5
		// takes 1.5 seconds, and with 20 it takes 0.75. With baseSpeed 0 no move ever ends.
		mMoveTime += Time.deltaTime * baseSpeed * 0.1f;
		moveRate = mMoveTime / (moveEndTime * BASE_TIME_SCALE);
		if(moveRate >= 1.0f) 		moveRate = 1.0f;
	}

	/// <summary>
	/// ラインムーブ
	/// </summary>
	private void OnUpdate_LineMove()
	{
		Vector3 movePos = memMoveStartPos + ((tagMovePos - memMoveStartPos) * moveRate);
		
		currentPos = movePos;
	}

	/// <summary>
	/// ラインムーブ
	/// </summary>
	private void OnUpdate_LineMove_Sin()
	{
		float rate = moveRate * 90.0f;
		// sin(moveRate * 90°) eases out: at moveRate 0.5 the arm is already about 71% of the way
		// along.
		rate = Mathf.Sin(rate * Mathf.PI / 180.0f);
		Vector3 movePos = memMoveStartPos + ((tagMovePos - memMoveStartPos) * rate);
		
		currentPos = movePos;
	}

	/// <summary>
	/// 角度をゼロにリセット
	/// </summary>
	private void ZeroClear_Rot()
	{
		base.transform.eulerAngles = Vector3.zero;
	}

	/// <summary>
	/// 角度のドップラー
	/// </summary>
	private void OnUpdate_Rot()
	{
		float nr = startRot + ((tagRot - startRot) * moveRate);
		nowRot.z = nr;

		// 現在の回転値を反映
		base.transform.eulerAngles = nowRot;
	}

		/// <summary>
	/// 角度のドップラー
	/// </summary>
	private void OnUpdate_Rot_Sin()
	{
		// Blends linearly on moveRate, the same as OnUpdate_Rot.
		float nr = startRot + ((tagRot - startRot) * moveRate);
		nowRot.z = nr;

		// 現在の回転値を反映
		base.transform.eulerAngles = nowRot;
	}


	/// <summary>
	/// 移動終了をチェックする
	/// </summary>
	/// <returns></returns>
	private bool CheckMoveEnd()
	{
		// Uses the same denominator as OnUpdate_Time, so a move ends exactly when moveRate reaches
		// 1.
		if(mMoveTime < moveEndTime * BASE_TIME_SCALE) 			return false;
		
		return true;
	}

	/// <summary>
	/// 時間処理をクリアする
	/// </summary>
	private void ClearTimeState()
	{
		mMoveTime = 0.0f;
		mWaitTime = 0.0f;
		// NONE stops every path handler. moveRate is left as it is until the next SetPlayMove.
		mMoveType = MOVE_TYPE.NONE;
	}


	/// <summary>
	/// 修理：上移動
	/// </summary>
	private void OnMove_RepairUp()
	{
		if(mMoveType != MOVE_TYPE.REPAIR_UP) return;
		/// 時間アップデート
		OnUpdate_Time();
		/// ライン移動
		OnUpdate_LineMove();
		OnUpdate_Rot();
		/// 移動終了チェック
		if(!CheckMoveEnd()) return;

		/// 時間を初期化する
		ClearTimeState();

		// After rising in, the arm waits 1 second before the down move.
		SetPlayMove(MOVE_TYPE.REPAIR_DOWN,1.0f);
	}

	/// <summary>
	/// 修理：下移動
	/// </summary>
	private void OnMove_RepairDown()
	{
		if(mMoveType != MOVE_TYPE.REPAIR_DOWN) return;
		/// 時間アップデート
		OnUpdate_Time();
		/// ライン移動
		OnUpdate_LineMove();
		OnUpdate_Rot();
		/// 移動終了チェック
		if(!CheckMoveEnd()) return;

		GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);

		/// 時間を初期化する
		ClearTimeState();
		
		// Expects a GameBoss04 on the parent. When the arm lands, the boss shakes and its weak
		// point closes, and the arm leaves after 0.5 seconds.
		transform.parent.GetComponent<GameBoss04>().SetShake(5.0f,0.5f);

		transform.parent.GetComponent<GameBoss04>().CloseWeak();
		SetPlayMove(MOVE_TYPE.SCREEN_OUT_SIDE,0.5f);

	}

	/// <summary>
	/// アンダー移動
	/// </summary>
	private void OnMove_UnderMove()
	{
		if(mMoveType != MOVE_TYPE.UNDER_MOVE) return;
		/// 時間アップデート
		OnUpdate_Time();
		/// ライン移動
		OnUpdate_LineMove();
		OnUpdate_Rot();
		/// 移動終了チェック
		if(!CheckMoveEnd()) return;

		/// 時間を初期化する
		ClearTimeState();
		// Snaps x off screen once the sink ends. The type is already NONE, so nothing follows.
		currentPos.x = mArmScreenOutPos[(byte)armType];
	}

	/// <summary>
	/// 落下
	/// </summary>
	private void OnMove_FallDown()
	{
		if(mMoveType != MOVE_TYPE.FALL_DOWN) return;
		/// 時間アップデート
		OnUpdate_Time();
		/// ライン移動
		OnUpdate_LineMove();
		OnUpdate_Rot();
		/// 移動終了チェック
		if(!CheckMoveEnd()) return;

		/// 時間を初期化する
		ClearTimeState();
		// SetShake runs after SetPlayMove, so the under move starts from the shake's anchor, the
		// arm's current local position. It runs only after the shake and its 0.3 second pause.
		SetPlayMove(MOVE_TYPE.UNDER_MOVE,0.2f);

		GameMainController.GetInstance().SetShake(5.0f,0.2f);
		SetShake(10.0f,0.5f,SHAKE_SPEED_TYPE.DOWN,SHAKE_DIRCETION.HEIGHT);
	}

	/// <summary>
	/// フォールダブルダイレクト落下
	/// </summary>
	private void OnMove_FallDirectDoubleDown()
	{
		if(mMoveType != MOVE_TYPE.FALL_DUBLE_DIRECT_DOWN) return;
		/// 時間アップデート
		OnUpdate_Time();
		/// ライン移動
		OnUpdate_LineMove();
		OnUpdate_Rot();
		/// 移動終了チェック
		if(!CheckMoveEnd()) return;

		/// 時間を初期化する
		ClearTimeState();

		// The exit starts once the landing shake and its pause have finished.
		SetPlayMove(MOVE_TYPE.SCREEN_OUT_SIDE,0.2f);

		SetShake(10.0f,0.5f,SHAKE_SPEED_TYPE.DOWN,SHAKE_DIRCETION.HEIGHT);
		GameMainController.GetInstance().SetShake(5.0f,0.2f);
	}

	/// <summary>
	/// フォールダブルダイレクト前にでる
	/// </summary>
	private void OnMove_FallDirectDoubleDownPre()
	{
		if(mMoveType != MOVE_TYPE.FALL_DUBLE_DIRECT_DOWN_PRE) return;
		/// 時間アップデート
		OnUpdate_Time();
		/// ライン移動
		OnUpdate_LineMove_Sin();
		OnUpdate_Rot_Sin();
		/// 移動終了チェック
		if(!CheckMoveEnd()) return;

		/// 時間を初期化する
		ClearTimeState();
		// The double fall waits 1 second after its entry; the single fall waits 0.5.
		SetPlayMove(MOVE_TYPE.FALL_DUBLE_DIRECT_DOWN,1.0f);
	}

	/// <summary>
	/// フォールダイレクト落下
	/// </summary>
	private void OnMove_FallDirectDown()
	{
		if(mMoveType != MOVE_TYPE.FALL_DIRECT_DOWN) return;
		/// 時間アップデート
		OnUpdate_Time();
		/// ライン移動
		OnUpdate_LineMove();
		OnUpdate_Rot();
		/// 移動終了チェック
		if(!CheckMoveEnd()) return;

		/// 時間を初期化する
		ClearTimeState();

		SetPlayMove(MOVE_TYPE.SCREEN_OUT_SIDE,0.2f);

		SetShake(10.0f,0.5f,SHAKE_SPEED_TYPE.DOWN,SHAKE_DIRCETION.HEIGHT);
		GameMainController.GetInstance().SetShake(5.0f,0.2f);
	}

	/// <summary>
	/// フォールダイレクト前にでる
	/// </summary>
	private void OnMove_FallDirectDownPre()
	{
		if(mMoveType != MOVE_TYPE.FALL_DIRECT_DOWN_PRE) return;
		/// 時間アップデート
		OnUpdate_Time();
		/// ライン移動
		OnUpdate_LineMove_Sin();
		OnUpdate_Rot_Sin();
		/// 移動終了チェック
		if(!CheckMoveEnd()) return;

		/// 時間を初期化する
		ClearTimeState();
		SetPlayMove(MOVE_TYPE.FALL_DIRECT_DOWN,0.5f);
	}

	/// <summary>
	/// 中心に移動
	/// </summary>
	private void OnMove_Center()
	{
		if(mMoveType != MOVE_TYPE.CENTER) return;
		/// 時間アップデート
		OnUpdate_Time();
		/// ライン移動
		OnUpdate_LineMove();
		/// 移動終了チェック
		if(!CheckMoveEnd()) return;

		/// 時間を初期化する
		ClearTimeState();
		
		// Shakes sideways first. The SetPlayMove below then re-anchors both the shake and the exit
		// at currentPos.
		SetShake(10.0f,0.5f,SHAKE_SPEED_TYPE.DOWN,SHAKE_DIRCETION.WIDTH);

		// isMoveEndBossShake comes from the latest SetPlayMove call. Here it also needs a
		// GameBoss04 on the parent.
		if(isMoveEndBossShake)
		{
			transform.parent.GetComponent<GameBoss04>().SetShake(5.0f,0.5f);
		}

		SetPlayMove(MOVE_TYPE.SCREEN_OUT_SIDE,0.2f); 
	}

	/// <summary>
	/// 画面横まで移動
	/// </summary>
	private void OnMove_ScreenSideOut()
	{
		// Terminal move: when done the type returns to NONE and nothing follows.
		if(mMoveType != MOVE_TYPE.SCREEN_OUT_SIDE) return;
		/// 時間アップデート
		OnUpdate_Time();
		/// ライン移動
		OnUpdate_LineMove();
		/// 移動終了チェック
		if(!CheckMoveEnd()) return;

		/// 時間を初期化する
		ClearTimeState();
	}

	/// <summary>
	/// 移動開始
	/// </summary>
	private void OnMove_Start()
	{
		if(!isStartMove) return;
		OnUpdate_Time();
		// Lowers y from 700 by 650 * moveRate, ending at 50, the height CENTER moves use. x and z
		// come from the current local position.
		float movePosY = START_ARM_POSY + (-650.0f * moveRate);
		Vector3 movePos = base.transform.localPosition;
		movePos.y = movePosY;
		

		currentPos = movePos;

		// Ends at START_MOVE_TIME * BASE_TIME_SCALE on the scaled clock. Then comes the strongest
		// arm shake, 20 wide, plus a screen shake.
		if(mMoveTime < (START_MOVE_TIME * BASE_TIME_SCALE)) return;
		SetShake(20.0f,0.3f,SHAKE_SPEED_TYPE.DOWN,SHAKE_DIRCETION.HEIGHT);
		GameMainController.GetInstance().SetShake(5.0f,0.2f);
		isStartMove = false;
	}
};
