/*
 * Plays the pickup effect of a dropped power-up and applies its bonus. OnMove drives a four-phase
 * state held in mMoveMode. Phase 0 picks a target per item type. Phase 1 spins and eases the
 * sprite there over half a second, then applies the item, plays a sound and moves the effect under
 * the HUD root. Phase 2 fades and enlarges the sprite, and phase 3 deactivates it and stops the
 * effect. OnInit or ReInit must reset the phase, scale and alpha before another run.
 */
using UnityEngine;

public class GameItem_PowerUp_Effect : GameEffectBase {

	//=============================================
	// Definition
	//=============================================
	public enum ITEM_TYPE
	{
		TIME_PLUS = 0,
		ATK_RATE_UP,
		SCORE_RATE_UP,
		AUTO_CAPTURE,
		SUPPORT_POWER_UP,
		WARP,
		SCORE_PLUS,
	}

	//=============================================
	// Constant
	//=============================================
	private const float MOVEMENT_TIME = 0.5f; 	// 時間制移動

	//=============================================
	// Public Attribute
	//=============================================
	public GameObject childObject;
	public ITEM_TYPE mItemType;

	//=============================================
	// Serialized Field
	//=============================================
	[SerializeField] private bool isAnotherSoundFlag = false;

	//=============================================
	// Protected Attribute
	//=============================================
	protected tk2dSprite		objSpr;

	//=============================================
	// Private Attribute
	//=============================================
	private tk2dSprite 		childObjSpr;

	private Vector3			moveVec;
	private Vector3			startPos;
	/// <summary>
	/// Phase index 0 to 3; OnMove explains how a single call can advance it.
	/// </summary>
	protected byte 			mMoveMode;
	/// <summary>
	/// Values above 1 hold the sprite fully visible: from 2.0 at 5 per second it stays opaque for
	/// 0.2 s, then fades out over the next 0.2 s.
	/// </summary>
	protected float 		mAlpha = 2.0f;
	protected float 		mScaleRate = 0.5f;
	protected float			baseScale = 2.0f;
	private float 			mMoveTime;
	private bool			isEffectPlay;
	public MasterItem.Detail itemDeatil = null;
	protected bool			isItemGet = false;

	//=============================================
	// Override Method
	//=============================================
	#region [Base class method to override]

