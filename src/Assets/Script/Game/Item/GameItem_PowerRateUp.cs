/*
 * Pickup that plays voice SE 4 after the common get effect.
 */
using UnityEngine;

public class GameItem_PowerRateUp : GameItemBase {

	protected override void OnGet(GameObject obj){
		base.OnGet (obj);
		GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.VOICE_4);
	}

}
