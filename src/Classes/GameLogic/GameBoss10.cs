/*
 * Runs a two-shield boss as a per-frame state machine in OnMove. It descends to BASE_LINE_Y, moves
 * between four x targets with short pauses, and dives at the player when an attack order meets a
 * pause. It also fades out and back in on timers, and climbs away once its life time runs out.
 * Breaking a shield opens that side's head part; once both are broken the body detaches and falls,
 * and a bit cannon shot replaces the dive. The step methods gate each other through shared flags
 * (isAppear, isAttackFlag, isAttackOrder, mWait, mAlphaMode), so their call order in OnMove
 * matters. The boss is killed when no GameBossCore child remains.
 */
using UnityEngine;

/// <summary>
/// new enemy base
/// </summary>
public class GameBoss10:GameEnemyBase {

    /// <summary>
    /// Sprites tinted by PlayDamageEffect; SetAlphaEffect does not use this list and instead
    /// collects every child sprite itself.
    /// </summary>
    [SerializeField]
    private tk2dSprite[]					bossSpr;						//カラー用
	[SerializeField]
	private GameBossShield[]				bossShield = new GameBossShield[2];	//シールド
	[SerializeField]
	private GameBossCore[]					bossCore = new GameBossCore[2];	//コア
	/// <summary>
	/// Last shield stage seen per side (index 0 left, 1 right); ShiledCoildedUpdate rewrites a
	/// side's collider only when the shield's own stage differs from this, so while a shield stays
	/// at stage 0 the collider keeps its inspector values.
	/// </summary>
	private byte[]							mNowShieldNo = new byte[2];		//現在のシールド段階

    [SerializeField]
    private GameBossBitHole                 bossBombBitHole;                    //爆発のビット砲
    [SerializeField]
    private GameObject                      bossBombHoleCover;              //爆発ビット穴のカバー
    [SerializeField]
    private GameObject                      holeBomb;                       //穴爆発

    //各パーツ
    public GameObject						mBossBody;
	public GameObject						mBossArmR;
	public GameObject						mBossArmL;
	public GameObject						mBossHeadR;
	public GameObject						mBossHeadC;
	public GameObject						mBossHeadL;
	public GameObject						mBossCatsR;
	public GameObject						mBossCatsL;

	private enum ALPHA_MODE{
		NONE,
		DISAPPEAR,
		HIDE,
		APPEAR,
	}
	
	private ALPHA_MODE						mAlphaMode;

	private bool							isAttackFlag;
	private bool							isAttackCheck;
	private const float 					LIFE_TIME_MAX = 30f;
	/// <summary>
	/// Height where the charge ends and from which the dive swings down, 100 above BASE_LINE_Y.
	/// </summary>
	private float							baseAttackPosY = 900;
	private const int						ATTACK_RATE = 10;
	private const float 					BASE_LINE_Y = 800f;
	private const float						ESCAPE_LINE_Y = 1200f;
	/// <summary>
	/// Four x targets for side moves; mNowAryNo is the last target reached and mTagAryNo the one
	/// being moved to, both starting at index 1 (245).
	/// </summary>
	private float[]							mTagAryPosX = new float[4]{ 95f,245,395,545};
	private int								mTagAryNo = 1;
	private int								mNowAryNo = 1;
	
	/// <summary>
	/// Eight x,y explosion offsets cycled in order by exploadCount, which both DieEffect and
	/// FallDown_Body advance.
	/// </summary>
	private int[,]							exploadPos = new int[,]{
		{ 60,  60},{-30, -60},{-60, -30},{ 30,  30},
		{ 60, -60},{-30,  60},{-60,  30},{ 30, -30},
	};

    private bool                            isAppear;
	private bool							isFallDownBody;
	private float							mFallDownTime;
	private Vector3							mFallDownBasePos;
	/// <summary>
	/// Set once both shields are broken; switches the attack from the charge dive to the bit
	/// cannon.
	/// </summary>
	private bool							isHeadOnly;

	private enum ATTACK_MODE{
		NONE,
		CHARGE,
		ATTACK,
	}

	private ATTACK_MODE						mAttackMode;

	//攻撃の角度
	private float kakudo = 0f;
	//待ち時間
	private float mWait = 0f;
	//透明度
	private float alpha = 1f;
	private int	exploadCount;		//爆発演出のカウント
	
	//攻撃にくる順番かどうか？
	private bool							isAttackOrder;

	//攻撃くるかどうかのタイム
	private float							mAttactCount;

    //拡張のための処理 //

