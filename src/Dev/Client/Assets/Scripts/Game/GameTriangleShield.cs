/*
 * Moves one shield piece around an ellipse 133 wide and 128 high centred on its parent, and runs a
 * small state machine over ACTION_TYPE. ObjMovement calls every per-state handler each frame in a
 * fixed order, and each handler returns early unless its state is current. A transition made by
 * one handler is therefore acted on by a later handler in the same frame, as in REPOP to SHOT or
 * SHOT to WAIT. Callers move the shield between states: SetReleaseShield throws it off, SetShot
 * pushes it outward and SetRePopMove brings it back from the centre. nowKakudo carries the angle
 * across states, so a re-pop resumes where the orbit stood.
 */
using UnityEngine;

public class GameTriangleShield : GameEnemyChildObjectBase {

	/// <summary>
	/// 行動タイプ
	/// </summary>
	public enum ACTION_TYPE {
		/// <summary>
		/// 一定の動きのみ
		/// </summary>
		NOMAL = 0,
		/// <summary>
		/// シールドを文字から離す
		/// </summary>
		RELEASE,
		/// <summary>
		/// 待機（姿を隠して次のRE-POPを待つ）
		/// </summary>
		WAIT,
		/// <summary>
		/// 戻ってくる
		/// </summary>
		REPOP,
		/// <summary>
		/// 弾発射
		/// </summary>
		SHOT,
	};

	// 一定の動きの時の速度
	private const float MAX_SPEED_RATE = 4.0f;

	// 数学処理に使う（楕円軌道）
	private const float MATH_WIDTH = 133.0f;
	private const float MATH_HEIGHT = 128.0f;

	// 移動にかかる時間
	private const float MOVE_END_TIME = 5.0f;
	// 出現にかかる時間
	private const float REPOP_END_TIME = 1.0f;

	/// <summary>
	/// Starting angle in degrees; the orbit runs from here to tagKakudo.
	/// </summary>
	[SerializeField]
	float firstKakudo;


	public bool isStop {
		get;
		set;
	}

	public float mObjMoveSpeed{
		get;
		set;
	}

	public float mSpeedRate {
		get;
		set;
	}

	private ACTION_TYPE mObjectActionType;

	/// <summary>
	/// Shared timer: orbit progress in NOMAL, elapsed trip time in REPOP and spin time in RELEASE.
	/// </summary>
	private float mMoveTime;
	private float nowKakudo;
	private float tagKakudo;
	/// <summary>
	/// Angle gained before a re-pop; NOMAL adds it back so the orbit continues from the re-pop
	/// angle once mMoveTime restarts at 0.
	/// </summary>
	private float ofsKakudo;
	private float mReleaseMoveX;
	private float mReleaseSpeedY;


	private float mShotLength {
		get;
		set;
	}
	private bool isAutoShot {
		get;
		set;
	}

	private Vector3 mRePosTagPos= new Vector3();
	private float mRepopWait {
		get;
		set;
	}
	public float mRepopSpeed {
		get;
		set;
	}



	/// <summary>
	/// 初期化
	/// </summary>
	protected override void ObjInit()
	{
		base.ObjInit();
		isVisible = true;
		isNoDamage = true;
		mEnemyType = EnemyType.FRAME;
		// A full 360 degrees past the start, so one mMoveTime cycle in NOMAL is exactly one turn.
		tagKakudo = firstKakudo+ 360f;
		mSpeedRate = 1.0f;
	}


	/// <summary>
	/// 動きを制御
	/// </summary>
	protected override void ObjMovement()
	{
		base.ObjMovement();

		OnMove_Nomal();
		OnMove_Release();
		OnMove_RePop();
		OnMove_Shot();
		OnMove_Wait();

	}


	protected override void ObjDie()
	{
	}


	protected override void ObjDieEffect()
	{
	}

	/// <summary>
	/// ダメージない感じを解除
	/// </summary>
	public void UnLockNoDamageShield ()
	{
	}

	public void SetReleaseShield ()
	{
		// 通常状態以外なら行わない
		if (mObjectActionType != ACTION_TYPE.NOMAL) {
			return;
		}

		SetReleaseMove ();

	}

	public bool CheckShieldShotMoveEnd()
	{
		if (mObjectActionType == ACTION_TYPE.WAIT) {
			return true;
		}

		return false;
	}

	
	private void CheckShieldDestory()
	{

	}