	/// <summary>
	/// 初期設定
	/// </summary>
	protected override void OnInit()
	{
		base.OnInit();
		objSpr = GetComponent<tk2dSprite>();

		// スプライトを拡大する
		mScaleRate = 0.5f;
		mAlpha = 2.0f;
		Vector3 orgScale = new Vector3(1.0f, 1.0f, 1.0f);
		orgScale.x = baseScale * mScaleRate;
		orgScale.y = baseScale * mScaleRate;
		objSpr.scale = orgScale;
		mMoveMode = 0;
		mMoveTime = 0.0f;

		isEffectPlay = true;

		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// オブジェクト情報再初期化
	/// </summary>
	protected override void ReInit(Vector3 _startPos, float value)
	{
		base.ReInit(_startPos, value);
		// スプライトを拡大する
		mScaleRate = 0.5f;
		mAlpha = 2.0f;
		
		Vector3 orgScale = new Vector3(1.0f, 1.0f, 1.0f);
		orgScale.x = baseScale * mScaleRate;
		orgScale.y = baseScale * mScaleRate;
		objSpr.scale = orgScale;
		mMoveMode = 0;
		mMoveTime = 0.0f;
		
		// Restores full opacity, since the flash phase of the previous run left the sprite
		// transparent.
		Color col = objSpr.color;
		col.a = 1.0f;
		objSpr.color = col;
		
		isEffectPlay = true;
		
	}

	
	/// <summary>
	/// 移動処理
	/// </summary>
	protected override void OnMove()
	{
		if(isEffectPlay == false)
		{
			return;
		}

		// The phases are called in reverse of their order, so a phase that has just advanced
		// starts on the next call. Setup and movement each wait a frame, but a phase 3 set by the
		// flash ends the effect in the same call.
		FlashEffect();

		MoveEffect();

		SettingEffect();

		EndEffect();
	}

	/// <summary>
	/// 設定
	/// </summary>
	private void SettingEffect()
	{
		if(mMoveMode != 0 )
		{
			return;
		}
		Vector3 tagPos = new Vector3();

		switch (mItemType)
		{
			case ITEM_TYPE.TIME_PLUS:
				break;

			case ITEM_TYPE.ATK_RATE_UP:
				tagPos = GameMainController.GetInstance().hudManager.PowerUpGagePos;
				break;

			case ITEM_TYPE.SCORE_RATE_UP:
				// TIME_PLUS and SCORE_RATE_UP keep the zero target, so they travel toward (0, 0).
				break;

			case ITEM_TYPE.AUTO_CAPTURE:
				tagPos = GameMainController.GetInstance().hudManager.AutoCaptureGagePos;
				break;

			case ITEM_TYPE.SCORE_PLUS:
				tagPos = GameMainController.GetInstance().hudManager.ScoreValues.transform.position;
				break;
				
			case ITEM_TYPE.SUPPORT_POWER_UP:
			case ITEM_TYPE.WARP:
				// Targeting the current point and presetting the timer makes the move phase end on
				// its first frame without moving.
				tagPos = currentPos;
				mMoveTime = MOVEMENT_TIME;
				break;
		}

		currentPos.z = -3.0f;

		startPos = currentPos;
		moveVec = tagPos - currentPos;



		mMoveMode++;
		// Clears the guard so ItemGet can apply the item once in this run.
		isItemGet = false;
	}

	/// <summary>
	/// プレイヤーに移動
	/// </summary>
	private void MoveEffect()
	{
		if(mMoveMode != 1 )
		{
			return;
		}

		mMoveTime += Time.deltaTime;
		transform.Rotate(0.0f, 0.0f, 15.0f);
		if(mMoveTime >= MOVEMENT_TIME)
		{
			ItemGet();
			// Rotating by the negated Euler angles undoes the spin of 15 degrees per frame; the
			// timer is clamped so the curve below lands exactly on the target.
			Vector3 returnVec = -1.0f * transform.rotation.eulerAngles;
			transform.Rotate(returnVec);
			mMoveTime = MOVEMENT_TIME;
			mMoveMode++;

			if(mItemType != ITEM_TYPE.TIME_PLUS)
			{
				GameAudioController.GetInstance().PlaySE(GameAudioController.SE.GET_POWERUP);	
			}
			else
			{
				// ダメージ後は違う音を再生
				if(isAnotherSoundFlag)
				{
					GameAudioController.GetInstance().PlaySE(GameAudioController.SE.PLAYER_DAMAGE);	
				}
				// 削っていなければ
				else
				{
					GameAudioController.GetInstance().PlaySE(GameAudioController.SE.TIME_PLUS);	
				}

			}


			// UIレイヤーに移動
			transform.parent.parent = GameMainController.GetInstance().hudManager.RootPlay.transform;
			transform.parent.transform.localPosition = Vector3.zero;
		}
		
		
		// 値をsinカーブで値を算出
		float timer = mMoveTime / MOVEMENT_TIME;
		float dig = 90.0f + 90.0f * timer;
		float rate = Mathf.Sin(dig * Mathf.PI / 180.0f);
		// rate is 1 - sin(90° + 90°·t): 0 at t = 0, about 0.29 halfway and 1 at the end, so the
		// motion starts slow and speeds up.
		rate = 1.0f - rate;
		
		// 現在の座標を算出
		currentPos.x = startPos.x + (moveVec.x * rate);
		currentPos.y = startPos.y + (moveVec.y * rate);

	}

	/// <summary>
	/// 点滅
	/// </summary>
	private void FlashEffect()
	{
		if(mMoveMode != 2)
		{
			return;
		}
		
		mAlpha -= Time.deltaTime * 5.0f;
		
		float alpha = mAlpha;
		if(alpha > 1.0f)
		{
			alpha = 1.0f;
		}
		
		if(alpha < 0.0f)
		{
			alpha = 0.0f;
		}
		
		Color col = objSpr.color;
		col.a = alpha;
		objSpr.color = col;
		
		
		// Scale grows at 5 per second from 0.5, reaching about 2.5 (a size of 5 with baseScale 2)
		// when the alpha hits zero after 0.4 s.
		mScaleRate += Time.deltaTime * 5.0f;
		Vector3 moveScale = new Vector3(1.0f, 1.0f, 1.0f);
		moveScale.x = baseScale * mScaleRate;
		moveScale.y = baseScale * mScaleRate;
		objSpr.scale = moveScale;
		
		// 子供がいれば
		if(childObjSpr != null)
		{
			// The child grows at half the parent's rate and shares its faded color.
			float childScale = (mScaleRate/2.0f);
			Vector3 moveChildScale = new Vector3(childScale, childScale, 1.0f);
			childObjSpr.scale = moveChildScale;
			childObjSpr.color = col;
		}
		
		// フェードアウトが完了したら
		if(mAlpha <= 0.0f)
		{
			mMoveMode = 3;
		}

	}

	/// <summary>
	/// エフェクト完了
	/// </summary>
	private void EndEffect()
	{
		if(mMoveMode != 3)
		{
			return;
		}

		mMoveMode = 0;
		mMoveTime = 0.0f;
		
		isEffectPlay = false;

		this.gameObject.SetActive(false);

		Stop();
	}

	protected void ItemGet()
	{
		// Only the first call per run applies the item. The guard is set only when itemDeatil
		// exists, so without details nothing is applied.
		if(isItemGet) return;

		if(itemDeatil != null)
		{
			switch(mItemType)
			{
			case ITEM_TYPE.AUTO_CAPTURE:
				GameMainController.GetInstance().player.SetAutoCapture(itemDeatil.time);
				break;
			
			case ITEM_TYPE.ATK_RATE_UP:
				GameMainController.GetInstance().player.SetPowerUpRate(itemDeatil.time, itemDeatil.value);
				break;
			
			// TIME_PLUS, SUPPORT_POWER_UP, WARP and SCORE_RATE_UP apply nothing here.
			case ITEM_TYPE.SCORE_RATE_UP:
				break;
				
			case ITEM_TYPE.SCORE_PLUS:
				GameMainController.GetInstance().player.AddBonusScore((int)itemDeatil.value);
				break;
			}

			isItemGet = true;
		}
	
	}


	#endregion

}
