/*
 * Runs a boss enemy through a fixed order of steps each frame, with the steps sharing flags such
 * as isAppear, isAttackFlag and mWait. It first descends from y 1400 to the base line at 700 with
 * x held at 320. It then hops between three x positions, pausing half a second after each hop, and
 * may charge and swoop during a pause once an attack order has built up. When the shield reports
 * itself destroyed, the head opens and the arms and eyes activate. With no GameBossCore child left
 * it scores a bonus and calls Kill; if its life timer runs out first, it moves back past y 1200,
 * reports BossDestory(false) and destroys itself.
 */
using UnityEngine;
using System;

public class GameBoss01 : GameEnemyBase
{
	[SerializeField]
	private tk2dSprite[] bossSpr;
	[SerializeField]
	private GameBossShield bossShield;
	[SerializeField]
	private GameBossCore bossCore;

	//	生存時間
	private const float LIFE_TIME_MAX = 30.0f;
	private const float BASE_LINE_Y = 700.0f;
	private const float ESCAPE_LINE_Y = 1200.0f;
	private const int ATTACK_RATE = 30;
	/// <summary>
	/// Explosion offsets used by DieEffect, stepped through one row per burst and wrapping after
	/// the 8 rows.
	/// </summary>
	private int[,] exploadPos = new int[,]	{ {	60,		60	}, 
												{	-30,	-60	}, 
												{	-60,	-30	}, 
												{	30,		30	}, 
												{	60,		-60	}, 
												{	-30,	60	}, 
												{	-60,	30	}, 
												{	30,		-30	} };
	
	public GameObject mBossBody;
	public GameObject mBossHead;
	public GameObject mBossArmR;
	public GameObject mBossArmL;
	public GameObject mBossEyes;
	public GameObject mBossCat;

	//	攻撃中か
	private bool isAttackFlag = false;
	//	攻撃チェック判定
	private bool isAttackCheck = false;
	//	登場しているか
	private bool isAppear = false;
	//	爆発の数
	private int exploadCount = 0;

	//	移動モード
	private enum ATTACK_MODE
	{
		NONE,
		CHARGE,
		ATTACK
	}
	private ATTACK_MODE mAttackMode = ATTACK_MODE.NONE;
	//	起動中の角度
	private float kakudo = 0.0f;
	//	攻撃基準位置
	private float baseAttackPosY = 700.0f + 200.0f;
	//	次の攻撃移動まで待機する時間
	private float mWait = 0.0f;
	//	攻撃を行うか
	private bool isAttackOrder = false;
	//	攻撃の間隔を計る便利くん
	private float mAttactCount = 0.0f;
	//	頭が開いているか
	private bool isHeadOpen = false;
	//	左右に移動する位置
	private float[] mTagAryPosX = { 140, 320, 320+180 };
	//	次の移動先
	private int mTagAryNo = 1;
	//	今の移動場所
	private int mNowAryNo = 1;

	//	逃走中か
	private bool isEscapeFlag = false;
	//	ボス破壊判定を出すか
	private bool isEscapeDestoryFlag = false;
	//	違う方向へ行った時のカウント
	private float mEscapeMoveTime;

	//	盾の画像状態
	private byte mNowShieldNo = 0;


	float alpha = 1.0f;
	// Use this for initialization
	protected override void OnInit()
	{
		mEnemyType = EnemyType.BOSS;

		// Starts above the base line; Move_Appear lowers y until it reaches BASE_LINE_Y.
		currentPos.y = 1400.0f;
		currentPos.x = 320.0f;
		exploadCount = 0;
		isAttackOrder = false;
		mAttactCount = 0.0f;
		mBossBody.SetActive(true);
		isEscapeFlag = false;
	}


	// Update is called once per frame
	protected override void OnMove()
	{
		base.OnMove();

		Move_Appear();
		// Until the entry descent finishes, none of the attack, move, shield or lifetime steps
		// run.
		if(isAppear == false)
		{	return;	}
		
		//	一定時間経ったら攻撃させる
		CheckAttackOrder();
		//	攻撃判定が終わったらフラグを戻す
		ClearCheckAttack();

		//	攻撃チェック
		AttackCheck();
		
        //	攻撃チェック後に出来る
        //	攻撃じゃないとき動く精密型
		AttackMove();
		NomalMove();
		MoveEscape();

		//	盾が全て無くなったらコアを破壊出来る
		DestoryShield();
		//	ボスを破壊
		DestoryBoss();

		//	ボスの切り替え時間
		CheckLifeTime();
		//	逃げるボスを消す
		DestoryEscapeBoss();

		//	盾の状態に応じて変わる攻撃判定
		ShiledCoildedUpdate();
	}