	public void SetSpeedRate (byte num)
	{
		// Maps 0..8 onto 1..5: num 0 gives 1, num 4 gives 4/8*4+1 = 3, and num 8 gives 5; larger
		// bytes keep scaling past 5.
		mSpeedRate = num / 8.0f * MAX_SPEED_RATE + 1.0f;	
	}

	public void SetShot ()
	{

		mObjectActionType = ACTION_TYPE.SHOT;

	}

	public void SetRePopWait()
	{
		// Parks the shield at the centre and keeps its depth; OnMove_Wait then holds it there.
		Vector3 sTemp = Vector3.zero;
		sTemp.z = currentPos.z;
		currentPos = sTemp;

		mObjectActionType = ACTION_TYPE.WAIT;
	}

	public void SetRePopMove(float waittime,bool flag)
	{
		mObjectActionType = ACTION_TYPE.REPOP;
		// Remembers how far the orbit had advanced, so NOMAL can resume from this angle.
		ofsKakudo= nowKakudo- firstKakudo;

		// The return starts at the centre and aims at the ellipse point for the current angle; at
		// 90 degrees the target is (0, 128).
		Vector3 sTemp = Vector3.zero;
		sTemp.z = currentPos.z;
		currentPos = sTemp;
		sTemp.x = Mathf.Cos (nowKakudo * Mathf.Deg2Rad) * MATH_WIDTH;
		sTemp.y = Mathf.Sin (nowKakudo * Mathf.Deg2Rad) * MATH_HEIGHT;
		mRePosTagPos = sTemp;

		mMoveTime = 0.0f;
		Vector3 sRot = new Vector3 (0, 0, nowKakudo);
		gameObject.transform.eulerAngles = sRot;


		gameObject.SetActive(true);

		isAutoShot = flag;
		// Seconds to hold before moving; OnMove_RePop counts this down first.
		mRepopWait = waittime;
	}

	public void SetReleaseMove()
	{
		mObjectActionType = ACTION_TYPE.RELEASE;

		// Sends the shield halfway to the nearer side edge, but at least a quarter of the width
		// (33.25): x 100 gives (133-100)/2 = 16.5, which is raised to 49.75, while x -20 gives
		// -56.5, which is kept.
		if (currentPos.x > 0.0f) {
			mReleaseMoveX = (MATH_WIDTH - currentPos.x) / 2.0f;
			// 角に行く場合の調整
			if(mReleaseMoveX < (MATH_WIDTH/4.0f)){
				mReleaseMoveX += (MATH_WIDTH/4.0f);
			}
		} else {
			mReleaseMoveX = (-MATH_WIDTH - currentPos.x) / 2.0f;
			// 角に行く場合の調整
			if(mReleaseMoveX > -(MATH_WIDTH/4.0f)){
				mReleaseMoveX -= (MATH_WIDTH/4.0f);
			}
		}

		mReleaseSpeedY = 0.0f;

		// Only shields above the centre get an upward kick of a quarter of their height; the
		// others start falling at once.
		if (currentPos.y > 0.0f) {
			mReleaseSpeedY = currentPos.y / 4.0f;
		}
	}

