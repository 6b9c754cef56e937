/*
 * Runs a second boss that descends from y 1400 to 800, showing itself and aiming its fire children
 * along the way. Base movement runs only after it has appeared. Each frame it checks its life
 * timer, moves off when the timer runs out, re-aims the fires from the next node's height and
 * kills itself once no GameBossCoverCore child remains. On death it shakes, bursts and fades out;
 * after escaping it reports BossDestory(true) and destroys its object.
 */
using UnityEngine;


public class GameBoss02 : GameEnemyBase
{
	private tk2dSprite bSpr;

	//	登場しているか
	private bool isAppear = false;

	private GameBossFire[] objFires;
	private bool mFireDir = false;

	//	生存時間を超えたか
	private bool isEscape = false;
	private bool isEscapeDestoryFlag = false;

	float alpha = 1.0f;
	private float diePosX;
	private int shakeCount = 0;
	private int[] shakeOfsPos = {	0,		10,		20,		10,		0,		-10,	-20,	-10	};
	private int[,] exploadPos = new int[,]	{	{	120,		90	}, 
												{	-60,		-90	}, 
												{	-120,		-30	}, 
												{	60,			30	}, 
												{	90,			-120}, 
												{	-30,		120	}, 
												{	-90,		60	}, 
												{	30,			-60	} };

	// Use this for initialization
	protected override void OnInit()
	{
		mEnemyType = EnemyType.BOSS;

		currentPos.x = 320.0f;
		currentPos.y = 1400.0f;
		
		// Collected once here; both ControlFireDir and DestoryBoss rely on this array.
		objFires = GetComponentsInChildren<GameBossFire>();

		bSpr = GetComponent<tk2dSprite>();
	}

	// Update is called once per frame
	protected override void OnMove()
	{
		//	出現
		MoveAppear();

		if(isAppear == true)
		{
			base.OnMove();
		}

		//	逃走開始判定
		CheckEscape();

		//	逃走中
		OnEscape();

		//	出口を制御
		ControlFireDir();

		//	コア有り判定
		DestoryBoss();

		//	逃走開始判定を出し逃げた後の消える行動
		OnEscapeDestory();
	}

	private void OnEscapeDestory()
	{
		if(isEscapeDestoryFlag == false)
		{	return;	}

		//	倒されていたら
		if(isDieFlag == true)
		{	return;	}

		//	逃げれてるフラグ出す
		GameMainController mainInstance = GameMainController.GetInstance();
		mainInstance.BossDestory(true);

		Destroy(gameObject);
	}

	private void OnEscape()
	{
		if(isEscapeDestoryFlag == true)
		{	return;	}

		if(isEscape == false)
		{	return;	}

		//	倒されていたら
		if(isDieFlag == true)
		{	return;	}

		//	下へ移動する
		currentPos.y += Time.deltaTime * moveSpeed / 0.1f * 2.0f;

		if(currentPos.y < 1100.0f)
		{	return;	}

		isEscapeDestoryFlag = true;
	}

	private void CheckEscape()
	{
		if(isEscape == true)
		{	return;	}

		//	倒されていたら
		if(isDieFlag == true)
		{	return;	}

		if(isAppear == false)
		{	return;	}

		mLifeTime -= Time.deltaTime;
		if(mLifeTime > 0.0f)
		{	return;	}

		// Both flags are set together; isEscape gates OnEscape here, while isRouteOutFlag belongs
		// to the base class.
		isRouteOutFlag = true;
		isEscape = true;
	}

	private void DestoryBoss()
	{
		//	倒されていたら
		if(isDieFlag == true)
		{	return;	}

		GameBossCoverCore[] coreAry = transform.GetComponentsInChildren<GameBossCoverCore>();
		if(coreAry.Length >= 1)
		{	return;	}

		//	火も消す
		foreach(GameBossFire fire in objFires)
		{
			fire.Destroy();
		}

		Kill();
	}

	/// <summary>
	/// Left empty, so the escape motion comes only from OnEscape.
	/// </summary>
	protected override void MoveObject_RouteOut()
	{
	}

