/*
 * A bonus enemy that moves in a straight line from a start point to a target and reacts to its
 * death according to its type. ObjInit reads its master data by ID 500 plus the type, scales hit
 * points with the stage phase and tints the sprite toward red as the phase rises. SetMoveParam
 * places the enemy and starts the move, which ObjMovement interpolates using the base class's
 * mDistance over the total distance. ObjDie splits the big type into its children, triggers bombs,
 * scatters treasure items or plays a sound, and then deactivates the object.
 */
using UnityEngine;

public class GameBonusEnemy : GameEnemyChildObjectBase {
	//=============================================
	// Constant
	//=============================================
	public enum BONUS_ENEMY_TYPE
	{
		NONE			= 0,
		NOMAL			= 1,
		BIG				= 2,
		BOMB_ERIA		= 3,
		BOMB_LINE		= 4,
		TREASURE		= 5,
		
		KIND,
	}

	//=============================================
	// serialized
	//=============================================
	[SerializeField]  GameObject[] childObject;

	//=============================================
	// Public Attribute
	//=============================================
	public BONUS_ENEMY_TYPE 	bonueEnemyType;		// 演出の変更
	
	//=============================================
	// Private Attribute
	//=============================================
	private 	Vector3			mStartPos;
	private 	Vector3			mTargetPos;
	
	private 	float			mMaxDistance;

	private 	bool 			isMove;
	
	
	private 	MasterEnemy.Detail	 mstEnemy;

	
	protected override void ObjInit()
	{
		base.ObjInit();
		
		isVisible = false;

		mEnemyMoveType  = GameEnemyBase.EnemyMoveType.LINE;
		mEnemyType 		= GameEnemyBase.EnemyType.BIT;
		isRouteOutFlag  = true;

		// コリジョンを有効化する
		GetComponent<SphereCollider >().enabled = true;

		// Types 1 to 5 map to master IDs 501 to 505; at phase 3, Hp 10 and HpUpNum 2 give 16 hit
		// points.
		mstEnemy = SingletonMonoBehaviour<MasterData>.Instance.Enemys.FindID(500 + (int)bonueEnemyType);
		int 	phase	= GameMainController.GetInstance().stage.phase;

		
		hp    			= mstEnemy.Hp 		+ phase * mstEnemy.HpUpNum;
		moveSpeed 		= mstEnemy.Speed;

		// Green and blue drop by 1/16 per phase: phase 4 gives 0.75, and phase 16 leaves pure red.
		float	colFactor = 1.0f - ((phase * 16)/256.0f); 
		Color col = Color.white;
		col.g = colFactor; col.b = colFactor;
		this.gameObject.GetComponent<tk2dSprite>().color = col;

		// バラバラにならず、1体の状態から分裂するタイプなら
		if(bonueEnemyType == BONUS_ENEMY_TYPE.BIG)
		{
			// Children start hidden and are initialized now, so that ObjDie can show and launch
			// them later.
			for(int i = 0; i < childObject.Length; i++)
			{
				childObject[i].SetActive(false);
				childObject[i].GetComponent<GameEnemyBase>().Initialize_NotRouteMove(GameMainController.GetInstance().GetFieldTransform(),
				                                                                     GameMainController.GetInstance().GetEnemyTransform(),
				                                                                     new Vector3(0.0f, 0.0f, -5.0f));
			}
		}

	}
	
	protected override void ObjMovement()
	{
		base.ObjMovement();

		if(isMove == false)
		{
			return;
		}

		// 移動制御
		currentPos.x = mStartPos.x + ((mTargetPos.x - mStartPos.x) *(mDistance/mMaxDistance));
		currentPos.y = mStartPos.y + ((mTargetPos.y - mStartPos.y) *(mDistance/mMaxDistance));
		currentPos.z = mStartPos.z;

	}

