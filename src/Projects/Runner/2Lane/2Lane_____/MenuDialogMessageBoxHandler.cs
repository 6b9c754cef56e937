using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メッセージボックス (MenuBaseDialog と同じオブジェクトにつく): 見出しと文言とボタンを用意し、
/// 押されたボタンの結果を登録されたハンドラにわたしてダイアログを閉じる
/// </summary>
public class MenuDialogMessageBoxHandler : MonoBehaviour
{
	public enum DialogButtons
	{
		OK,
		YesNo,
	}

	public enum DialogResult
	{
		OK,
		Yes,
		No,
	}

	public delegate void DelegateResultHandler(DialogResult result);

	[SerializeField]
	private UILabel LabelCaption;
	[SerializeField]
	private UILabel LabelMessage;
	[SerializeField]
	private GameObject RootButtonOK;
	[SerializeField]
	private GameObject RootButtonYesNo;

	private List<DelegateResultHandler> resultHandlers = new List<DelegateResultHandler>();
	private bool clearHandlerOnCloseFinish;

	public void Prepare(string caption, string message, DialogButtons buttons)
	{
		LabelCaption.text = caption;
		LabelMessage.text = message;
		RootButtonOK.SetActive(buttons == DialogButtons.OK);
		RootButtonYesNo.SetActive(buttons == DialogButtons.YesNo);
	}

	/// <summary>
	/// マスタのエラーメッセージで用意する (通信の結果コードがあれば文言のあとにそえる)
	/// </summary>
	public void Prepare(MasterErrorMessage.MessageId id, int response_code = 0)
	{
		MasterErrorMessage.Detail detail = SingletonMonoBehaviour<MasterData>.Instance.ErrorMessage.FindMessage(id);
		string message = detail.Text;
		if (response_code != 0)
		{
			message += "\n(" + response_code + ")";
		}
		Prepare(detail.Title, message, detail.Buttons);
	}

	public void AddEventHandler(DelegateResultHandler handler)
	{
		resultHandlers.Add(handler);
	}

	public void AddEventHandlers(DelegateResultHandler[] handlers)
	{
		if (handlers == null) return;
		resultHandlers.AddRange(handlers);
	}

	public void ClearEventHandler()
	{
		resultHandlers.Clear();
	}

	/// <summary>
	/// 次に閉じ終わったときにハンドラを消す
	/// </summary>
	public void ClearHandlerOnCloseFinish()
	{
		clearHandlerOnCloseFinish = true;
	}

	public void OnClickOK()  { Result(DialogResult.OK); }
	public void OnClickYes() { Result(DialogResult.Yes); }
	public void OnClickNo()  { Result(DialogResult.No); }

	private void Result(DialogResult result)
	{
		GetComponent<MenuBaseDialog>().Close();
		foreach (DelegateResultHandler handler in resultHandlers.ToArray())
		{
			handler(result);
		}
	}

	// ダイアログが閉じ終わったとき (MenuBaseDialog.OnCloseFinish と同じく呼ばれる)
	public void OnCloseFinish()
	{
		if (clearHandlerOnCloseFinish)
		{
			clearHandlerOnCloseFinish = false;
			ClearEventHandler();
		}
	}
}