	/// <summary>
	/// 盾の状態に応じて変わる攻撃判定
	/// </summary>
	private void ShiledCoildedUpdate()
	{
		// Runs only when the shield's stage changes, so the collider is resized once per stage.
		if(mNowShieldNo == bossShield.mNowShieldNo)
		{
			return;
		}
		//	更新されたら
		mNowShieldNo = bossShield.mNowShieldNo;


		BoxCollider bc = bossShield.GetComponent<BoxCollider>();
		Vector3 center = bc.center;
		Vector3 size = bc.size;
        // Each stage moves the centre up 10 and cuts the height by 20, which keeps the top edge at
        // 40 (0+80/2, 10+60/2, 20+40/2, 30+20/2) while the bottom rises; any other stage number
        // keeps the current values.
        switch (mNowShieldNo)
		{
		case 0:
			center.y = 0;
			size.y = 80;
			break;
		case 1:
			center.y = 10;
			size.y = 60;
			break;
		case 2:
			center.y = 20;
			size.y = 40;
			break;
		case 3:
			center.y = 30;
			size.y = 20;
			break;
		}

		bossShield.GetComponent<BoxCollider>().center = center;
		bossShield.GetComponent<BoxCollider>().size = size;

	}

	
	/// <summary>
	/// 逃げた中ボスを破壊
	/// </summary>
	private void DestoryEscapeBoss()
	{
		if(isEscapeDestoryFlag == false)
		{	return;	}

		//	メインに送る情報
		GameMainController mainInstance = GameMainController.GetInstance();
		mainInstance.BossDestory(false);

		Destroy(gameObject);
	}


	/// <summary>
	/// スクリーン外へ移動
	/// </summary>
	private void MoveEscape()
	{
		if(isEscapeFlag == false)
		{	return;	}

		if(isDieFlag == true)
		{	return;	}


		//	1秒かけて到達
		mEscapeMoveTime += Time.deltaTime;
		// Absolute rather than incremental: after 1 s y is 700+500 = 1200, the escape line.
		currentPos.y = BASE_LINE_Y + (500.0f * mEscapeMoveTime);

		if(currentPos.y < ESCAPE_LINE_Y)
		{	return;	}

		isEscapeDestoryFlag = true;
	}

	/// <summary>
	/// 生存時間超えた
	/// </summary>
	private void CheckLifeTime()
	{
		if(isAppear == false)
		{	return;	}

		//	倒されていたら
		if(isDieFlag == true)
		{	return;	}

		//	既に離脱しているなら
		if(isEscapeFlag == true)
		{	return;	}


		//	生存時間を計る
		mLifeTime -= Time.deltaTime;
		if(mLifeTime > 0.0f)
		{	return;	}

		//	攻撃中なら終わった後にくる
		if(isAttackFlag == true)
		{	return;	}

		isEscapeFlag = true;
	}


	/// <summary>
	/// 一定時間経ったら攻撃させる
	/// </summary>
	private void CheckAttackOrder()
	{
		if(isAttackOrder == true)
		{	return;	}

		mAttactCount += Time.deltaTime;
		// mActionTime comes from the base class; the order stays pending until AttackCheck uses it
		// and AttackMove2 clears it.
		if(mAttactCount < mActionTime)
		{	return;	}
		
		mAttactCount = 0.0f;
		isAttackOrder = true;
	}

	//	盾が全て無くなったらコアを破壊出来る
	/// <summary>
	/// シールド破壊
	/// </summary>
	private void DestoryShield()
	{
		// Guards against repeating the opening, since the shield component is destroyed at the end
		// of it.
		if(isHeadOpen == true)
		{	return;	}

		//	シールドが破壊成功してなければ
		if(bossShield.CheckShieldDestory() == false)
		{	return;	}
		
		//	盾を破壊する
		bossCore.ShieldAllBreak();
		
		mBossCat.SetActive(true);
		//	腕を起動させる
		mBossArmR.GetComponent<GameBossArm>().PlayMove();
		mBossArmL.GetComponent<GameBossArm>().PlayMove();
		//	目を光らせる
		mBossEyes.SetActive(true);

		//	頭の移動
		mBossHead.GetComponent<GameBossFrame>().currentPos.y -= 61;
		//	花吹雪を出す
		CreateExploadEffect(mBossHead.GetComponent<GameBossFrame>().currentPos, 4);

		mBossHead.GetComponent<BoxCollider>().enabled = false;
		isHeadOpen = true;

		Destroy(bossShield);
	}

