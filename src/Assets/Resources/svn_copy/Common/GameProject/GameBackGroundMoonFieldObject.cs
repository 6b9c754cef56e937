/*
 * A destructible field object that never moves itself (OnMove is empty), so its place on screen
 * changes only as the field carries it. Each frame, while it is inside a vertical band it stays
 * hittable. When it leaves that band, it restores its HP and rolls a new placement: it either
 * hides or reappears at one of three preset positions. OnStart takes its HP from master enemy
 * record 406. On death it plays a sound, spawns an explosion and up to ten pooled items, then
 * deactivates.
 */
using UnityEngine;

public class GameBackGroundMoonFieldObject : GameEnemyBase
{
	private int		mHpMax;

	private int		mPosID=2;
	private int		mMemPosID=2;
	/// <summary>
	/// Each row is an {x, y offset} pair for one placement. mPosID and mMemPosID index these rows
	/// and both start at row 2.
	/// </summary>
	readonly float[,]		OBJ_POSITION={{568,-320},{320,-160},{147,0}};
	protected override void OnStart ()
	{
		mEnemyType = EnemyType.FIELED_DESOTRY_OBJECT;
		
		isInitialize = true;
		isOriginal = false;
		isPlayMove = true;
		isNoDamage = false;

		//----データ取得
		MasterData Param = SingletonMonoBehaviour<MasterData>.Instance;
		MasterEnemy.Detail data = Param.Enemys.FindID(406);
		mHpMax = data.Hp;
		hp = mHpMax;
	}
	
	protected override void OnInit ()
	{
	}

	protected override void OnUpdate ()
	{
		if(isDestroy == true) return;

		if(transField == null )
		{
			transField = GameMainController.GetInstance().transField;
		}

		// isPlayMove works as a latch: it is set while inside the band and cleared on the first
		// frame outside it, so the HP refill and the re-placement run once per exit and not on
		// every frame.
		if(transform.position.y >= -80f //画面内（音がなる）
			&& this.currentPos.y < 1040f)		//ふぃーるどないを映っているオブジェクトは移動中に移動させないため
		{
			isHitFlag = true;
			isPlayMove = true;
		}
		else if(isPlayMove )							//フィールド移動後
		{
			isPlayMove = false;
			hp = mHpMax;				//ライフを再回復

			//------ランダムに位置を決める
			ReSetPositionObject();						//----場所を再決定
		}

		DamageEffect();
	}

	private void DamageEffect()
	{
		if( isDamageEffect == false) return;

		if( isDamageColorEffect == true)
		{
			Color	col = Color.white;
			col.g = 0f;
			col.b = 0f;
			GetComponent<tk2dSprite>().color = col;
			
			isDamageColorEffect = false;
		}
		else
		{
			GetComponent<tk2dSprite>().color = Color.white;
			
			isDamageEffect = false;
		}
	}

	protected override void OnMove ()
	{
		//移動しないので処理なし
	}

	protected override void MoveObject_RouteOut()
	{
	}

	/// <summary>
	/// オブジェクトの表示・非表示
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	private void SetVisibleObject(bool flag)
	{
		isHitFlag = flag;
		renderer.enabled = flag;
		GetComponent<BoxCollider>().enabled = flag;
	}

	/// <summary>
	/// オブジェクトの場所を決める
	/// </summary>
	private void ReSetPositionObject()
	{
		//---配置の決定
		int ran = Random.Range(0,100);
		// Random.Range(0,100) returns 0..99, so only 0..29 get past this check, giving a 30%
		// chance to show.
		if(ran >= 30)	//70%の確率で出現しない
		{
			SetVisibleObject(false);
			return;
		} 
		
		//--3パターンからランダムに再配置
		mPosID = Random.Range(0,3);		

		if(mPosID != mMemPosID)
		{
			
			//---位置関係修正（前のオブジェクトとの差分を調整）
			float diff = OBJ_POSITION[mPosID,1] - OBJ_POSITION[mMemPosID,1]; 
			
			mMemPosID = mPosID;
			
			Vector3 pos = this.transform.position;
			pos.x = OBJ_POSITION[mPosID,0];
			pos.y += diff + ((480*3) * 2);		//----画面二つ分のずれを修正
			this.transform.position = pos;
		}
		
		//----表示
		SetVisibleObject(true);
	}

	protected override void OnDie ()
	{
		GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.BOSS_DESTORY);
		CreateExploadEffect(this.transform.position,6);
		for (int i = 0,length = 10; i < length; i++) {
			// A null result from the pool just skips that item, so fewer than ten may appear.
			GameObject itemObj = GameItemBase.getUnuseItem(4);
			if(itemObj != null) {
				GameItemBase[] items = itemObj.GetComponentsInChildren<GameItemBase>(true);
				foreach( var item in items) {
					item.Use(this.transform.position,false);
				}
			}
		}

		base.OnDie ();

		gameObject.SetActive(false);
	}
}