	/// <summary>
	/// The is escape flag.
	/// 逃げのフラグtrueなら逃げ
	/// </summary>
	private bool							isEscapeFlag;
    /// <summary>
    /// Set by MoveEscape once y reaches ESCAPE_LINE_Y; DestoryEscapeBoss runs later in the same
    /// OnMove and removes the boss that frame.
    /// </summary>
    private bool                            isEscapeDestoryFlag;
    private float                           mEscapeMoveTime;

    //開くフラグ
	private bool isHeadOpen_L;
	private bool isHeadOpen_R;

	//動くかどうか
	private bool isHeadOpenMove_L;
	private bool isHeadOpenMove_R;

	private float mHeadMoveTime_R;
	private float mHeadMoveTime_L;

	//基準の座標
	private Vector3 stposHeadR;
	private Vector3 stposHeadL;

	private float mBombShotTime;
	private bool isBombShot;
	private float mBombMoveTime;

	//作成時の処理
	protected override void OnInit () {
        mEnemyType = GameEnemyBase.EnemyType.BOSS;
		alpha = 1f;
		currentPos.y = 1400f;
		currentPos.x = 320f;

		stposHeadR = mBossHeadR.transform.localPosition;
		stposHeadL = mBossHeadL.transform.localPosition;
		mBossBody.SetActive( true );
	}
	
	protected override void OnMove () {		
		base.OnMove ();

        if (!isPlayMove)
        {
            return;
        }

		// Runs before the isDieFlag check so a falling body keeps animating after the boss dies.
		FallDown_Body();

        if (isDieFlag)
        {
            return;
        }


		//自動でステルスモードにする設定
		CheckAlpha_Start();
		CheckAlpha_End ();
		EffectAlpha_Start ();
		EffectAlpha_End ();

		// An order raised by CheckAttackOrder turns into an attack only while mWait is positive,
		// i.e. during the pause after reaching a side target; ClearCheckAttack then reopens the
		// check once that pause has ended.
		CheckAttackOrder(); 	//前フレームの状態から攻撃くるかどうかチェック
		AttackCheck (); 		//攻撃くるかどうか
		ClearCheckAttack();		//攻撃チェッククリア

		AttackBomb();
		BombPreMove ();

		AttackMove (); 			//攻撃モード
		NomalMove ();			//通常移動
		MoveEscape (); 			//去り際の移動

		OpenHead(); 			//開く処理

		CheckDestoryShield();   //シールド破壊
		CheckDestoryBoss();     //ボス破壊チェック

        SetAlphaEffect();       //透明度のエフェクト

        CheckLifeTime();        //寿命の監視
        DestoryEscapeBoss();    //逃げたときに弾を放置してしまうので消します

        ShiledCoildedUpdate();  //シールドの当たり判定かぶり修正のアップデート
	}

