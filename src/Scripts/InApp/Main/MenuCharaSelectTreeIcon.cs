using UnityEngine;

/// <summary>
/// キャラ選択ツリーのキャラアイコン (UIButton と同じオブジェクトにつく)
/// </summary>
public class MenuCharaSelectTreeIcon : MonoBehaviour
{
	public int charaId;

	[SerializeField]
	private UISprite iconSprite;		// キャラの顔
	[SerializeField]
	private GameObject lockObject;		// まだ解放されていないときの鍵
	[SerializeField]
	private GameObject selectedObject;	// リーダーのしるし

	/// <summary>
	/// 解放状態にあわせて見た目を作る
	/// </summary>
	public void InitPanel()
	{
		bool is_open = IsOpen();
		iconSprite.gameObject.SetActive(is_open);
		if (is_open)
		{
			MenuUtility.SetNekoFaceImage(iconSprite, charaId);
		}
		lockObject.SetActive(!is_open);
		selectedObject.SetActive(false);
	}

	/// <summary>
	/// リーダーかどうかを表示し、ボタンを押せるようにもどす
	/// </summary>
	public void Set(bool selected)
	{
		selectedObject.SetActive(selected);
		collider.enabled = true;
	}

	private bool IsOpen()
	{
		CharacterData.Detail user_detail = SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID(charaId);
		return user_detail.Unlock || MasterCharacter.IsBuyEnable(charaId) == MasterCharacter.CHARA_LOCK_STATE.BUY_ENABLE;
	}
}
