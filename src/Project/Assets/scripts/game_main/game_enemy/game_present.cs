/*
 * Runs a falling present that drops items or triggers an effect when destroyed. After a 1.5 s
 * delay from init it falls 320 units per second. It is removed without drops when the game leaves
 * the stage state. What OnDie does depends on the item ID given to SetItem, which must be called
 * before the present dies.
 */
using UnityEngine;


/*-----------------------------------------------*/
/**
 *	@ ゲームプレゼントeni-mi-
 */
/*-----------------------------------------------*/

public class GamePresent : GameEnemyBase
{
	protected MasterItem.Detail Item;
	protected int DropNum;
	protected float delay;


	public void SetItem(MasterItem.Detail item, int dropNum)
	{
		Item = item;
		DropNum = dropNum;
	}

	/*-----------------------------------------------*/
	//!<共通処理:初期化
	protected override void	OnInit()
	{
		mEnemyType = EnemyType.PRESENT;
		delay = 1.5f;
	}

	/*-----------------------------------------------*/
	//!<共通処理:更新
	protected override void	OnUpdate()
	{
		// Calls base.OnDie directly, skipping this class's OnDie, so nothing is dropped.
		if (!GameMainController.GetInstance().IsStage() && !isDieFlag)
		{
			//ポーズ時は消去する
			base.OnDie();
		}
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			return;
		}
		//移動 とりあえず、一番簡単なやつ

		Vector3 pos = this.currentPos;
		pos.y += -320f * Time.deltaTime;
		this.currentPos = pos;

		//画面内の時、hp1で固定
		if(this.currentPos.y <= 860f && hp < 0)
		{
			// Once at or below y 860, a negative hp is reset to 1.
			hp = 1;
		}

		//各クラスの処理
		base.OnUpdate();
	}

	/*-----------------------------------------------*/
	//!< 共通処理 ： 死亡通知
	protected override void	OnDie()
	{
		// 破壊
		GameAudioController.GetInstance().PlayOneShotSE( GameAudioController.SE.DESOTRY_ENEMY );

		if(Item.ID == 1)
		{
			for(int i=0; i < 20; i++)
			{
				int itemid = Item.ID;
				// ID 1 spawns 20 items: i 0-9 use ID 2, 10-16 use ID 3, and 17-19 use ID 4.
				if(i < 10) itemid +=1 ;
				else if(i < 17) itemid +=2 ;
				else itemid +=3 ;

				GameObject item = GameItemBase.getUnuseItem(itemid);
				// When no free item is returned that drop is skipped; otherwise each GameItemBase
				// under the item, inactive ones included, is started at this position.
				if(item != null)
				{
					var itemScr = item.GetComponentsInChildren<GameItemBase>(true);
					foreach(var item_parts in itemScr)
					{
						item_parts.Use(this.transform.position, false);
					}
				}
			}
		}
		else if(Item.ID == 6)
		{
			GameBonusScoreController.Instance().AddSet_Bonus_PresentScore();
		}
		else if(Item.ID == 11)
		{
			// ID 11 calls BombKill on every enemy under transEnemy and dies without dropping
			// items.
			GameEnemyBase[] ScrEnemy = GameMainController.GetInstance().transEnemy.GetComponentsInChildren<GameEnemyBase>();
			foreach(var Scr in ScrEnemy)
			{
				Scr.BombKill();
			}
			base.OnDie();
			return;
		}
		else
		{
			for(int i=0; i < DropNum; i++)
			{
				GameObject item = GameItemBase.getUnuseItem(Item.ID);
				if(item != null)
				{
					var itemScr = item.GetComponentsInChildren<GameItemBase>(true);
					foreach(var item_parts in itemScr)
					{
						item_parts.Use(this.transform.position, false);
					}
				}
			}
		}

		base.OnDie();
	}

	//! ワープ_消す
	protected override void	WarpKill()
	{
		Kill();
	}
}