    /// <summary>
    /// Shiledcoilded. シールドの当たり判定かぶり修正のアップデート
    /// </summary>
    private void ShiledCoildedUpdate()
    {
        // Index 0 is the left shield and 1 the right, matching the switch below and the shield and
        // core pairing in the two CheckDestory methods.
        for (int i = 0; i < 2; i++)
        {
            if (mNowShieldNo[i] == bossShield[i].mNowShieldNo)
            {
                continue;
            }
            mNowShieldNo[i] = bossShield[i].mNowShieldNo;
            // BoxCollider.center and size return Vector3 copies, so they are edited locally and
            // written back below; changing the copies alone would not alter the collider.
            BoxCollider boxColl = bossShield[i].GetComponent<BoxCollider>();
            Vector3 centerVec = boxColl.center;
            Vector3 sizeVec = boxColl.size;


            switch (i)
            {
                case 0:
                    ShiledCoildedUpdate_Left( ref centerVec,  ref  sizeVec,mNowShieldNo[i] );
                    break;
                case 1:
                    ShiledCoildedUpdate_Right(ref centerVec, ref sizeVec, mNowShieldNo[i]);
                    break;
                default:
                    break;
            }

            bossShield[i].GetComponent<BoxCollider>().center = centerVec;
            bossShield[i].GetComponent<BoxCollider>().size = sizeVec;
        }
    }
    //---左側-----------------
    private void ShiledCoildedUpdate_Left(ref Vector3 centerVec, ref Vector3 sizeVec, byte shieldNo)
    {
        // Stages 0 to 4 shrink the box and raise its centre as the shield wears down, e.g. stage 2
        // gives centre (-10, 23) and size 74 x 68; any other stage leaves the values as read from
        // the collider.
        switch ( shieldNo )
        {
            case 0:
                centerVec.x = -2;
                centerVec.y = 0;
                sizeVec.x = 94;
                sizeVec.y = 112;
                break;
            case 1:
                centerVec.x = -6;
                centerVec.y = 12;
                sizeVec.x = 82;
                sizeVec.y = 92;
                break;
            case 2:
                centerVec.x = -10;
                centerVec.y = 23;
                sizeVec.x = 74;
                sizeVec.y = 68;
                break;
            case 3:
                centerVec.x = -16;
                centerVec.y = 34;
                sizeVec.x = 64;
                sizeVec.y = 44;
                break;
            case 4:
                centerVec.x = -20;
                centerVec.y = 45;
                sizeVec.x = 54;
                sizeVec.y = 23;
                break;
        }
    }
    //---右側---------------------
    private void ShiledCoildedUpdate_Right(ref Vector3 centerVec, ref Vector3 sizeVec, byte shieldNo)
    {
        // Same sizes and heights as the left table, with centre x shifted the other way from stage
        // 1 on (4 to 16 instead of -6 to -20).
        switch (shieldNo)
        {
            case 0:
                centerVec.x = -2;
                centerVec.y = 0;
                sizeVec.x = 94;
                sizeVec.y = 112;
                break;
            case 1:
                centerVec.x = 4;
                centerVec.y = 12;
                sizeVec.x = 82;
                sizeVec.y = 92;
                break;
            case 2:
                centerVec.x = 10;
                centerVec.y = 23;
                sizeVec.x = 74;
                sizeVec.y = 68;
                break;
            case 3:
                centerVec.x = 12;
                centerVec.y = 34;
                sizeVec.x = 64;
                sizeVec.y = 44;
                break;
            case 4:
                centerVec.x = 16;
                centerVec.y = 45;
                sizeVec.x = 54;
                sizeVec.y = 23;
                break;
        }
    }
	
	/// <summary>
	/// ボスの削除
	/// </summary>
    private void DestoryEscapeBoss()
    {
        if (!isEscapeDestoryFlag)
        {
            return;
        }

        // The body is destroyed on its own because after both shields break it is reparented away
        // from this object and would not go with it.
        GameMainController.GetInstance().BossDestory(false);
        Destroy(mBossBody);
        Destroy(gameObject);
    }
	
	/// <summary>
	/// 逃げているなら移動する
	/// </summary>
	private void MoveEscape ()
	{
		//逃げるかどうか
		if( !isEscapeFlag ){ return; }

        if (isDieFlag)
        {
            return;
        }

        // y is recomputed from BASE_LINE_Y rather than the current position: at 400 units per
        // second it reaches ESCAPE_LINE_Y (1200) after one second, e.g. 1000 at 0.5 s.
        mEscapeMoveTime += Time.deltaTime;
		currentPos.y = BASE_LINE_Y + 400f * mEscapeMoveTime;
		if( currentPos.y < ESCAPE_LINE_Y ) { return; }

        isEscapeDestoryFlag = true;
	}
	
	
	/// <summary>
	/// 寿命の監視
	/// </summary>
	private void CheckLifeTime()
	{
		// Counts down only while appeared, alive and not escaping; once at or below zero it stays
		// there, so an attack in progress only delays the escape until the frame after it ends.
		if( !isAppear ){ return; }
        if (isDieFlag)
        {
            return;
        }

        if (isEscapeFlag)
        {
            return;
        }
		//逃げていないなら
		mLifeTime -= Time.deltaTime;
		if( mLifeTime > 0f ){ return; }

        //攻撃中には攻撃が終わったら支度を開始
        if (isAttackFlag)
        {
            return;
        }

		//逃げる
		isEscapeFlag = true;
	}
	
	/// <summary>
	/// Check the attack_ order.
	/// 攻撃の順番が来たかどうか
	/// </summary>
	private void CheckAttackOrder()
	{
		//頭ありモードのみだったら終了
		if( isHeadOnly){ return;}

		//攻撃のオーダーが出ていたら終了
		if( isAttackOrder ){ return; }
				
		//透明時なら
		if( mAlphaMode != ALPHA_MODE.NONE ){ return; }
		
		//カウント進める
		mAttactCount += Time.deltaTime;
		// The counter runs only in the shield phase while fully visible with no order pending, so
		// fading time and time waiting for the order to be used do not count toward mActionTime.
		if( mAttactCount < mActionTime ) { return; }

		//カウント初期化
		mAttactCount = 0f;
		isAttackOrder = true;
	}

