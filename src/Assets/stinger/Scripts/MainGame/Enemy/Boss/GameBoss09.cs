/*
 * Drives a boss that descends to y 780 and then, every mActionTime seconds, picks at random
 * between two attacks. One opens its weak-point cover while the bit hole fires; the other is a
 * catcher attack with open eyes. isAttackMode blocks new picks and the base movement until
 * CheckAttackMode sees that both the catcher and the cover are done. When mLifeTime runs out and
 * no attack is active, the boss flies off and is removed. It is killed when no GameBossBarrierCore
 * child remains or when DestroyCore is called, and then it shakes, fades and reports its death.
 */
using UnityEngine;


public class GameBoss09 : GameEnemyBase {

	/// <summary>
	/// Sprite on the boss object itself, and the only one PlayDamageEffect tints.
	/// </summary>
	tk2dSprite bSpr;
	

	float diePosX;
	int shakeCount;
	float alpha = 1.0f;
	int[] shakeOfsPos = { 0, 10, 20, 10, 0, -10, -20, -10 };
	int[,] exploadPos = new int[,]{
		{120, 90}, {-60, -90}, {-120, -30}, { 60, 30},
		{ 90, -120}, {-30, 120},{ -90,  60},{ 30, -60}
	};
	bool isAppear;
	bool isEscape;
	bool isEscapeDestoryFlag;

	GameBossCatcher bossCathcer;
	GameBossBitHole bossHole;
	GameBossBarrierCore bossBarrierCore;
	GameBossEyes bossEyes;

	float mAttackWaitTime;
	bool isAttackMode;
	bool isWeakOpenFlag;
	float mWeakOpenTime;
	float mBitShotCount = 0;


	protected override void OnInit () {
		currentPos.x = 320.0f;
		currentPos.y = 1400.0f;
		// Child parts are looked up once and cached for the rest of the fight.
		bossCathcer = this.transform.GetComponentInChildren<GameBossCatcher>();
		bossHole = this.transform.GetComponentInChildren<GameBossBitHole>();
		bossBarrierCore = this.transform.GetComponentInChildren<GameBossBarrierCore>();
		bossEyes = this.transform.GetComponentInChildren<GameBossEyes>();
		bossEyes.Init();

		bSpr = this.GetComponent< tk2dSprite >();
	}


	protected override void OnMove () {
		MoveAppear();
		if( !isAppear ) {
			return;
		}
		CheckEscape();

		OnEscape();
		OnEscapeDestory();

		DestoryBoss();

		CheckAttackMode();
		UpdateWeakOpenTime();

		// Base movement runs only in frames where no attack was active or started.
		if( isAttackMode ) {
			return;
		}
		AttackMethod();

		if( !isAttackMode ) {
			base.OnMove();
		}
	}

	void OnEscapeDestory() {
		if( !isEscapeDestoryFlag ) {
			return;
		}
		// Skipped once dying, so an escape does not replace a kill in progress.
		if( this.isDieFlag ) {
			return;
		}
		GameMainController.GetInstance().BossDestory( true );
		Destroy( this.gameObject );
	}


	void OnEscape() {
		if( isEscapeDestoryFlag )
			return;
		if( !isEscape ) {
			return;
		}
		if( this.isDieFlag ) {
			return;
		}
		// Rises at twice the descent rate, 20 × moveSpeed units per second, until y reaches 1100.
		this.currentPos.y += ( Time.deltaTime * this.moveSpeed )/0.1f*2.0f;

		if( this.currentPos.y < 1100f ) {
			return;
		}
		isEscapeDestoryFlag = true;
	}

	void CheckEscape() {
		if( isEscape ) {
			return;
		}
		if( this.isDieFlag ) {
			return;
		}
		if( !isAppear ) {
			return;
		}

		// The countdown keeps running past zero. Escape waits for the current attack to end and
		// starts on the first frame with none.
		mLifeTime -= Time.deltaTime;
		if( mLifeTime > 0f ) {
			return;
		}
		if( isAttackMode ) {
			return;
		}
		isRouteOutFlag = true;
		isEscape = true;
	}

	void AttackMethod() {
		if( this.isDieFlag ) {
			return;
		}
		if( isEscape ) {
			return;
		}
		UpdateWeakOpenTime();
		mAttackWaitTime += Time.deltaTime;

		if( mAttackWaitTime >= this.mActionTime ) {
			mAttackWaitTime = 0f;
			// The integer Range(0, 100) yields 0–99, so each choice has an even 50% chance.
			if( UnityEngine.Random.Range( 0, 100 ) < 50 ) {
				Open_WeakPoint();
			} else {
				Attack_Catcher();
			}
		}
	}

	void Attack_Catcher() {
		bossEyes.OpenEyes();
		bossCathcer.CallAttackMode();
		isAttackMode = true;
	}

	void Open_WeakPoint() {
		bossBarrierCore.OpenCoverMode();
		isAttackMode = true;
		isWeakOpenFlag = true;
	}

	void UpdateWeakOpenTime() {
		if( this.isDieFlag ) {
			return;
		}
		if( !isWeakOpenFlag ) {
			return;
		}

		// Bit shots fire only while the cover is open.
		Attack_BitHole();

		mWeakOpenTime += Time.deltaTime;
		// The cover stays open for mCoverChange_CoolTime seconds and then closes. Attack mode ends
		// on the next CheckAttackMode.
		if( mWeakOpenTime < bossBarrierCore.mCoverChange_CoolTime ) {
			return;
		}
		mWeakOpenTime = 0f;
		bossBarrierCore.CloseCoverMode();
		isWeakOpenFlag = false;
	}


