/*
 * Base dialog with a four-state lifecycle driven by event delegates. Open works only from Close:
 * it activates RootDialog, moves to Opening and fires EventOpen, whose handlers are expected to
 * call OnOpenFinish to reach Open. Close works only from Open: it moves to Closing and fires
 * EventClose, and OnCloseFinish then hides RootDialog and returns to Close. Calls made in any
 * other state are ignored.
 */
using UnityEngine;
using static DelegateUtility;

public class MenuBaseDialog : MonoBehaviour {
	public enum DialogState{
		Close,
		Closing,
		Opening,
		Open,	
	}
    public GameObject RootDialog;

    //--------- イベントdelegate
    [ActionsDrawerAttribute("OnOpen")]
	public Actions EventOpen;
    [ActionsDrawerAttribute("OnClose")]
	public Actions EventClose;
    
    //---------- 状態管理
	private DialogState dialogState = DialogState.Close;
	public DialogState State{ get{return dialogState; }}
    
    //---------
    public virtual void Open() {
        // Open is ignored while Opening, Open or Closing, so repeated clicks do not fire EventOpen
        // twice.
        if (IsClose()) {
            RootDialog.SetActive(true);
            dialogState = DialogState.Opening;
            EventOpen.Execute();
        }
    }
    
    public virtual void Close() {
        // Close is ignored until OnOpenFinish has set Open, so a dialog still opening cannot be
        // closed.
        if (IsOpen()) {
            dialogState = DialogState.Closing;
            EventClose.Execute();
        }
    }

    //close button handler.
    public virtual void OnClickCloseButton() {
        Close();
    }

    //called in event delegate     
    public virtual void OnCloseFinish() {
        // RootDialog is hidden only here, after the close delegates finish, not when Close starts.
        RootDialog.SetActive(false);
        dialogState = DialogState.Close;
    }
    
    //called in event delegate     
    public virtual void OnOpenFinish() {
        dialogState = DialogState.Open;
    }

	public virtual void Awake () {
        dialogState = DialogState.Close;
	}
	
	public bool IsClose() { return dialogState == DialogState.Close? true: false; }
	public bool IsOpen() { return dialogState == DialogState.Open? true: false; }
}
