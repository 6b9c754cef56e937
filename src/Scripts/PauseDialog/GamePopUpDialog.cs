/*
 * Shows a modal popup with either Yes/No or OK buttons. SetOpen resets it and starts a
 * grow-and-fade-in animation, SetClose starts the reverse, and Update advances whichever one is
 * active through one shared effect timer. Button colliders come on only once the opening settles
 * and go off as soon as closing begins. Presses and the end of the close animation are reported
 * through the Call_* events, after which the popup deactivates its GameObject.
 */
using UnityEngine;

/// <summary>
/// ゲーム内ポップアッププログラム.
/// </summary>
public class GamePopUpDialog : MonoBehaviour {
    #region 変数群.

    /// <summary>
    /// ボタンタイプ.
    /// </summary>
    public enum DIALOG_BUTTON_TYPE
    {
        YES_NO = 0,
        OK,
    }

    /// <summary>
    /// ダイアログモード.
    /// </summary>
    enum DIALOG_MODE
    {
        NONE = 0,
        OPENING,
        OPEN,
        CLOSING,
    }

    // ボタンセット.
    [SerializeField] private GameObject mButtonYes = null;
    [SerializeField] private GameObject mButtonNo = null;
    [SerializeField] private GameObject mButtonOk = null;

    // 演出系.
    private DIALOG_MODE mDialogMode = DIALOG_MODE.NONE;
    private float mDialogEffectTime = 0.0f;
    /// <summary>
    /// Timer units per second, so the timer reaches 1 (full opacity, 90° on the scale curve) after
    /// 0.4 seconds.
    /// </summary>
    private const float SPEED_RATE = 2.5f;

    #endregion

    void Update()
    {
        // 開く処理.
        Update_Open();

        // 閉じる処理.
        Update_Close();
    }

    /// <summary>
    /// ダイアログデリゲート.
    /// </summary>
    public delegate void EventHandler();

    /// <summary>
    /// 開く時の処理.
    /// </summary>
    void Update_Open()
    {
        // 開くモードではないので終わる.
        if (mDialogMode != DIALOG_MODE.OPENING)
        {
            return;
        }

        // 時間調整.
        mDialogEffectTime += Time.deltaTime * SPEED_RATE;

        // 透明度変更.
        float color_rate = mDialogEffectTime;
        // Opacity follows the timer directly, capped at 1.
        if (color_rate >= 1.0f)
        {
            color_rate = 1.0f;
        }
        SetAlpha(color_rate);

        // 拡大縮小.
        float scale_rate = 90.0f * mDialogEffectTime;
        // Scale is 1.2 * sin(90° * timer): it rises to 1.2 at timer 1 and falls after that.
        float scale = Mathf.Sin(scale_rate * Mathf.PI / 180) * 1.2f;
        // Opening ends once the curve has passed its peak and dropped to 1.0, near 124° (timer ≈
        // 1.37, about 0.55 s). The scale is then snapped to exactly 1 and the buttons become
        // tappable.
        if (scale_rate >= 90.0f && scale <= 1.0f)
        {
            // コライダー起動.
            SetButtonCollider(true);

            scale = 1.0f;
            mDialogMode =  DIALOG_MODE.OPEN;
        }

        Vector3 tmp = new Vector3(scale, scale, 1.0f);
        this.transform.localScale = tmp;
    }

