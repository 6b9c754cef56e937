using UnityEngine;

/// <summary>
/// ホーム画面下のコクピットパネル (出撃ボタン、サブメニューボタン)
/// </summary>
public class MenuCockpitPanel : MonoBehaviour
{
	public MenuManager Manager;
	public GameObject RootPanel;

	[SerializeField]
	private TweenPosition ButtonPanelTweener;	// ボタンパネルの出し入れ

	[SerializeField]
	private GameObject SubMenuNewMark;			// サブメニューボタンの新規マーク

	[SerializeField]
	private MenuSubMenuOpenTypeDialogManager SubMenuDialog;

	[SerializeField]
	private AudioClip SeDecide;

	public void Open()
	{
		RootPanel.SetActive(true);
	}

	public void Close()
	{
		RootPanel.SetActive(false);
	}

	public void ButtonPanelIn()
	{
		ButtonPanelTweener.PlayForward();
	}

	public void ButtonPanelOut()
	{
		ButtonPanelTweener.PlayReverse();
	}

	/// <summary>
	/// 未開封のあつめにゃんこがあるか、たからばこが開けられるならサブメニューボタンに新規マークをつける
	/// </summary>
	public void SetNewMark()
	{
		bool isNew = Global.Instance.User.RescuedNum >= 30;
		foreach (UserCardCollectionData.Detail cd in Global.Instance.User.CardCollections.Details)
		{
			if (cd.IsNew == true)
			{
				isNew = true;
			}
		}
		SubMenuNewMark.SetActive(isNew);
	}

	// 出撃ボタン
	public void OnClickStartButton()
	{
		TinyAudio.PlaySE(SeDecide);
		Manager.NextMenuOpen(MenuId.MarshalingStageSelect);
	}

	// サブメニューボタン
	public void OnClickSubMenuButton()
	{
		TinyAudio.PlaySE(SeDecide);
		SubMenuDialog.Open();
	}
}
