/*
 * Pickup that plays the power-up sound after the common get effect.
 */
using UnityEngine;

public class GameItem_SocreRateUp : GameItemBase {
	
	
	
	protected override void OnGet(GameObject obj){
		base.OnGet(obj);
		GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.GET_POWERUP);
	}
}
