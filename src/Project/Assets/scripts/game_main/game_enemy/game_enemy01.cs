/*
 * Drives a small enemy that starts behind a barrier, may then cycle in and out of stealth, and can
 * run an aiming dive toward the player. Each OnMove runs a one-time setup, then the stealth state
 * machine, then the barrier steps. These read route state (mNodeNo, mWaitCount) and stealth timers
 * from the base class. The barrier keeps the enemy invulnerable at node 0 and fades out during the
 * wait at node 1, and stealth only starts once the barrier is gone. Move_Action fixes a start and
 * target once, then moves each frame by the pattern chosen in mActionType.
 */
using UnityEngine;

/*-----------------------------------------------*/
/**
 *	@ 雑魚01 角度ステルスに対応した物
 */
/*-----------------------------------------------*/

public class GameEnemy01 : GameEnemyBase
{
	[SerializeField]
	private GameObject BarriaObject;

	/// <summary>
	/// Stealth cycle: NONE waits out a countdown, DISAPPEAR fades down, HIDE waits with the
	/// collider off, APPEAR fades back up, then NONE again.
	/// </summary>
	private enum ALPHA_MODE
	{
		NONE = 0,
		DISAPPEAR,//*オブジェクトは消えない
		HIDE,	  //*オブジェクトが消える
		APPEAR,
	}
	private ALPHA_MODE mAlphaMode = ALPHA_MODE.NONE;

	private bool isInitAction;
	private Vector3 stPos;
	private Vector3 tagPos;
	private float actionMoveTime;
	private float mMaxDistance;
	private float alpha = 1f;
	private bool isBarria = true;
	private bool isBarriaDisapperEffect;
	private float maxWaitTime;

	private bool isFirst;


	/*-----------------------------------------------*/
	//!<共通処理:初期化
	protected override void	OnInit()
	{
		mEnemyType = EnemyType.ZAKO;
	}

	protected override void OnMove()
	{
		base.OnMove();

		FirstSetting();
		// Stealth runs before the barrier update, so on the frame the barrier clears, stealth
		// begins counting only on the next frame.
		StealthMethod();

		// バリア関係
		CheckBarriaDisapperEffect();
		UpdateBarriaDisapperEffect();
		UpdateBarria();
	}

	//! 初回設定
	private void FirstSetting()
	{
		// Runs once, on the first OnMove, to show the barrier sprite and enable the collider.
		if(this.isFirst == true)
		{
			return;
		}

		// バリア関係表示
		this.BarriaObject.renderer.enabled = true;

		// コリジョン有効
		this.collider.enabled = true;
		this.isFirst = true;
	}

	//! バリア消滅エフェクト再生開始チェック
	private void CheckBarriaDisapperEffect()
	{
		if(this.isBarriaDisapperEffect)
		{
			return;
		}

		if(this.isBarria == false)
		{
			return;
		}

		if(this.mNodeNo != 1)
		{
			return;
		}

		this.isBarriaDisapperEffect = true;
		// Remembers the wait length at the moment node 1 is reached, so the fade below can use
		// mWaitCount / maxWaitTime as a 1-to-0 ratio.
		this.maxWaitTime = this.mWaitCount;
	}

	//! バリア消滅エフェクト更新
	private void UpdateBarriaDisapperEffect()
	{
		if(this.isBarria == false)
		{
			return;
		}

		if(this.isBarriaDisapperEffect == false)
		{
			return;
		}

		// Example: a 2 s wait with 0.5 s left gives alpha 0.25; negative counts clamp to 0.
		var alpha = this.mWaitCount / this.maxWaitTime;
		if(alpha <= 0.0f)
		{
			alpha = 0.0f;
		}

		var col = Color.white;
		col.a = alpha;
		this.BarriaObject.GetComponent<tk2dSprite>().color = col;
	}

	//! バリア更新
	private void UpdateBarria()
	{
		if(this.isBarria == false)
		{
			return;
		}

		// 出現したばかりは無敵
		if(this.mNodeNo == 0)
		{
			this.isNoDamage = true;
		}
		else if(this.mWaitCount <= 0.0f)
		{
			// Past node 0, once the wait runs out the barrier is dropped for good: the three
			// barrier steps stop acting and StealthMethod may proceed.
			this.isNoDamage = false;
			this.isBarria = false;
		}
	}

	//! 「移動中」移動アルゴリズム -画面外に移動中の敵
	protected override void MoveObject_RouteOut()
	{
	}

	//! 「移動中」移動アルゴリズム -狙い
	protected override void Move_Action()
	{
		InitAction();
		ActionMove();
	}

	//! 狙い事前準備
	protected void InitAction()
	{
		if(isInitAction)
		{
			return;
		}

		isInitAction = true;
		// Start and target are fixed once, so the player's later movement does not change the line
		// used for y (and for x in pattern 1).
		stPos = this.currentPos;

		//最初に目標地点を設定
		tagPos = GameMainController.GetInstance().player.GetPosition();
		if(this.mActionType == 2)
		{
			// Pattern 2 zeroes both x values, so mMaxDistance becomes the vertical distance alone
			// and x is steered separately in ActionMove_No2.
			this.stPos.x = 0;
			this.tagPos.x = 0;
		}
		mMaxDistance = Vector3.Distance(stPos, tagPos);
	}