    /// <summary>
    /// 閉じる処理.
    /// </summary>
    void Update_Close()
    {
        // 閉じるモードではないので終わる.
        if (mDialogMode != DIALOG_MODE.CLOSING)
        {
            return;
        }

        // 時間調整.
        mDialogEffectTime -= Time.deltaTime * SPEED_RATE;

        // 透明度変更.
        float color_rate = mDialogEffectTime;
        // The timer counts down from where opening left it (about 1.37), so opacity stays 1 until
        // the timer drops below 1.
        if (color_rate >= 1.0f)
        {
            color_rate = 1.0f;
        }
        SetAlpha(color_rate);

        // 拡大縮小.
        float scale_rate = 90.0f * mDialogEffectTime;
        // Run backwards, the same curve first swells back to 1.2 at timer 1, then shrinks to 0.
        float scale = Mathf.Sin(scale_rate * Mathf.PI / 180) * 1.2f;

        Vector3 tmp = new Vector3(scale, scale, 1.0f);
        this.transform.localScale = tmp;

        // 演出終了.
        if (mDialogEffectTime <= 0.0f)
        {
            // Raised before the object is deactivated; GamePauseDialog unlocks its menu from this
            // event.
            if (Call_CloseEnd != null)
            {
                Call_CloseEnd();
            }
            mDialogMode = DIALOG_MODE.NONE;
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 開くタグ.
    /// </summary>
    public void SetOpen(DIALOG_BUTTON_TYPE buttonType)
    {
        // Each call restarts from timer 0 and zero scale, whatever state the popup was in.
        GameAudioController.GetInstance().PlaySE(GameAudioController.SE.SYS_WINDOW_ON);

        mDialogMode = DIALOG_MODE.OPENING;
        mDialogEffectTime = 0.0f;

        // スケール初期化.
        this.transform.localScale = Vector3.zero;
        
        //ボタンタイプ選別.
        switch(buttonType)
        {
            // Null buttons are skipped, so a popup needs only the buttons its types use.
            case DIALOG_BUTTON_TYPE.OK:
                if (mButtonYes != null)
                {
                    mButtonYes.SetActive(false);
                }
                if (mButtonNo != null)
                {
                    mButtonNo.SetActive(false);
                }
                if (mButtonOk != null)
                {
                    mButtonOk.SetActive(true);
                }
                break;
            case DIALOG_BUTTON_TYPE.YES_NO:
                if (mButtonYes != null)
                {
                    mButtonYes.SetActive(true);
                }
                if (mButtonNo != null)
                {
                    mButtonNo.SetActive(true);
                }
                if (mButtonOk != null)
                {
                    mButtonOk.SetActive(false);
                }
                break;
        }

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 閉じるタグ.
    /// </summary>
    public void SetClose()
    {
        // Colliders go off at once so nothing can be pressed while it shrinks; if called
        // mid-opening, closing counts down from the current timer.
        mDialogMode = DIALOG_MODE.CLOSING;

        
        // コライダーオフ.
        SetButtonCollider(false);
    }

    /// <summary>
    /// コライダーのon.off
    /// </summary>
    public void SetButtonCollider(bool flag)
    {
        // Each assigned button must carry a BoxCollider.
        if (mButtonYes != null)
        {
            mButtonYes.GetComponent<BoxCollider>().enabled = flag;
        }
        if (mButtonNo != null)
        {
            mButtonNo.GetComponent<BoxCollider>().enabled = flag;
        }
        if (mButtonOk != null)
        {
            mButtonOk.GetComponent<BoxCollider>().enabled = flag;
        }
    }

    /// <summary>
    /// YESボタンが押された時の処理.
    /// </summary>
    public void OnYesButton()
    {
        // Call_Yes, Call_No and Call_Ok are raised without a null check, unlike Call_CloseEnd, so
        // each button that can be pressed needs a handler on its event.
        Call_Yes();
    }

    /// <summary>
    /// NOボタンが押された時の処理.
    /// </summary>
    public void OnNoButton()
    {
        Call_No();
    }


    /// <summary>
    /// OKボタンが押された時の処理.
    /// </summary>
    public void OnOkButton()
    {
        Call_Ok();
    }

    /// <summary>
    /// 透明度を設定する.
    /// </summary>
    /// <param name="alpha"></param>
    void SetAlpha(float alpha)
    {
        // テキストの透明度変更.
        tk2dTextMesh[] tex = GetComponentsInChildren<tk2dTextMesh>();
        // Every text mesh, sliced sprite and sprite below this object gets the same alpha, looked
        // up again on each call, which is each animation frame.
        foreach (tk2dTextMesh tmp in tex)
        {
            Color tmpColor = tmp.color;
            tmpColor.a = alpha;
            tmp.color = tmpColor;
        }

        // fadeスプライトの透明度変更.
        tk2dSlicedSprite[] spriteSlice = GetComponentsInChildren<tk2dSlicedSprite>();

        foreach (tk2dSlicedSprite tmp in spriteSlice)
        {
            Color tmpColor = tmp.color;
            tmpColor.a = alpha;
            tmp.color = tmpColor;
        }

        // スプライトの透明度.
        tk2dSprite[] sprite = GetComponentsInChildren<tk2dSprite>();
        foreach (tk2dSprite tmp in sprite)
        {
            Color tmpColor = tmp.color;
            tmpColor.a = alpha;
            tmp.color = tmpColor;
        }
    }

    /// <summary>
    /// YESボタン処理.
    /// </summary>
    public event EventHandler Call_Yes;
    
    /// <summary>
    /// NOボタン処理.
    /// </summary>
    public event EventHandler Call_No;

    /// <summary>
    /// ダイアログのCloseの終了処理.
    /// </summary>
    public event EventHandler Call_CloseEnd;

    /// <summary>
    /// OKボタン処理.
    /// </summary>
    public event EventHandler Call_Ok;
}