	void Attack_BitHole() {
		mBitShotCount += Time.deltaTime;
		// Subtracting keeps the leftover time. For instance, with mBitShotTime 0.5 and a count of
		// 0.52, one shot fires and 0.02 carries over. At most one shot fires per frame.
		if( mBitShotCount > bossHole.mBitShotTime ) {
			mBitShotCount -= bossHole.mBitShotTime;
			bossHole.CallBitShot( false );
		}
	}

	void CheckAttackMode() {
		if( !isAttackMode ) {
			return;
		}
		if( bossCathcer.isAttackFlag ) {
			return;
		}
		if( isWeakOpenFlag ) {
			return;
		}

		bossEyes.CloseEyes();
		isAttackMode = false;
	}

	void DestoryBoss() {
		if( isDieFlag ) {
			return;
		}
		// The kill comes when no barrier core is left among the children. The catcher is torn down
		// first.
		GameBossBarrierCore[] bossCore = this.transform.GetComponentsInChildren<GameBossBarrierCore>();
		if( bossCore.Length >= 1 ) {
			return;
		}
		bossCathcer.Destroy();
		isAttackMode = false;
		Kill();
	}

	/// <summary>
	/// Same kill path as DestoryBoss, but without the barrier-core check.
	/// </summary>
	public override void DestroyCore() {
		bossCathcer.Destroy();
		isAttackMode = false;
		Kill();
	}

	void MoveAppear() {
		if( isAppear ) {
			return;
		}
		SetVisible( true );

		float posy = this.currentPos.y;
		// Falls moveSpeed / 0.1 units per second until clamped at 780. There the barrier cores
		// start moving and the player's time decrease resumes.
		posy -= ( Time.deltaTime* this.moveSpeed )/0.1f;


		if( posy <= 780f ) {
			posy = 780f;
			isAppear = true;
			bossBarrierCore.mEnemyType = EnemyType.BARRIER;
			GameBossBarrierCore[] barrierCores = this.GetComponentsInChildren< GameBossBarrierCore >();
			foreach( var barrier in barrierCores ) {
				barrier.mMoveFlag = true;
			}
			GameMainController.GetInstance().player.isDontPlayTimeDec = false;
		}
		this.  currentPos.y = posy;
	}

	protected override void DieEffect() {
		this.shakeCount += 1;
		int shakerate = shakeOfsPos[ this.shakeCount % 6 ];
		this.currentPos.x = diePosX + shakerate;
		// Shakes around diePosX and fades every tk2dSprite and tk2dSlicedSprite child at 0.5 per
		// second. An explosion drops every fifth call; call 10, for example, uses index 2, which
		// is (-120, -30).
		this.currentPos.z = 20;
		this.alpha -= Time.deltaTime * 0.5f;

		if( this.alpha <= 0f ) {
			this.alpha = 0f;
		}

		Color alphaColor = Color.white;
		alphaColor.a = this.alpha;
        tk2dSprite[] tk2d = GetComponentsInChildren<tk2dSprite>();
        foreach( tk2dSprite tk in tk2d )
        {
            tk.color = alphaColor;
        }
		tk2dSlicedSprite[] tk2d_sl = GetComponentsInChildren< tk2dSlicedSprite >();
		foreach( tk2dSlicedSprite tk in tk2d_sl ) {
			tk.color = alphaColor;
		}
		if( this.shakeCount % 5 == 0 ) {
			Vector3 pos = currentPos;
			int index = ( shakeCount / 5 ) % 8;

			pos.x = exploadPos[ index, 0 ] + currentPos.x;
			pos.y = exploadPos[ index, 1 ] + currentPos.y;

			GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.BOSS_DESTORY );
			CreateExploadEffect( pos, 5 );
		}

		if( this.alpha <= 0f ) {
			base.DieEffect();
		}
	}

	protected override void OnDie() {
		GameMainController.GetInstance().player.AddDestoryEnemyNum();
		GameMainController.GetInstance().player.AddDestoryBossNum();
		this.diePosX = this.currentPos.x;
		// Every child bit hole is killed along with the boss.
		GameBossBitHole[] bitHole = this.GetComponentsInChildren< GameBossBitHole >();
		foreach( var bit in bitHole ) {
			bit.Kill();
		}
		 base.OnDie();
	}
	protected override void EndDieEffect() {
		// Runs only once both the death and its effect have finished. It sets isDestroy instead of
		// destroying the object here.
		if( this.isDieFlag == false || this.isDieEffectEndFlag == false ) {
			return;
		}
		GameMainController.GetInstance().BossDestory( false );
		this.isDestroy = true;
	}

	/// <summary>
	/// Ignores every action number.
	/// </summary>
	public override void CallAction( byte No = 0 ) {
	}
	protected override void PlayDamageEffect() {
		if( !isDamageEffect ) {
			return;
		}

		// Two-call flash: the first call tints red and clears the colour flag, and the next
		// restores white and ends the effect. The base effect is not called.
		if( isDamageColorEffect ) {
			Color color = Color.white;
			color.g = 0;
			color.b = 0;
			this.bSpr.color = color;
			isDamageColorEffect = false;
		} else {
			this.bSpr.color = Color.white;
			isDamageEffect = false;
		}
	}
}
