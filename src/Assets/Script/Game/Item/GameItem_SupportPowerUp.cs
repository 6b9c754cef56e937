/*
 * Pickup that raises the player's support shot power after the get effect, then plays voice SE 4.
 */
using UnityEngine;

public class GameItem_SuppotPowerUp : GameItemBase {
	
	
	protected override void OnGet(GameObject obj){
		base.OnGet(obj);
		GameMainController.GetInstance().player.AddSupportShotPower();
		GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.VOICE_4);
	}
	
}