	public void SetMoveParam(Vector3 stpos, Vector3 tagpos)
	{
		currentPos.x =  stpos.x;
		currentPos.y =  stpos.y;
		currentPos.z =  stpos.z;

		mStartPos	= stpos;
		mTargetPos 	= tagpos;

		mMaxDistance = Vector3.Distance(tagpos, stpos);

		isPlayMove = true;
		isMove     = true;
		
		// コリジョンを有効化する
		GetComponent<SphereCollider >().enabled = true;
	}

	protected override void ObjDie()
	{
		switch(bonueEnemyType)
		{
			case BONUS_ENEMY_TYPE.BIG:
				for(int i = 0; i < childObject.Length; i++)
				{
					Vector3 	pos = this.transform.localPosition;
					// バラける先の算出
					Vector3	 	tagpos = pos;
					tagpos.y = 0.0f;
					// i / 2 is integer division, so children 0 and 1 go 48 left and children 2 and
					// 3 go 48 right, while i % 2 puts even children 32 down and odd ones 32 up.
					pos.x += (-48 + 96 * (i/2));
					tagpos.x = pos.x;
					pos.y += (-32 + 64 * (i%2));
					// The target y is an absolute -32 or 32, not relative to the parent, and x is
					// unchanged, so each child moves only vertically.
					tagpos.y = -32 + (64 * (i%2));
					
					// enemyの初期化
					childObject[i].GetComponent<GameBonusEnemy>().ObjInit();

					// 子供を表示
					childObject[i].SetActive(true);
					// 位置情報のセット
					childObject[i].GetComponent<GameBonusEnemy>().SetMoveParam(pos, tagpos);
				}
			break;
			
			case BONUS_ENEMY_TYPE.BOMB_ERIA:
				
				GameAudioController.GetInstance().PlaySE(GameAudioController.SE.BOSS_DESTORY);	
				GameEffectController.GetInstance().UseEffectObject(15, transform.localPosition, 0.0f);
				break;
			
			case BONUS_ENEMY_TYPE.BOMB_LINE:
				
				GameAudioController.GetInstance().PlaySE(GameAudioController.SE.BOSS_DESTORY);	
				GameEffectController.GetInstance().UseEffectObject(16, transform.localPosition, 0.0f);
				break;
			
			// トレジャーなら        
			case BONUS_ENEMY_TYPE.TREASURE:
			for(int i = 0; i < ConstData.GetIntNum(ConstData.INT_NUM.DROPNUM_COIN_BONUS_TREASURE); i++)
				{
					// [1:通常][2:回復][3:威力][4:フィーバー][5:エイム無限ショット][6:キャプチャー無限ショット]
					int rand = Random.Range(0,4);
					// Random.Range with int bounds excludes 4, so one of the four item types from
					// nomalItem upward is chosen; a null result drops nothing.
					GameObject temp =  GameItemBase.getUnuseItem(GameItemBase.ITEM_TYPE.nomalItem + rand);
					
					if(temp != null)
					{
						// コンポーネントを取得して移動時間を送る
						GameItemBase[] useCom = temp.GetComponentsInChildren<GameItemBase>(true);
						
						foreach (GameItemBase tmp in useCom)
						{
							// Passing true to GetComponentsInChildren also finds inactive
							// components, and each one is launched from the treasure's world
							// position.
							tmp.Use(transform.position, false);
						}
					}
				}
			
			break;
			
			
			default:
				
				GameAudioController.GetInstance().PlaySE(GameAudioController.SE.DESOTRY_ENEMY);	
				break;
		}
		
		// Every type ends with the explosion effect; the BIG case plays no sound of its own.
		CreateExploadEffect(transform.position, 1);
		
		gameObject.SetActive(false);
		
		return;
	}
	protected override void ObjDieEffect()
	{
		base.ObjDieEffect();

	}

	/// <summary>
	/// Empty, so bonus enemies drop nothing through the base drop path.
	/// </summary>
	protected override void OnDropItem(){}
	
	protected override void OnDestroyFromScript()
	{
		// Only deactivates, so the object stays available in GameBonusHole's pool.
		isClipOutDestroy = false;
		this.gameObject.SetActive(false);
	}
	
}
