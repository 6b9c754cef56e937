/*
 * Sets the game-over dialog text to one of two constant strings, chosen by the reason the game
 * ended.
 */
using UnityEngine;

/// <summary>
/// ゲーム用UIのゲームオーバーメッセージのスクリプト
/// </summary>
public class GameHUDGameOverMessage : MonoBehaviour
{
	public enum GAMEOVER_MESSAGE_TYPE
	{
		BOSS_ESCAPE,
		CAT_ZERO,
	}

	[SerializeField]
	private tk2dTextMesh dialogMessage;

	public void SetGameOverMessage(GAMEOVER_MESSAGE_TYPE messageType)
	{
		switch (messageType) {
			case GAMEOVER_MESSAGE_TYPE.BOSS_ESCAPE:
				dialogMessage.text = ConstData.GetString(ConstData.CONST_STRING.GAMEOVER_TEXT_01);
				break;

			case GAMEOVER_MESSAGE_TYPE.CAT_ZERO:
				dialogMessage.text = ConstData.GetString(ConstData.CONST_STRING.GAMEOVER_TEXT_02);
				break;
		}
	}
}