    /// <summary>
    /// ビット爆発の砲撃
    /// </summary>
	private void AttackBomb(){

        if (isDieFlag)
        {
            return;
        }
        //頭ありモードのみだったら通してね
		if( !isHeadOnly){ return;}
		
		//透明時なら終了
		if( mAlphaMode != ALPHA_MODE.NONE ){ return; }

		//攻撃のオーダーが出ていたら終了
		if( isAttackOrder ){ return; }
		
		// Head-only counterpart of CheckAttackOrder: every mBitShotTime seconds of visible,
		// order-free time it requests a bit shot.
		mBombShotTime += Time.deltaTime;

		if( mBombShotTime < bossBombBitHole.mBitShotTime ){ return; }
		
		mBombShotTime = 0f;
		isBombShot = true;
	}
	
	/// <summary>
    /// ビット爆発の砲撃
	/// </summary>
	private void BombPreMove(){
		if( !isBombShot ){ return;}
        if (isDieFlag)
        {
            return;
        }

		//透明時なら終了
		if( mAlphaMode != ALPHA_MODE.NONE ){ return; }

		//攻撃のオーダーが出ていたら終了
		if( isAttackOrder ){ return; }

		mBombMoveTime += Time.deltaTime;


		// Elapsed time is normalised against half of mBitShotTime and clamped to 1, so the hole
		// effect grows to full size before firing; e.g. mBitShotTime 2 and 0.5 s elapsed gives
		// scale 0.5, and the shot fires at 1 s.
		float time = mBombMoveTime / ( bossBombBitHole.mBitShotTime / 2);
		
		if( time > 1 ){ time = 1f;}
		
		Vector3 setScale = new Vector3(time, time, 1);
		
        holeBomb.transform.localScale = setScale;

        if( mBombMoveTime < bossBombBitHole.mBitShotTime / 2) { return; }

        mBombMoveTime = 0f;
		
        // Fires once the hole is full, then shrinks the hole back to zero and clears the request.
        bossBombBitHole.CallBitShot(false);
		
		setScale.x = 0;
		setScale.y = 0;
		
        holeBomb.transform.localScale = setScale;
		
		isBombShot = false;
	}
	
	
	/// <summary>
	/// 攻撃をしかけてあるならの処理
	/// </summary>
	private void AttackMove()
	{
		//チャージのみ
		if( !isAttackFlag ){ return; }
		
		AttackMove1();
		AttackMove2();
	}
	
	private void AttackMove1()
	{
		// Charge: kakudo grows by moveSpeed / 0.2 degrees per second and y = 800 + 100·sin, so the
		// boss rises to 900 at 90 degrees, snaps to baseAttackPosY and the dive starts from angle
		// 0.
		if( mAttackMode !=  ATTACK_MODE.CHARGE ){ return; }
		
		//チャージモード時
		kakudo += moveSpeed * Time.deltaTime / 0.2f;
		float rate		= Mathf.Deg2Rad * kakudo;
		float posY		= Mathf.Sin(rate) * 100f + BASE_LINE_Y;
		
		if( kakudo >= 90f ){
			posY = baseAttackPosY;
			kakudo = 0f;
			mAttackMode  = ATTACK_MODE.ATTACK;
		}
		
		currentPos.y = posY;
	}
	
	private void AttackMove2()
	{	
		if( mAttackMode !=  ATTACK_MODE.ATTACK ){ return; }
		
		//攻撃モード時
		kakudo += moveSpeed * Time.deltaTime / 0.5f;
		// Dive: y = 900 − 800·sin at moveSpeed / 0.5 degrees per second, so it bottoms out at y
		// 100 at 90 degrees and then climbs back.
		float rate		= Mathf.Deg2Rad * kakudo;
		float posFurikaeshY		= Mathf.Sin(rate) * BASE_LINE_Y ;
		float posY		= baseAttackPosY - posFurikaeshY;
		
		// The angle check keeps the start of the dive, where y is still above 800, from ending it;
		// the end comes on the way back up when sin falls to 0.125 or below, near 172.8 degrees,
		// and y snaps to BASE_LINE_Y.
		if( kakudo >= 90f && posY >=BASE_LINE_Y){
			posY 			= BASE_LINE_Y;
			isAttackFlag 	= false;
			kakudo			= 0f;
			mAttackMode 	= ATTACK_MODE.NONE;
			// Clearing the order lets CheckAttackOrder start counting toward the next attack.
			isAttackOrder 	= false;
			
			//プレイヤーを撃ったら待ちを入れて移動させる
			mWait			= 0.5f;
		}
		
		currentPos.y = posY;
	}
	
