/*
 * Coin pickup: adds the master value to the player's coins, plays the coin-get talk, then shows
 * the common get effect and plays the coin sound.
 */
using UnityEngine;

public class GameItem_Coin : GameItemBase {
	
	
	
	protected override void OnGet(GameObject obj){
		GameMainController mainController = GameMainController.GetInstance();
		GamePlayer player = mainController.player;

		// The cast drops any fractional part of the master value.
		int num = (int)masterDetail.value;

		player.AddCoin(num);
		player.talkObject.PlayTalk (GamePlayerTalk.TYPE.COIN_GET);
		base.OnGet (obj);
		//コイン取得SE
		GameAudioController.GetInstance().PlaySE( GameAudioController.SE.GET_COIN);
	}
}
