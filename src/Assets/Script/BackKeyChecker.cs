/*
 * Turns an Escape key press into a quit confirmation. Each frame, while quitting is enabled,
 * Escape asks DialogManager for a yes/no dialog, and a yes answer calls Application.Quit. Other
 * code registers open and close handlers through the static AddHandler and DeleteHandler, and
 * these are called as this checker's dialog opens and closes. The m_nowOpen flag links the two
 * halves: OnOpenDialog sets it, and either the dialog result or Update's check of DialogManager
 * clears it. The static members do nothing when no instance exists.
 */
using UnityEngine;

public class BackKeyChecker : SingletonMonoBehaviour<BackKeyChecker>
{

    private DialogManager m_dialogManager;
    /// <summary>
    /// Starts false, so Escape is ignored until something sets EnableQuit to true.
    /// </summary>
    private bool m_enableQuit = false;
    private bool m_nowOpen = false;

    public delegate void EventHandlerOpen();
    public delegate void EventHandlerClose(bool result);

    private EventHandlerOpen m_openHandler = null;    // ダイアログオープン時
    private EventHandlerClose m_closeHandler = null;    // ダイアログクローズ時

    void Start()
    {
        m_dialogManager = DialogManager.Instance;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (m_dialogManager == null) return;

        // 閉じた時の処理
        if (m_nowOpen && m_dialogManager.IsNowOpen() == false)
        {
            // Catches a dialog that closed without OnResult running, so the close handlers still
            // fire once and m_nowOpen is reset.
            OnCloseDialog(false);
        }

        if (Input.GetKeyDown(KeyCode.Escape) && EnableQuit)
        {
            OnOpenDialog();
            m_dialogManager.ShowSelectDialog("ゲームを終了しますか?",
                (bool result) =>
                {
                    OnResult(result);
                }
                );
        }
    }

    // 結果を受ける
    private void OnResult(bool result)
    {
        Debug.Log("BackKey : Dialog Result " + (result ? "true" : "false"));
        OnCloseDialog(result);
        if (result)
        {
            Application.Quit();
        }
    }

    // ダイアログが開かれたときの処理
    private void OnOpenDialog()
    {
        m_nowOpen = true;
        if (m_openHandler != null)
        {
            Debug.Log("BackKeyChecker CallOpenHandler");
            m_openHandler();
        }
    }

    // ダイアログが閉じられたときの処理
    private void OnCloseDialog(bool result)
    {
        m_nowOpen = false;
        if (m_closeHandler != null)
        {
            Debug.Log("BackKeyChecker CallCloseHandler");
            m_closeHandler(false);
        }
    }

    // クイットの機能の有効無効
    public static bool EnableQuit
    {
        get
        {
            if (GetInstance() != null)
            {
                return Instance.m_enableQuit;
            }
            return false;
        }
        set
        {
            if (GetInstance() != null)
            {
                Instance.m_enableQuit = value;
                Debug.Log("BackKey : EnableQuit : " + (value ? "true" : "false"));
            }
            return;
        }
    }

    public static void AddHandler(EventHandlerOpen openHandler, EventHandlerClose closeHandler)
    {
        if (GetInstance() == null)
        {
            return;
        }
        // Standard delegate combining: adding the same handler twice makes it run twice, and each
        // DeleteHandler call removes one occurrence.
        GetInstance().m_openHandler += openHandler;
        GetInstance().m_closeHandler += closeHandler;
    }

    public static void DeleteHandler(EventHandlerOpen openHandler, EventHandlerClose closeHandler)
    {

        if (GetInstance() == null)
        {
            return;
        }
        GetInstance().m_openHandler -= openHandler;
        GetInstance().m_closeHandler -= closeHandler;
    }

}