	/// <summary>
	/// 通常モードでの移動
	/// </summary>
	private void NomalMove()
	{
		// Paused while escaping or attacking; mWait is only decremented here, so its pause counts
		// down only during normal movement.
		if( isEscapeFlag 	){ return; }
		if( isAttackFlag 	){ return; }

		Move_Appear ();
		Move_Side ();
				
		if( mWait > 0 ){
			mWait -= Time.deltaTime;
		}
	}
	
	private void Move_Side()
	{
        if (!isAppear)
        {
            return;
        }
		if( mWait > 0f ){ return;}
		if( mTagAryNo < 0 ){ return; }
		
		float posX = 0;
		
		// Direction comes from comparing the last reached target with the new one, not the current
		// x; the step is moveSpeed / 0.1 units per second and any overshoot is clamped to the
		// target.
		if( mTagAryPosX[mNowAryNo] < mTagAryPosX[mTagAryNo] ){
			posX = currentPos.x + moveSpeed * Time.deltaTime / 0.1f;
			if(posX >= mTagAryPosX[mTagAryNo]){
				posX = mTagAryPosX[mTagAryNo];
				NextSetMoveTag();
			}
		}
		else{
			// If the same index is drawn again the positions are equal and this branch runs; x
			// already sits on the target, so it snaps at once and draws again after the next
			// pause.
			posX = currentPos.x - moveSpeed * Time.deltaTime / 0.1f;
			if(posX <= mTagAryPosX[mTagAryNo]){
				posX = mTagAryPosX[mTagAryNo];
				NextSetMoveTag();
			}
		}
		currentPos.x = posX;
	}
	
	private void NextSetMoveTag()
	{
		// Each arrival starts a 0.25 s pause; Random.Range with ints excludes the upper bound, so
		// the next target is index 0 to 3 and may repeat.
		mWait = 0.25f;
		mNowAryNo = mTagAryNo;
		mTagAryNo = Random.Range( 0, mTagAryPosX.Length );
		
	}
	
	
	
	private void Move_Appear()
	{
        if (isAppear )
        {
            return;
        }

        //頭の当たり判定もONにしとく
        mBossHeadL.GetComponent<GameEnemyBase>().currentPos.z = 3;
        mBossHeadR.GetComponent<GameEnemyBase>().currentPos.z = 3;
        mBossHeadC.GetComponent<GameEnemyBase>().currentPos.z = 3;
		
		// Descends at moveSpeed / 0.1 units per second with x pinned at 320; reaching BASE_LINE_Y
		// ends the entry, draws the first side target, unlocks shield damage and re-enables the
		// player's time decrease.
		float baseposY	= currentPos.y - (moveSpeed * Time.deltaTime / 0.1f );
		if( baseposY <= BASE_LINE_Y ){
			baseposY 		= BASE_LINE_Y;
			isAppear		= true;
			NextSetMoveTag();
			
			foreach(GameBossShield obj in bossShield) {
				obj.UnlockNoDamageMode();
			}

			//踏んづけたらカウント開始
			GameMainController.GetInstance().player.isDontPlayTimeDec = false;
		}
		
		currentPos.y	= baseposY;
		currentPos.x    = 320;
	}
	
	
	/// <summary>
	/// Checks the attack.
	/// 攻撃をかけるかどうかのチェック
	/// </summary>
	private void AttackCheck()
	{
		//攻撃のだしての判定はしない
		if( isAttackCheck ){ return; }
		
		//逃げなら攻撃はしない
		if( isEscapeFlag ){ return; }
		
		//移動中なら攻撃はしない
		if( mWait <= 0f ){ return; }
		
		//攻撃オーダーが来ていたら
		if( isAttackOrder ){
			isAttackFlag = true;
			mAttackMode = ATTACK_MODE.CHARGE;
		}
		// isAttackCheck makes this decision once per pause; ClearCheckAttack reopens it only after
		// mWait reaches zero with no attack running, so the 0.5 s pause after a dive cannot start
		// another dive.
		isAttackCheck = true;
	}
	
	/// <summary>
	/// Clears the check attack.
	/// 攻撃チェックのクリア
	/// </summary>
	private void ClearCheckAttack()
	{
		//攻撃の途中なら
		if( isAttackFlag ){ return; }
		
		//攻撃の待ち時間中なら
		if( mWait <= 0f ) { isAttackCheck = false; }
	}
	
