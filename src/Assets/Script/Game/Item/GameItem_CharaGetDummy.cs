/*
 * Item that skips movement and update entirely and, when touched, only notifies its assigned UFO,
 * with no get effect.
 */
using UnityEngine;

public class GameItem_CharaGetDummy : GameItemBase {
	public GameUFO Ufo;

	protected override void OnGet(GameObject obj){
		Ufo.OnCharaGetDummyHit();
	}
	protected override void OnMove(){

	}
	protected override void OnUpdate(){

	}
}