	/// <summary>
	/// ボス撃破
	/// </summary>
	private void DestoryBoss()
	{
		//	倒されていたら
		if(isDieFlag == true)
		{	return;	}

		// With the default argument, GetComponentsInChildren counts only active cores, so the boss
		// dies once the last active core is gone.
		GameBossCore[] coreAry = transform.GetComponentsInChildren<GameBossCore>();
		if(coreAry.Length >= 1)
		{	return;	}
		
		//	ボーナス
		GameBonusScoreController.Instance().AddSet_Bonus_DestoryMiddleBoss();

		Kill();
	}

	/// <summary>
	/// マニュアルモード
	/// 攻撃中
	/// </summary>
	private void AttackMove()
	{
		//	倒されていたら
		if(isDieFlag == true)
		{	return;	}

		if(isAttackFlag == false)
		{	return;		}

		AttackMove1();
		AttackMove2();
	}

	/// <summary>
	/// 攻撃モーション
	/// </summary>
	private void AttackMove1()
	{
		if(mAttackMode != ATTACK_MODE.CHARGE)
		{	return;	}

		// The angle grows at moveSpeed/0.2 degrees per second, and y follows sin from 700 up to
		// 900, easing out at the top.
		kakudo += moveSpeed * Time.deltaTime / 0.2f;
		float tagrad = kakudo * Mathf.PI / 180.0f;
		float nowLen = Mathf.Sin(tagrad);
		
		//	Y位置
		currentPos.y = (nowLen * (baseAttackPosY - BASE_LINE_Y)) + BASE_LINE_Y;
	
		//	次の行動へ
		if(kakudo >= 90.0f)
		{
			currentPos.y = baseAttackPosY;
			kakudo = 0;
			mAttackMode = ATTACK_MODE.ATTACK;
		}
	}

	private void AttackMove2()
	{
		if(mAttackMode != ATTACK_MODE.ATTACK)
		{	return;	}

		// The dive subtracts 900*sin from 900: at 90 degrees y is 0, which is below 700, so the
		// attack keeps going while sin falls and y climbs back. It ends only when 900-900*sin
		// reaches 700, near 167 degrees, and then snaps to the base line.
		kakudo += moveSpeed * Time.deltaTime / 0.5f;
		float tagrad = kakudo * Mathf.PI / 180.0f;
		float nowLen = Mathf.Sin(tagrad);
		
		float yPos = baseAttackPosY - (nowLen * (900.0f));
		
		//	次の行動へ
		if((kakudo >= 90.0f) && (yPos >= BASE_LINE_Y))
		{
			yPos = BASE_LINE_Y;
			isAttackFlag = false;
			isAttackOrder = false;
			kakudo = 0;
			mAttackMode = ATTACK_MODE.NONE;
		}

		currentPos.y = yPos;
	}