	/// <summary>
	/// 消えはじまり
	/// </summary>
	private void CheckAlpha_Start() {
        if (!isAppear)
        {
            return;
        }

		// NONE turns to DISAPPEAR when mStealthUseCount runs out, and the count is frozen while
		// attacking; CheckAlpha_End reuses the same counter for the hidden period.
		switch (mAlphaMode)
		{
			case ALPHA_MODE.NONE :
				//攻撃中なら止める
				if( isAttackFlag ){ return; }
				
				//カウントの計測
				mStealthUseCount -= Time.deltaTime;
				if( mStealthUseCount > 0 ){ return; }
				
				mAlphaMode = ALPHA_MODE.DISAPPEAR;
				break;
			default: break;
		}
	}
	/// <summary>
	/// 消え終わり出待ちエリア
	/// </summary>
	private void CheckAlpha_End() {
        if (!isAppear)
        {
            return;
        }
		switch (mAlphaMode)
		{
			case ALPHA_MODE.HIDE:
				//攻撃中なら止める
				if( isAttackFlag ){ return; }

				//カウントの計測
				mStealthUseCount -= Time.deltaTime;
				if( mStealthUseCount > 0 ){ return; }
				
				mAlphaMode = ALPHA_MODE.APPEAR;
				
				// Reappearing restores hit colliders, lets intact shields take damage and turns
				// surviving cores back to CORE type; null or destroyed parts are skipped.
				SetHitCollider( true );
				
				for(int i=0; i < bossShield.Length; i++){
					if( bossShield[i] == null || bossShield[i].isDestroy ){ continue; }
					bossShield[i].UnlockNoDamageMode ();
				}
				
				for(int i=0; i < bossCore.Length; i++){
					if( bossCore[i] == null || bossCore[i].isDestroy ){ continue; }
					bossCore[i].mEnemyType = GameEnemyBase.EnemyType.CORE;
				}

				break;
			default: break;
		}
	}
	
	/// <summary>
	/// 消えるエフェクト開始処理
	/// </summary>
	private void EffectAlpha_Start()
	{
        if (!isAppear)
        {
            return;
        }
		if( mAlphaMode != ALPHA_MODE.DISAPPEAR ){ return; }
		
		// The fade is per frame, not per second: 0.05 a frame takes 20 frames from full to zero,
		// and the same for fading back in.
		alpha -= 0.05f;

		if( alpha <= 0f) {
			mAlphaMode = ALPHA_MODE.HIDE;
			alpha = 0f;

			// Once hidden, colliders go off, intact shields are locked against damage, cores
			// become FRAME type and the hidden time is loaded from mStealthUseTime.
			mStealthUseCount = mStealthUseTime;
			SetHitCollider( false );
			
			for(int i=0; i < bossShield.Length; i++){
				if( bossShield[i] == null || bossShield[i].isDestroy ){ continue; }
				bossShield[i].LockNoDamageMode ();
			}
			
			for(int i=0; i < bossCore.Length; i++){
				if( bossCore[i] == null || bossCore[i].isDestroy ){ continue; }
				bossCore[i].mEnemyType = GameEnemyBase.EnemyType.FRAME;
			}
		}
	}

	/// <summary>
	/// 消えるエフェクト終了処理
	/// </summary>
	private void EffectAlpha_End()
	{
        if (!isAppear)
        {
            return;
        }
		if( mAlphaMode != ALPHA_MODE.APPEAR ){ return; }
		
		alpha += 0.05f;
		if( alpha >= 1f ) {
			mAlphaMode = ALPHA_MODE.NONE;
			alpha = 1f;
            // After reappearing, the next fade waits mStealthCoolTime.
            mStealthUseCount = mStealthCoolTime;
		}
	}
	
	/// <summary>
	/// シールドとかのアルファをセット
	/// </summary>
    private void SetAlphaEffect()
    {
        // Collected every frame, so a part that is no longer a child, such as the reparented
        // falling body, keeps the alpha FallDown_Body sets.
        tk2dSprite[] sprs = GetComponentsInChildren<tk2dSprite>();
        foreach (tk2dSprite spr in sprs)
        {
            Color col = spr.color;
            col.a = alpha;
            spr.color = col;
        }
    }



	/// <summary>
	/// 移動処理の作成
	/// </summary>
	protected override void MoveObject_RouteOut ( ) {
	}
	

	
	
	protected override void OnDie()
	{
		// Credits an enemy kill, a boss kill and a bonus before the base handling.
		GameMainController.GetInstance ().player.AddDestoryEnemyNum ();
		GameMainController.GetInstance ().player.AddDestoryBossNum ();

		//ボーナススコアに加算
        GameBonusScoreController.Instance().AddSet_Bonus_DestoryMiddleBoss();

        base.OnDie();
	}
    
