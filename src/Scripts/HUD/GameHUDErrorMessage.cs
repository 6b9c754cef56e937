/*
 * Fills the error dialog's title and body from the master error-message table, picking the entry
 * that matches the requested type.
 */
using UnityEngine;

/// <summary>
/// ゲーム用UIのエラーメッセージダイアログのスクリプト
/// </summary>
public class GameHUDErrorMessage : MonoBehaviour
{
	public enum ERROR_MESSAGE_TYPE
	{
		CONNECT_ERROR,
		VERSION_DEFFERENCE,
	}

	[SerializeField]
	private tk2dTextMesh titleLabel;

	[SerializeField]
	private tk2dTextMesh errorMessage;

	void Start()
	{
	}

	public void SetErrorDialogMessage(ERROR_MESSAGE_TYPE messageType)
	{
		MasterErrorMessage.Detail messageData = null;
		switch (messageType) {
			case ERROR_MESSAGE_TYPE.CONNECT_ERROR:
				messageData = SingletonMonoBehaviour<MasterData>.Instance.ErrorMessage.
					FindMessage(MasterErrorMessage.MessageId.ConnectionErrorGameResult);
				break;

			case ERROR_MESSAGE_TYPE.VERSION_DEFFERENCE:
				messageData = SingletonMonoBehaviour<MasterData>.Instance.ErrorMessage.
					FindMessage(MasterErrorMessage.MessageId.VersionDifferent);
				break;
		}

		// maxChars is raised to each string's length so the text mesh shows the whole message
		// without cutting it off.
		titleLabel.maxChars = messageData.Title.Length;
		titleLabel.text = messageData.Title;
		errorMessage.maxChars = messageData.Text.Length;
		errorMessage.text = messageData.Text;
	}
}