	/// <summary>
	/// 攻撃を行わない時ここに移動する
	/// </summary>
	private void NomalMove()
	{
		//	倒されていたら
		if(isDieFlag == true)
		{	return;	}

		//	攻撃中なら
		if(isAttackFlag == true)
		{	return;	}

		//	逃げてる最中なら
		if(isEscapeFlag == true)
		{	return;	}


		Move_Side();

		// mWait only counts down outside attacks, so an attack pauses the half-second wait that
		// follows a hop.
		if(mWait > 0.0f)
		{
			mWait -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// ボスの動き
	/// </summary>
	private void Move_Side()
	{
		if(isAppear == false)
		{	return;	}

		//	移動後の待機中
		if(mWait > 0.0f)
		{	return;	}

		//	ターゲットが無い場合停止
		if(mTagAryNo < 0)
		{	return;	}

		float nowX = 0.0f;
		// When the target index equals the current one, the else branch steps left past the
		// target, snaps back and picks a new target at once, giving another 0.5 s pause without
		// moving.
		if(mTagAryPosX[mNowAryNo] < mTagAryPosX[mTagAryNo])
		{
			// The speed is moveSpeed/0.1 units per second; a hop stops exactly on the target x.
			nowX = currentPos.x  + (moveSpeed * Time.deltaTime / 0.1f);
			//	超えたか判定
			if(nowX >= mTagAryPosX[mTagAryNo])
			{
				nowX = mTagAryPosX[mTagAryNo];
				
				//	次の行動へ
				NextSetMoveTag();
			}
		}
		else
		{
			nowX = currentPos.x - (moveSpeed * Time.deltaTime / 0.1f);
			//	超えたか判定
			if(nowX <= mTagAryPosX[mTagAryNo])
			{
				nowX = mTagAryPosX[mTagAryNo];
				
				//	次の行動へ
				NextSetMoveTag();
			}
		}

		currentPos.x = nowX;
	}
	
	/// <summary>
	/// 移動先を設定する
	/// </summary>
	private void NextSetMoveTag()
	{
		//	待機時間を設定
		mWait = 0.5f;
		//	現在地
		mNowAryNo = mTagAryNo;
		//	次の移動先を乱数で設定
		mTagAryNo = UnityEngine.Random.Range(0, 3);
	}


	/// <summary>
	/// 出現
	/// </summary>
	private void Move_Appear()
	{
		if(isAppear == true)
		{
			return;
		}		

		// Set on every frame of the descent to keep the head's z at 2.
		mBossHead.GetComponent<GameEnemyBase>().currentPos.z = 2;
		
		//	画面中央まで来たら出現完了
		float nowY = currentPos.y - (moveSpeed * Time.deltaTime / 0.1f);
		
		//	y位置が基準線以下なら
		if(nowY <= BASE_LINE_Y)
		{
			nowY = BASE_LINE_Y;
			isAppear = true;
			//	バリアなしモードにする
			bossShield.UnlockNoDamageMode();
			//	プレイヤーの時間減少を有効にする
			GameMainController.GetInstance().player.isDontPlayTimeDec = false;
			
			//	ターゲットを設定
			NextSetMoveTag();
		}

		currentPos.y = nowY;
		
		//	出現している間は常にx位置は中央
		currentPos.x = 320.0f;
	}

	private void AttackCheck()
	{
		if(isAttackCheck == true)
		{	return;	}


		//	動かない状態なら
		if(mWait <= 0.0f)
		{
			return;
		}

		if(isAttackOrder == true)
		{
			isAttackFlag = true;
			//	チャージ状態に移行させる
			mAttackMode = ATTACK_MODE.CHARGE;
		}
		//	判定チェック終了
		isAttackCheck = true;
	}


	private void ClearCheckAttack()
	{
		if(isAttackFlag == true)
		{
			return;
		}

		// Rearms the check only after the pause has run out, so an attack that ends while mWait is
		// still positive cannot start a second one in the same pause.
		if(mWait <= 0.0f)
		{
			isAttackCheck = false;
		}
	}


	protected override void OnDie()
	{
		GameMainController.GetInstance().player.AddDestoryEnemyNum();
		GameMainController.GetInstance().player.AddDestoryBossNum();

		//	基本処理をこなす
		base.OnDie();
	}

	protected override void DieEffect()
	{
		exploadCount++;
		// A burst every fifth call: on call 5 posNo is 1, and on call 40 it wraps to 0.
		if(exploadCount % 5 == 0)
		{
			Vector3 tagPos = currentPos;
			int posNo = (exploadCount / 5) % 8;
			tagPos.x = exploadPos[posNo, 0] + currentPos.x;
			tagPos.y = exploadPos[posNo, 1] + currentPos.y;
			GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
			CreateExploadEffect(tagPos, 4);
		}

		// Fades at 0.5 per second, so from full alpha the fade takes 2 s; all child sprites are
		// set to white at this alpha.
		alpha -= Time.deltaTime * 0.5f;
		if(alpha <= 0.0f)
		{
			alpha = 0.0f;
		}


		tk2dSprite[] sprites = GetComponentsInChildren<tk2dSprite>();
		foreach(tk2dSprite spr in sprites)
		{
			Color col = Color.white;
			col.a = alpha;

			spr.color = col;
		}
		if(alpha <= 0.0f)
		{
			base.DieEffect();
		}
	}


	//	ダメージ判定
	protected override void PlayDamageEffect()
	{
		if(isDamageEffect == false)
		{	return;	}
			
		// Two calls: the first tints the sprites red by zeroing green and blue, and the next one
		// restores white and ends the effect.
		if(isDamageColorEffect == true)
		{
			Color a = Color.white;
			a.g = 0.0f;
			a.b = 0.0f;
			foreach(tk2dSprite spr in bossSpr)
			{
				spr.color = a;
			}

			isDamageColorEffect = false;
			return;
		}

		foreach(tk2dSprite spr in bossSpr)
		{
			spr.color = Color.white;
		}

		isDamageEffect = false;
	}

	public override void CallAction (byte No = 0)
	{
	}
}