	/// <summary>
	/// 弾発射時の動き追加
	/// </summary>
	private void OnMove_Shot()
	{
		if (isStop) {
			return;
		}

		if (mObjectActionType != ACTION_TYPE.SHOT) {
			return;
		}

		// 一定の距離になるまで移動
		mShotLength += Time.deltaTime * 0.1f*mObjMoveSpeed;

		Vector3 sTemp = new Vector3 (0, 0, 0);
		sTemp.x = Mathf.Cos (nowKakudo * Mathf.Deg2Rad) * (MATH_WIDTH * (1+mShotLength));
		sTemp.y = Mathf.Sin (nowKakudo * Mathf.Deg2Rad) * (MATH_HEIGHT * (1+mShotLength));
		currentPos = sTemp;
		
		Vector3 sRot = new Vector3 (0, 0, nowKakudo);
		gameObject.transform.eulerAngles = sRot;

		if (mShotLength >= MOVE_END_TIME) {
			mShotLength= 0.0f;
			SetRePopWait ();
		}

	}
	/// <summary>
	/// 待機時の動き
	/// </summary>
	private void OnMove_Wait()
	{
		if (mObjectActionType != ACTION_TYPE.WAIT) {
			return;
		}
		
		Vector3 sTemp = Vector3.zero;
		sTemp.z = 1.0f;
		currentPos = sTemp;
		
	}
	/// <summary>
	/// 出現時の動き追加
	/// </summary>
	private void OnMove_RePop()
	{
		if (isStop) {
			return;
		}
		if (mObjectActionType != ACTION_TYPE.REPOP) {
			return;
		}
		if (mRepopWait > 0.0f) {
			mRepopWait -= Time.deltaTime;
			return;
		}

		mMoveTime += Time.deltaTime;
		// Fraction of the trip, clamped to 1; the position scales the target from the centre, so
		// mRepopSpeed is the trip time in seconds.
		float sTempTime = mMoveTime / mRepopSpeed;
		if (sTempTime >= 1)
		{
			sTempTime = 1;
		}
		Vector3 sTemp = mRePosTagPos*sTempTime;
		currentPos = sTemp;
			
		if (mMoveTime < mRepopSpeed) {
			return;
		}

		// With the timer reset, NOMAL restarts at firstKakudo + ofsKakudo, which is the re-pop
		// angle.
		mMoveTime = 0.0f;
		
		if (isAutoShot) {
			mObjectActionType = ACTION_TYPE.SHOT;
		}else{
			mObjectActionType = ACTION_TYPE.NOMAL;
		}
	}
	/// <summary>
	/// 解放時の動き追加
	/// </summary>
	private void OnMove_Release()
	{
		if (mObjectActionType != ACTION_TYPE.RELEASE) {
			return;
		}
		
		
		Vector3 sTemp = currentPos;
		
		// Vertical speed starts at mReleaseSpeedY and drops by 1.5 * mObjMoveSpeed each second, so
		// the path arcs up and then falls; x drifts at a steady rate.
		sTemp.y += Time.deltaTime * 1.5f * mReleaseSpeedY / 0.1f;
		sTemp.x += Time.deltaTime * 1.5f * mReleaseMoveX / 0.2f;
		currentPos = sTemp;
		
		mReleaseSpeedY -= Time.deltaTime * 1.5f*mObjMoveSpeed;
		
		mMoveTime += Time.deltaTime;
		// The spin reaches one full turn after REPOP_END_TIME (1 second) and keeps going for as
		// long as the fall lasts, because the fraction is not capped.
		float sTempTime = mMoveTime / REPOP_END_TIME;

		// 右回転
		nowKakudo = firstKakudo + (tagKakudo - firstKakudo) * sTempTime;
		Vector3 sRot = new Vector3 (0, 0, nowKakudo);
		gameObject.transform.eulerAngles = sRot;

		if (currentPos.y > -1200.0f) {
			return;
		}
		
		// ステータスを変える
		mObjectActionType = ACTION_TYPE.WAIT;
	}
	/// <summary>
	/// 通常時の動き追加
	/// </summary>
	private void OnMove_Nomal()
	{
		if (isStop) {
			return;
		}
		if (mObjectActionType != ACTION_TYPE.NOMAL) {
			return;
		}
		
		// With mObjMoveSpeed 1 and mSpeedRate 1, the timer grows 0.025 per second, so one turn
		// (mMoveTime 5) takes 200 seconds; mSpeedRate 5 cuts that to 40.
		mMoveTime += Time.deltaTime * mObjMoveSpeed * (0.025f * mSpeedRate);
		float sTimeParam = mMoveTime / MOVE_END_TIME;
		
		// 右回転
		nowKakudo = firstKakudo + (tagKakudo - firstKakudo) *sTimeParam+ ofsKakudo;
		
		Vector3 sTemp = new Vector3 (0, 0, 0);
		sTemp.x = Mathf.Cos (nowKakudo * Mathf.Deg2Rad) * MATH_WIDTH;
		sTemp.y = Mathf.Sin (nowKakudo * Mathf.Deg2Rad) * MATH_HEIGHT;
		currentPos = sTemp;
		Vector3 sRot = new Vector3 (0, 0, nowKakudo);
		gameObject.transform.eulerAngles = sRot;
	}

	public void SetKakudo(float kakudo)
	{
		// Sets the angle relative to firstKakudo and snaps position and rotation straight to that
		// ellipse point.
		nowKakudo = firstKakudo + kakudo;
		
		Vector3 sTemp = new Vector3 (0, 0, 0);
		sTemp.x = Mathf.Cos (nowKakudo * Mathf.Deg2Rad) * MATH_WIDTH;
		sTemp.y = Mathf.Sin (nowKakudo * Mathf.Deg2Rad) * MATH_HEIGHT;
		currentPos = sTemp;
		Vector3 sRot = new Vector3 (0, 0, nowKakudo);
		gameObject.transform.eulerAngles = sRot;
	}

	public float GetKakudo()
	{
		return nowKakudo;
	}
}