	//! 狙い動き
	protected void ActionMove()
	{
		if(isInitAction == false)
		{
			return;
		}

		ActionMove_No1();
		ActionMove_No2();

		//ある程度下に行ったら削除する
		if(currentPos.y < -100f)
		{
			GameObject.Destroy(this.gameObject);
		}
	}

	//! 狙い動き　パターン１ -generateの位置から目標地点へ
	private void ActionMove_No1()
	{
		if(this.mActionType != 1)
		{
			return;
		}

		// Progress grows by moveSpeed*10 units per second. t = actionMoveTime / mMaxDistance is
		// not clamped, so the enemy passes the target and keeps going along the same line until y
		// drops below -100 and it is destroyed. Example: moveSpeed 30 at 60 fps adds 5 per frame,
		// reaching a 300-unit target after 60 frames.
		actionMoveTime += (moveSpeed * Time.deltaTime) / (0.1f);
		Vector3 pos = stPos + ((tagPos - stPos) * (actionMoveTime / mMaxDistance));

		currentPos.x = pos.x;
		currentPos.y = pos.y;
	}

	//! 狙い動き　パターン２ -連続エンティティが左右前後に移動しながら増えて行く感じ
	private void ActionMove_No2()
	{
		if(this.mActionType != 2)
		{
			return;
		}

		actionMoveTime += (moveSpeed * Time.deltaTime) / (0.1f);
		Vector3 pos = stPos + ((tagPos - stPos) * (actionMoveTime / mMaxDistance));

		//プレイヤーのXの位置まで移動する
		Vector3 playerPos = GameMainController.GetInstance().player.GetPosition();
		// Closes a fraction of the x gap each frame (gap × deltaTime), so x eases toward the
		// player and does not overshoot while deltaTime is below 1.
		float targetDir = playerPos.x - currentPos.x;
		float sx = targetDir * Time.deltaTime;
		currentPos.x += sx;

		currentPos.y = pos.y;
	}

	/*-----------------------------------------------*/
	//!< 共通処理 ： 死亡通知
	protected override void	OnDie()
	{
		// 破壊
		GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.DESOTRY_ENEMY );
		if(this.isBigZako)
		{
			GameBonusScoreController.Instance().AddSet_Bonus_DestoryBigEnemy();
		}

		// プレイヤーデータに破壊した敵の数を加算する
		GameMainController.GetInstance().player.AddDestoryEnemyNum();

		// 終了
		base.OnDie();
	}

	//! 死亡エフェクト
	protected override void	DieEffect()
	{
		base.DieEffect();
	}

	//! ステルス処理
	private void StealthMethod()
	{
		if(this.isDieFlag)
		{
			return;
		}

		if(isBarria)
		{
			return;
		}

		// Stealth is off when either time is zero or negative.
		if(this.mStealthUseTime <= 0.0f || this.mStealthCoolTime <= 0.0f)
		{
			return;
		}

		CheckAlpha_Start();
		CheckAlpha_End();

		EffectAlpha_Start();
		EffectAlpha_End();
	}

	//! 消えていく始めるかどうかをチェックする
	private void CheckAlpha_Start()
	{
		if(this.mAlphaMode != ALPHA_MODE.NONE)
		{
			return;
		}

		// 稼働時間
		this.mStealthUseCount -= Time.deltaTime;
		// After the first cycle this counter holds the cool time set at the end of APPEAR.
		if(0 < this.mStealthUseCount)
		{
			return;
		}

		this.mAlphaMode = ALPHA_MODE.DISAPPEAR;
	}

	//! 出てくるかどうかチェックする
	private void CheckAlpha_End()
	{
		if(this.mAlphaMode != ALPHA_MODE.HIDE)
		{
			return;
		}

		// クールタイム
		this.mStealthUseCount -= Time.deltaTime;
		if(0 < this.mStealthUseCount)
		{
			return;
		}

		// 設定を戻す
		this.mAlphaMode = ALPHA_MODE.APPEAR;
		this.SetHitCollider(true);

		this.mEnemyType = EnemyType.ZAKO;
	}

	//! 消えいてく処理
	private void EffectAlpha_Start()
	{
		if(this.mAlphaMode != ALPHA_MODE.DISAPPEAR)
		{
			return;
		}

		// 消えていく処理
		this.alpha -= (0.05f * Time.deltaTime) / (0.01f);
		if(this.alpha <= 0.25f)
		{
			this.mAlphaMode = ALPHA_MODE.HIDE;
			this.alpha = 0.25f;
			this.mStealthUseCount = this.mStealthUseTime;

			// ステルスモードにする
			this.SetHitCollider(false);
			this.mEnemyType = EnemyType.FRAME;
		}
		this.SetAlpha(this.alpha);
	}

	//! 出てくる処理
	private void EffectAlpha_End()
	{
		if(this.mAlphaMode != ALPHA_MODE.APPEAR)
		{
			return;
		}

		// 出現してくる処理
		this.alpha += (0.05f * Time.deltaTime) / (0.01f);
		if(this.alpha >= 1.0f)
		{
			this.mAlphaMode = ALPHA_MODE.NONE;
			this.alpha = 1.0f;
			this.mStealthUseCount = this.mStealthCoolTime;
		}
		this.SetAlpha(this.alpha);
	}


	//! ワープ_消す
	protected override void WarpKill()
	{
		Kill();
	}
}
