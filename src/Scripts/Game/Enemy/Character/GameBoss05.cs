/*
 * Drives a mid-boss that descends from y=1400 to a base line at y=700, then sways up and down
 * while moving between three random x targets. Each frame, OnMove runs the appear step first; once
 * the boss has appeared, it runs attacks, weak-mode switching, movement, escape, the death check,
 * lifetime and the attack wait, in that order. Weak mode follows the ball block's open flag. The
 * boss dies when no core children remain, or flies upward and is destroyed once its lifetime runs
 * out.
 */
using UnityEngine;

public class GameBoss05 : GameEnemyBase {
	// なかボス

	const float BASE_LINE_Y = 700f;
	/// <summary>
	/// Escape ends 500 above the base line, which takes one second at the escape speed of 500 per
	/// second.
	/// </summary>
	const float ESCAPE_LINE_Y = BASE_LINE_Y +500f;

	[SerializeField]
	private GameBossBallBlock bossBallBlock;
	[SerializeField]
	private GameBossBallHole bossBallHole;
	[SerializeField]
	private GameBossCore bossCore;
	[SerializeField]
	private tk2dSpriteAnimator rabbitAnime;

	bool isAppear = false;

	int exploadCount = 0;
	float mWait = 0;

	bool isEscapeFlag = false;
	bool isEscapeDestoryFlag = false;
	float mEscapeMoveTime = 0;

	bool isWeakMode = false;

	/// <summary>
	/// Eight offsets that DieEffect cycles through, moving to the next one on every fifth call.
	/// </summary>
	int[,] exploadPos = {	{  60 ,  60 },
							{ -30 , -60 },
							{ -60 , -30 },
							{  30 ,  30 },
							{  60 , -60 },
							{ -30 ,  60 },
							{ -60 ,  30 },
							{  30 , -30 }
	};

	float mActionCount = 0;

	[SerializeField]
	tk2dSprite[] bossSpr=new tk2dSprite[2];

	float mHeightMoveTime = 0;

	/// <summary>
	/// Three side targets: mTagAryNo is the index of the target being approached and mNowAryNo the
	/// index of the one last reached.
	/// </summary>
	float[] mTagAryPosX = {	100 ,
							320 ,
							550
	};
	int mTagAryNo = 1;
	int mNowAryNo = 1;

	bool isAttackOk = false;
	float mAttackOkWaitTime = 0;

	protected override void OnInit() {
		mEnemyType = EnemyType.BOSS;
		currentPos.y = 1400;
		currentPos.x = 320;
		exploadCount = 0;
		isWeakMode = false;
		isEscapeFlag = false;
		bossBallBlock.SetRepopTime(repopTimeMax);
	}

	protected override void OnMove() {

		base.OnMove();

		Move_Appear();

		if(false==isAppear) {
			return;
		}

		AttackFromBallFall();

		ChangeWeakMode();

		NomalMove();

		MoveEscape();

		DestoryBoss();

		CheckLifeTime();

		DestoryEscapeBoss();

		CheckAttackWait();

	}


	void CheckAttackWait() {

		if(isAttackOk) {
			return;
		}

		// Zero means no wait is pending; leaving weak mode sets it to 0.5 seconds and clears
		// nothing else.
		if(0==mAttackOkWaitTime) {
			return;
		}

		mAttackOkWaitTime -= Time.deltaTime;

		if(mAttackOkWaitTime>0) {
			return;
		}

		mAttackOkWaitTime = 0;

		isAttackOk = true;

	}

	void AttackFromBallFall() {
		if(isWeakMode) {
			return;
		}

		if(isDieFlag) {
			return;
		}

		if(false==isAttackOk) {
			return;
		}

		mActionCount += Time.deltaTime ;

		if(mActionCount>=mActionTime) {

			mActionCount = 0;

			// The integer Random.Range excludes its upper bound, so No is 1, 2 or 3.
			byte No = (byte)Random.Range(1,4);


			bossBallHole.CallBallShot(No);

		}

	}

	void ChangeWeakMode() {

		if(isDieFlag) {
			return;
		}

		// These two guards return when the mode already matches the block's flag, so the body
		// below runs only on a change.
		if(isWeakMode)
		if (bossBallBlock.isWeakOpenFlag) {
			return;
		}

		if(!isWeakMode)
		if (!bossBallBlock.isWeakOpenFlag) {
			return;
		}

		if(bossBallBlock.isWeakOpenFlag) {
			rabbitAnime.Play("RabbitQuick");
			bossCore.ShieldAllBreak();
			isWeakMode = true;
		} else {
			rabbitAnime.Play("Rabbit");
			bossCore.ShieldRepair();
			mAttackOkWaitTime = 0.5f;
			isWeakMode = false;
		}

	}

	void DestoryEscapeBoss() {
		if (false == isEscapeDestoryFlag) {
			return;
		}

		GameMainController.GetInstance ().BossDestory (false);

		Object.Destroy (gameObject);

	}

	void MoveEscape() {

		if(false==isEscapeFlag) {
			return;
		}

		if(isDieFlag) {
			return;
		}

		mEscapeMoveTime += Time.deltaTime;

		// Y is recomputed from the total escape time rather than accumulated, e.g. after 0.4 s it
		// is 700 + 200 = 900.
		currentPos.y = BASE_LINE_Y + 500 * mEscapeMoveTime;

		if(currentPos.y<ESCAPE_LINE_Y) {
			return;
		}

		isEscapeDestoryFlag = true;

	}