    /// <summary>
    /// 開く処理
    /// </summary>
    private void OpenHead(){
        OpenHead_Right();
        OpenHead_Left();
    }

    /// <summary>
    /// 覆面開く右
    /// </summary>
    private void OpenHead_Right()
    {
        if (!isHeadOpenMove_R)
        {
            return;
        }
        mHeadMoveTime_R += Time.deltaTime;
        if (mHeadMoveTime_R >= 1f)
        {
            mHeadMoveTime_R = 1f;
        }

        // Lerps the right head part from its start to (119, 20), keeping its current z, over one
        // second; e.g. at 0.5 s it is halfway. It writes to the part's GameBossFrame.currentPos,
        // not its transform.
        Vector3 basePos = new Vector3(119, 20, 0);
        basePos.z = mBossHeadR.transform.localPosition.z;
        Vector3 posVec = stposHeadR + ((basePos - stposHeadR) * (mHeadMoveTime_R / 1f));

        mBossHeadR.GetComponent<GameBossFrame>().currentPos = posVec;

        if (mHeadMoveTime_R < 1f)
        {
            return;
        }
        isHeadOpenMove_R = false;
    }
    /// <summary>
    /// 覆面開く左
    /// </summary>
    private void OpenHead_Left()
    {

        if (!isHeadOpenMove_L)
        {
            return;
        }
        mHeadMoveTime_L += Time.deltaTime;
        if (mHeadMoveTime_L >= 1f)
        {
            mHeadMoveTime_L = 1f;
        }

        // Same as the right side, targeting (-116.5, 20).
        Vector3 basePos = new Vector3(-116.5f, 20, 0);
        basePos.z = mBossHeadL.transform.localPosition.z;
        Vector3 posVec = stposHeadL + ((basePos - stposHeadL) * (mHeadMoveTime_L / 1f));

        mBossHeadL.GetComponent<GameBossFrame>().currentPos = posVec;

        if (mHeadMoveTime_L < 1f)
        {
            return;
        }
        isHeadOpenMove_L = false;
    }

    /// <summary>
    /// シールドの破壊状況を管理
    /// </summary>
    private void CheckDestoryShield(){
        CheckDestory_RightShield();
        CheckDestory_LeftShield();
    }

    /// <summary>
    /// 右側シールド破壊状況
    /// </summary>
    private void CheckDestory_RightShield()
    {
        // Runs once per side, because isHeadOpen_R stays set after the shield breaks.
        if (isHeadOpen_R)
        {
            return;
        }

        if (!bossShield[1].CheckShieldDestory())
        {
            return;
        }

        // On the break the paired core gets ShieldAllBreak, the side's cats part is shown, both
        // arms animate and the head starts opening.
        bossCore[1].ShieldAllBreak();

        mBossCatsR.SetActive(true);

        mBossArmR.GetComponent<GameBossArm>().PlayMove();
        mBossArmL.GetComponent<GameBossArm>().PlayMove();


        isHeadOpen_R = true;
        isHeadOpenMove_R = true;
        Destroy(bossShield[1]);


        // Whichever shield breaks second starts the head-only phase: the hole cover is hidden, the
        // body moves under this object's parent and falls from its current local position,
        // mActionTime is doubled (dividing by 0.5, e.g. 3 becomes 6) and the bit cannon replaces
        // the dive.
        if (isHeadOpen_L)
        {
            bossBombHoleCover.renderer.enabled = false;
            isFallDownBody = true;
            mBossBody.transform.parent = transform.parent;
            mFallDownBasePos = mBossBody.transform.localPosition;
            mActionTime = mActionTime / 0.5f;
            isHeadOnly = true;
        }





    }
    /// <summary>
    /// 左側シールド破壊状況
    /// </summary>
    private void CheckDestory_LeftShield()
    {
        if (isHeadOpen_L)
        {
            return;
        }

        if (!bossShield[0].CheckShieldDestory())
        {
            return;
        }

        bossCore[0].ShieldAllBreak();

        mBossCatsL.SetActive(true);
        mBossArmR.GetComponent<GameBossArm>().PlayMove();
        mBossArmL.GetComponent<GameBossArm>().PlayMove();

        isHeadOpen_L = true;
        isHeadOpenMove_L = true;
        Destroy(bossShield[0]);

        if (isHeadOpen_R)
        {
            bossBombHoleCover.renderer.enabled = false;
            isFallDownBody = true;
            mBossBody.transform.parent = transform.parent;
            mFallDownBasePos = mBossBody.transform.localPosition;
            mActionTime = mActionTime / 0.5f;
            isHeadOnly = true;
        }


    }

