/*
 * Launches boss balls from a template object. ObjInit reads the boss master record and its linked
 * enemy record once, to work out the RED ball's hp, speed and score for the current stage.
 * CallBallShot clones the template one to three times, rolls a type for each clone and sends each
 * ball straight down to y -200. The hole itself is typed NONE and drops its template reference on
 * death.
 */
using UnityEngine;

/// <summary>
/// ボスボールクラス
/// </summary>
public class GameBossBallHole : GameEnemyChildObjectBase
{

	/// <summary>ボスマスタID</summary>
	private const byte BOSS_MST_ID = 5;

	/// <summary>ビットオブジェクト</summary>
	[SerializeField]
	private GameObject mBitObj;

	/// <summary>レッドボール体力</summary>
	private int 	hp_red;
	/// <summary>レッドボール速度</summary>
	private float 	speed_red;
	///< summary>レッドボール点数</summary>
	private int 	score_red;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void ObjInit()
	{
		base.ObjInit();

		/// レッドボールのパラメーター取得
		mEnemyType = EnemyType.NONE;

		/// ボスの開始ステージ番号を取得する
		int startStage  = GameMainController.GetInstance().stage.StageLv - 1;

		/// ボスのマスタ情報を取得
		MasterData masterData = SingletonMonoBehaviour<MasterData>.Instance;
		MasterBoss.Detail bossDetail = masterData.Bosses.FindID(BOSS_MST_ID);
		/// 使用する敵マスタ情報を取得する Zako2
		MasterEnemy.Detail enemyDetail = masterData.Enemys.FindID(bossDetail.CallZako2Id);

		/// 体力をセットしていく
		hp_red = enemyDetail.Hp + (startStage * enemyDetail.HpUpNum);
		// Stats grow with each stage past the first and are capped. With Hp 10, HpUpNum 2 and
		// StageLv 3 the result is 10 + 2 * 2 = 14, unless HpMax is lower.
		if(hp_red >= enemyDetail.HpMax) hp_red = enemyDetail.HpMax;
		/// スピードをセットしていく
		speed_red = enemyDetail.Speed + (startStage * enemyDetail.SpeedUpNum);
		if(speed_red >= enemyDetail.SpeedMax) speed_red = enemyDetail.SpeedMax;
		/// 点数をセットしていく
		score_red = enemyDetail.ScorePoint;
	}

	/// <summary>
	/// オブジェクト移動
	/// </summary>
	protected override void OnMove()
	{
		base.OnMove();
	}

	/// <summary>
	/// オブジェクト移動
	/// </summary>
	protected override void ObjMovement()
	{
		base.ObjMovement();
	}

	#region パブリック関数

	/// <summary>
	/// ボールのコールを行う
	/// </summary>
	public void CallBallShot(byte typeNo)
	{
		float yoffset	= 0.0f;
		float xoffset	= 0.0f;
		// Any typeNo other than 2 or 3 fires a single ball at the template's position with no
		// offset.
		int loopCnt 		= 1;

		switch(typeNo)
		{
			case 2:
				loopCnt = 3;
				xoffset = 80.0f;
				break;
			
			case 3:
				yoffset = 60.0f;
				loopCnt = 3;
				break;
		}
		/// ステージ番号を取得
		int stgLv = GameMainController.GetInstance().stage.StageLv;
		/// 出現すると色= (赤、標準２、標準1)
		int[] popColor = new int[]{45 - ((stgLv-1) * 2),90 - ((stgLv-1) * 4),100};

		for(int i = 0; i < loopCnt; i++)
		{

			Vector3 startPos = mBitObj.transform.position;

			/// インスタンス生成
			GameObject obj = Instantiate(mBitObj) as GameObject;
			/// 初期化
			GameEnemyBase enemyBase =  obj.GetComponent<GameEnemyBase>();
			enemyBase.Initialize_NotRouteMove(GameMainController.GetInstance().GetFieldTransform(),GameMainController.GetInstance().GetEnemyTransform(),new Vector3(0,0,-5));
			
			byte tballColor = 1;

			/// ボールのタイプをランダムに求める
			byte colorRan = (byte)Random.Range(0,100);
			// The int form of Random.Range excludes 100, so rolls run 0 to 99. At StageLv 1 the
			// thresholds are 45 and 90, giving NOMAL1 45%, NOMAL2 45% and RED 10%. At StageLv 2
			// they are 43 and 86, so RED rises to 14%. popColor[2] is never compared.
			if(colorRan < popColor[0]) 		 tballColor = 1;
			else if(colorRan < popColor[1])  tballColor = 2;
			else 							 tballColor = 3;

			GameBossBall ball = obj.GetComponent<GameBossBall>();
			switch(tballColor)
			{
				case 1: ball.SetBallTypeParam(GameBossBall.BLOCK_BALL_TYPE.NOMAL1,0,0,0); break;
				case 2: ball.SetBallTypeParam(GameBossBall.BLOCK_BALL_TYPE.NOMAL2,0,0,0); break;
				case 3: ball.SetBallTypeParam(GameBossBall.BLOCK_BALL_TYPE.RED,hp_red,speed_red,score_red); break;
			}

			// Ball 0 starts at the template, ball 1 is shifted by minus the offset and ball 2 by
			// plus it. So type 2 spreads three balls 80 apart in x, and type 3 stacks them 60
			// apart in y.
			switch(i)
			{
				case 1:
					startPos.x -= xoffset;
					startPos.y -= yoffset;
					break;
				
				case 2:
					startPos.x += xoffset;
					startPos.y += yoffset;
					break;
			}

			Vector3 tagpos = startPos;
			// Only y changes, so each ball falls straight down from its own start.
			tagpos.y = -200.0f;
			/// ターゲットのセット
			ball.SetMoveParam(startPos,tagpos);
		}
	}


	#endregion


	/// <summary>
	/// 敵の死ぬときに呼ばれる　継承先で個別にしたい場合はここをオーバーライドする
	/// </summary>
	protected override void ObjDie()
	{
		// CallBallShot reads mBitObj, so it must not run after this.
		mBitObj = null;
		base.ObjDie();
	}

	/// <summary>
	/// 破壊時の敵のエフェクト
	/// </summary>
	protected override void ObjDieEffect ()
	{
		base.ObjDieEffect ();
	}
}