	protected override void OnDie()
	{
		GameMainController.GetInstance().player.AddDestoryEnemyNum();
		GameMainController.GetInstance().player.AddDestoryBossNum();

		// Stored so that the death shake in DieEffect moves around a fixed x instead of drifting
		// from the last offset.
		diePosX = currentPos.x;
		base.OnDie();
	}


	protected override void DieEffect()
	{
		shakeCount ++;
		// Cycles 0, 10, 20, 10, 0, -10, -20, -10 around diePosX, one step per call.
		int shakeOfs =  shakeOfsPos[shakeCount % shakeOfsPos.Length];
		currentPos.x = diePosX + shakeOfs;

		
		if(shakeCount % 5 == 0)
		{
			Vector3 tagPos = currentPos;
			int posNo = (shakeCount / 5) % 8;
			tagPos.x = exploadPos[posNo, 0] + currentPos.x;
			tagPos.y = exploadPos[posNo, 1] + currentPos.y;
			GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
			CreateExploadEffect(tagPos, 5);
		}
		
		// Fades at 0.25 per second, so the full fade takes 4 s before base.DieEffect runs.
		alpha -= Time.deltaTime * 0.25f;
		if(alpha <= 0.0f)
		{
			alpha = 0.0f;
		}
		SetAlpha(alpha);

		if(alpha <= 0.0f)
		{
			base.DieEffect();
		}
	}


	/// <summary>
	/// 移動制御
	/// </summary>
	private void MoveAppear()
	{
		if(isAppear == true)
		{		return;	}

		//	炎の制御
		ControlFireDir();

		SetVisible(true);

		//	画面中央まで来たら出現完了
		float nowY = currentPos.y;
		nowY -= Time.deltaTime * moveSpeed / 0.1f;

		if(nowY <= 800.0f)
		{
			nowY = 800.0f;
			isAppear = true;

			//	出現時にバリア判定を出す
			GameBossCoverCore[] cores = GetComponentsInChildren<GameBossCoverCore>();
			foreach(GameBossCoverCore core in cores)
			{
				// On arrival each active cover core starts moving and is typed BARRIER instead of
				// ENEMY.
				core.mMoveFlag = true;
				//	バリアがあるのでEnemyではなくBarrierにしておく
				core.mEnemyType = EnemyType.BARRIER;
			}

			//	出現したらプレイヤーの時間減少フラグON
			GameMainController.GetInstance().player.isDontPlayTimeDec = false;
		}

		currentPos.y = nowY;
	}


	public override void CallAction (byte No = 0)
	{
	}

	private void ControlFireDir()
	{

		//	次のノード
		int mTagNodeNo = mNodeNo + 1;
		//	次のノードの位置
		Vector3 tagPos = mNodeManager.GetNodePosition(mTagNodeNo);


		//	炎全体の向きを調整する
		bool tagDir = false;
		// The next node's height picks the fire direction: below 480 the fires play OVER,
		// otherwise UNDER. They are re-played only when the direction changes.
		if(tagPos.y < 480.0f)
		{
			tagDir = false;
		}
		else
		{
			tagDir = true;
		}

		//	更新必要無しなら処理を返す
		if(mFireDir == tagDir)
		{
			return;
		}
		mFireDir = tagDir;

		foreach(GameBossFire fire in objFires)
		{
			if(tagDir == true)
			{
				fire.PlayFire(GameBossFire.FIRE_DIRECTION.UNDER);
			}
			else
			{
				fire.PlayFire(GameBossFire.FIRE_DIRECTION.OVER);
			}
		}
	}


	//	ダメージ判定
	protected override void PlayDamageEffect()
	{
		if(isDamageEffect == false)
		{	return;	}
		
		
		if(isDamageColorEffect == true)
		{
			Color a = Color.white;
			a.g = 0.0f;
			a.b = 0.0f;

			bSpr.color = a;

			isDamageColorEffect = false;
			return;
		}
		
		bSpr.color = Color.white;
		isDamageEffect = false;
	}
}
