/*
 * On pickup, shows the get effect, then logs and calls BombKill on every active GameEnemyBase
 * under the game's enemy transform.
 */
using UnityEngine;

public class GameItem_Hatena : GameItemBase {

    protected override void OnGet(GameObject obj)
    {
		base.OnGet (obj);
        GameEnemyBase[] enemys = GameMainController.GetInstance().transEnemy.GetComponentsInChildren<GameEnemyBase>();
        
        foreach (GameEnemyBase nextEnemy in enemys)
        {
            Debug.Log("BombKill!=" + nextEnemy);
            nextEnemy.BombKill();

        }
    }

	protected void OnGetScoreUp(GameObject obj){
		  
		  
	}
}