    /// <summary>
    /// コアの破壊状況で死ぬ
    /// </summary>
    private void CheckDestoryBoss()
    {
        if (isDieFlag)
        {
            return;
        }
        // Kills the boss once no GameBossCore is found among its children; GetComponentsInChildren
        // without arguments skips inactive objects.
        GameBossCore[] cores = transform.GetComponentsInChildren<GameBossCore>();
        if (cores.Length >= 1)
        {
            return;
        }
        Kill();
    }

    protected override void DieEffect (){
        ////爆発演出を引く
        exploadCount++;
        // Every fifth call spawns an explosion at the next of the eight offsets, e.g. count 10
        // gives index 2 and offset (-60, -30) from currentPos.
        if( exploadCount % 5 == 0 ){
            Vector3 t_effectPos = currentPos;
            int        t_effectNo  = ( exploadCount / 5 ) % 8;
            t_effectPos.x = exploadPos[t_effectNo ,0] + currentPos.x;
            t_effectPos.y = exploadPos[t_effectNo ,1] + currentPos.y;
            GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
            CreateExploadEffect( t_effectPos , 4 );
        }
        // Alpha falls 0.5 per second, so from 1 the fade lasts two seconds; then the base handling
        // runs and the separate body is destroyed.
        alpha -= Time.deltaTime * 0.5f;
        if (alpha <= 0)
        {
            alpha = 0;
        }
        SetAlphaEffect();

        SetAlpha(alpha);
        if ( alpha <= 0 ){
            base.DieEffect();
            Destroy( mBossBody);
        }
    }

    /// <summary>
    /// ダメージのエフェクト
    /// </summary>
    protected override void PlayDamageEffect()
    {
        if (!isDamageEffect)
        {
            return;
        }
        // Two-step flash: the call with isDamageColorEffect set zeroes green and blue on bossSpr,
        // leaving red, and the following call restores them and ends the effect.
        if (isDamageColorEffect)
        {
            foreach (tk2dSprite spr in bossSpr)
            {
                Color col = spr.color;
                col.g = 0f;
                col.b = 0f;
                spr.color = col;
            }
            isDamageColorEffect = false;
        }
        else
        {
            foreach (tk2dSprite spr in bossSpr)
            {
                Color col = spr.color;
                col.g = 1f;
                col.b = 1f;
                spr.color = col;
            }
            isDamageEffect = false;
        }
    }


    /// <summary>
    /// ボス本体落とし
    /// </summary>
    protected void FallDown_Body()
    {
        if (!isFallDownBody)
        {
            return;
        }

        mFallDownTime += Time.deltaTime;
        // Over four seconds the body's local y moves linearly from its start to -300 while it
        // turns 2 degrees each frame, e.g. a start y of 100 is at -100 after two seconds; rate is
        // not clamped, so the last frame can pass slightly beyond -300.
        float rate = mFallDownTime / 4f;

        float setPos = mFallDownBasePos.y + (-300f - mFallDownBasePos.y) * rate;
        Vector3 setBasePos = mFallDownBasePos;
        setBasePos.y = setPos;
        mBossBody.transform.localPosition = setBasePos;

        mBossBody.transform.Rotate(new Vector3(0, 0, 2.0f));

        #region [爆発エフェクト]
        ////爆発演出を引く
        exploadCount++;
        // Same explosion cycle as DieEffect, placed around the body and sharing exploadCount with
        // it.
        if (exploadCount % 5 == 0)
        {
            Vector3 t_effectPos = mBossBody.transform.localPosition;
            int t_effectNo = (exploadCount / 5) % 8;
            t_effectPos.x = exploadPos[t_effectNo, 0] + mBossBody.transform.localPosition.x;
            t_effectPos.y = exploadPos[t_effectNo, 1] + mBossBody.transform.localPosition.y;
            GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
            CreateExploadEffect(t_effectPos, 4);
        }
        #endregion

        tk2dSprite[] sprs = mBossBody.GetComponentsInChildren<tk2dSprite>();
        // Every body sprite gets the first sprite's colour with alpha 1 − rate, so all take on
        // that sprite's RGB.
        Color col = sprs[0].color;
        col.a = 1f - rate;
        foreach(tk2dSprite spr in sprs){
            spr.color = col;
        }



        if (mFallDownTime < 4f)
        {
            return;
        }

        isFallDownBody = false;
        mFallDownTime = 0f;
    }
	
}