	void CheckLifeTime() {
		if (false == isAppear) {
			return;
		}

		if (isDieFlag) {
				return;
		}
		if (isEscapeFlag) {
			return;
		}

		mLifeTime -= Time.deltaTime;

		if (mLifeTime > 0) {
			return;
		}

		isEscapeFlag = true;
	}

	void DestoryBoss() {

		if(isDieFlag) {
			return;
		}

		// Cores are looked up among the live children every frame; an empty result means all of
		// them are gone.
		GameBossCore[]  cores = this.transform.GetComponentsInChildren<GameBossCore>();

		if(cores.Length>=1) {
			return;
		}

		bossBallBlock.gameObject.SetActive(false);
		bossBallHole.gameObject.SetActive(false);

		GameBonusScoreController.Instance().AddSet_Bonus_DestoryMiddleBoss();

		Kill();

	}


	void NomalMove() {

		if(isDieFlag) {
			return;
		}
		if(isEscapeFlag) {
			return;
		}

		Move_Main();

		if(mWait>0) {
			mWait -= Time.deltaTime;
		}

	}

	void Move_Main() {

		if(false==isAppear) {
			return;
		}

		Move_Side();

		Move_Height();

	}

    void Move_Height() {

		// The phase advances in degrees at moveSpeed/0.2 per second; with a moveSpeed of 1 that is
		// 5 degrees per second, so one full ±60 swing takes 72 seconds.
		mHeightMoveTime += Time.deltaTime * moveSpeed / 0.2f;

		float moveTime = mHeightMoveTime % 360;

		float addY = Mathf.Sin(moveTime * Mathf.PI / 180f)*60;

		currentPos.y = BASE_LINE_Y + addY;
    
	}

	void Move_Side() {


		if(mWait>0) {
			return ;
		}

		if(mTagAryNo<0) {
			return ;
		}

		float moveX = 0;
		
		// Direction is chosen by comparing the last reached target with the new one. If the random
		// pick repeats the same index, the else branch snaps straight to that target and rolls a
		// new one.
		if (mTagAryPosX[mNowAryNo] < mTagAryPosX[mTagAryNo]) {
			moveX = currentPos.x + moveSpeed * Time.deltaTime / 0.1f;
			if (moveX >= mTagAryPosX[mTagAryNo]) {
				moveX = mTagAryPosX[mTagAryNo];
				NextSetMoveTag ();
			}
		} else {
			moveX = currentPos.x - moveSpeed * Time.deltaTime / 0.1f;
			if (moveX <= mTagAryPosX[mTagAryNo]) {
				moveX = mTagAryPosX[mTagAryNo];
				NextSetMoveTag ();
			}
		}

		currentPos.x = moveX;
	}

	void NextSetMoveTag() {
		mNowAryNo = mTagAryNo;
		mTagAryNo = Random.Range(0,3);
	}

    void Move_Appear() {

		if(isAppear) {
			return;
		}

		// Descends at moveSpeed/0.1 per second. Reaching the base line enables movement and
		// attacks, unlocks block damage and resumes the player's time decrease.
		float moveY = currentPos.y - moveSpeed * Time.deltaTime / 0.1f;

		if(moveY<=BASE_LINE_Y) {
			moveY = BASE_LINE_Y;
			isAppear = true;
			NextSetMoveTag();
			isAttackOk = true;
			bossBallBlock.UnlockNoDamageMode();

			GameMainController.GetInstance().player.isDontPlayTimeDec=false;
		}

		currentPos.y = moveY;
		// Holding x at 320 matches target index 1, which is where mNowAryNo starts.
		currentPos.x = 320;

    }

	protected override void OnDie() {

		GameMainController.GetInstance().player.AddDestoryEnemyNum();
		GameMainController.GetInstance().player.AddDestoryBossNum();

		base.OnDie();

	}

	protected override void DieEffect() {

		exploadCount++;

		// On call 5, posNo is (5/5)%8 = 1, giving the offset (-30,-60).
		if (exploadCount % 5 == 0) {

			Vector3 exploadPosTmp = currentPos;

			int posNo = (exploadCount / 5) % 8;

			exploadPosTmp.x = exploadPos[posNo,0] + currentPos.x;
			exploadPosTmp.y = exploadPos[posNo,1] + currentPos.y;

			GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);

			CreateExploadEffect(exploadPosTmp,4);

		}

		// Alpha drops by 0.5 per second, so fading from 1 to 0 takes about two seconds before
		// base.DieEffect runs.
		alpha -= Time.deltaTime * 0.5f;
		if (alpha <= 0) {
			alpha = 0;
		}

		tk2dSprite[] sprites = GetComponentsInChildren<tk2dSprite> ();

		foreach (tk2dSprite sp in sprites) {
			Color col = Color.white;
			col.a = alpha;
			sp.color = col;
		}

		if (alpha <= 0) {
			base.DieEffect();
		}

	}


	public override void CallAction(byte No=0) {
	}

	protected override void PlayDamageEffect() {


		if(false==isDamageEffect) {
			return;
		}

		// The flash takes two calls: the first tints bossSpr red and the second restores white and
		// ends the effect.
		if(isDamageColorEffect) {

			Color col = Color.white;
			col.g = 0;
			col.b = 0;

			foreach(tk2dSprite spr in bossSpr) {
				spr.color = col;
			}

			isDamageColorEffect=false;

		} else {

			foreach(tk2dSprite spr in bossSpr) {
				spr.color = Color.white;
			}

			isDamageEffect = false;

		}

	}


	private float alpha = 1.0f;

}
