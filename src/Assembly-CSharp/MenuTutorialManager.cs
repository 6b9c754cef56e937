/*
 * Shows a paged tutorial window for one of five tutorials, with a page counter, subtitle, message
 * and picture on each page. Open picks the tutorial's row in the lookup tables, renders page 0 and
 * makes the window invisible. It also arms a half-second delay that Update counts down before
 * playing the background, alpha and scale tweens forward. Close plays the same tweens in reverse.
 * OnTweenFinich then hides the object and fires OnClose only when the scale tween ran in reverse,
 * and it disables all three tweens either way. The Next and Prev buttons step the page through
 * PageUpdate, which clamps the page and redraws.
 */
using UnityEngine;

public class MenuTutorialManager : MonoBehaviour {

    /// <summary>
    /// Values start at 1; Open subtracts one to get the row index into the tables below, so
    /// TUTORIAL_03 uses row 2.
    /// </summary>
    public enum TUTORIAL_TYPE {
        TUTORIAL_01 = 1,        //!< チュートリアル01 
        TUTORIAL_02,            //!< チュートリアル02
        TUTORIAL_03,            //!< チュートリアル03
        TUTORIAL_04,            //!< チュートリアル04
        TUTORIAL_05,            //!< チュートリアル05
    }

    public GameObject ContentsRoot;
    public GameObject Background;

    public EventDelegate OnClose;

    //  下記のTweenAlphaコンポーネントを上手く制御したいので必要です
    public TweenAlpha backgroundTween;
    public TweenAlpha alphaTween;
    public TweenScale scaleTween;

    public UILabel SubTitleLabel;
    public UILabel MessageLabel;
    public UILabel PageNoLabel;
    public UITexture Picture;
    public GameObject NextButton;
    public GameObject PrevButton;


    /// <summary>
    /// Stays true from Open until the reverse tween finishes, including the wait before the window
    /// appears.
    /// </summary>
    protected bool mIsOpen = false;

    private const float APPEAR_WAIT_TIME = 0.50f;

    protected int PageCurrent;
    protected int PageMax;
    protected int BaseTutorialId;

    protected bool isOpenState = false;
    /// <summary>
    /// Seconds left before the opening tweens start; it is read only while isOpenState is true.
    /// </summary>
    protected float mOpenWait = 0.0f;

    public AudioClip SeOpen;
    public AudioClip SeDecided;
    public AudioClip SeFormback;

    //---------------------------------------------
    protected readonly ConstData.CONST_STRING[,] PAGE_START_ARRAY = new ConstData.CONST_STRING[,]{
        {   ConstData.CONST_STRING.TUTORIAL_TEXT_01, ConstData.CONST_STRING.TUTORIAL_TITLE_01,},
        {   ConstData.CONST_STRING.TUTORIAL_TEXT_04, ConstData.CONST_STRING.TUTORIAL_TITLE_04,},
        {   ConstData.CONST_STRING.TUTORIAL_TEXT_06, ConstData.CONST_STRING.TUTORIAL_TITLE_06,},
        {   ConstData.CONST_STRING.TUTORIAL_TEXT_08, ConstData.CONST_STRING.TUTORIAL_TITLE_08,},
        {   ConstData.CONST_STRING.TUTORIAL_TEXT_10, ConstData.CONST_STRING.TUTORIAL_TITLE_10,},
    };

    /// <summary>
    /// Page count for each tutorial, in the same row order as the enum: tutorial 1 has three pages
    /// and the others have two.
    /// </summary>
    protected readonly int[] PAGE_MAX_ARRAY = new int[] {
        3,
        2,
        2,
        2,
        2,
    };


    /// <summary>
    /// Picture names for each tutorial and page; rows with two pages never reach their third entry
    /// through the Next button, because Next hides on the last page.
    /// </summary>
    protected readonly string[,] PIC_FILENAMES_ARRAY = new string[,]{
        {
            "how_to_play_leader",
            "how_to_play_UFO",
            "how_to_play_fever",
        },
        {
            "how_to_play_iseki_01",
            "how_to_play_iseki_02",
            "how_to_play_fever",
        },
        {
            "how_to_play_getsumen_01",
            "how_to_play_getsumen_02",
            "how_to_play_fever",
        },
        {
            "how_to_play_syouwakusei_01",
            "how_to_play_syouwakusei_02",
            "how_to_play_fever",
        },
        {
            "how_to_play_honoo_01",
            "how_to_play_honoo_02",
            "how_to_play_fever",
        },
    };

    void Start() {
        // オープン状態ではない
        mIsOpen = false;
    }

    void Update() {
        OnUpdate_Open();
    }

    public void Open( TUTORIAL_TYPE typeId ) {      // 1~5
        isOpenState = true;
        mOpenWait = APPEAR_WAIT_TIME;

        BaseTutorialId = (int)typeId - 1;   // 配列番号に

        //  チュートリアルページの決定
        PageCurrent = 0;
        // An enum value outside 1 to 5 throws IndexOutOfRangeException here.
        PageMax = PAGE_MAX_ARRAY[BaseTutorialId ];

        PageUpdate( PageCurrent );

        // トップページから表示
        gameObject.SetActive(true);

        //  最初は見えないように
        backgroundTween.value = 0.0f;
        alphaTween.value = 0.0f;
        // Zero alpha and zero scale keep the window invisible during the half-second wait in
        // OnUpdate_Open.
        scaleTween.value = Vector3.zero;


        mIsOpen = true;

        TinyAudio.PlaySE(SeOpen);
    }

    public bool IsOpen() {
        return mIsOpen;
    }

    // 閉じる
    public void Close() {
        //  そのほかのコンポーネントも有効にする

        backgroundTween.enabled = true;
        // Each tween is enabled just before it plays because OnTweenFinich disables all of them
        // after every run.
        backgroundTween.PlayReverse();

        alphaTween.enabled = true;
        alphaTween.PlayReverse();

        scaleTween.enabled = true;
        scaleTween.PlayReverse();

    }

    public void OnTweenFinich() {
        //   スケールアニメーションが終了したときの挙動
        //  Reverseなら非表示に

        if (ContentsRoot.GetComponent<TweenScale>().direction == AnimationOrTween.Direction.Reverse ) {
            gameObject.SetActive(false);
            mIsOpen = false;

            //  Closeが設定されていたら呼ぶ
            if (OnClose != null) {
                OnClose.Execute();
            }
        }

        //  Tween連打対応
        backgroundTween.enabled = false;
        alphaTween.enabled = false;
        scaleTween.enabled = false;
    }

    public void OnBackButton(){
        Close();

        TinyAudio.PlaySE(SeFormback);
    }

    public void OnNextButton(){
        Debug.Log("OnNextButton");
        int nextPage = PageCurrent + 1;
        PageUpdate(nextPage);

        TinyAudio.PlaySE(SeDecided);
    }

    public void OnPrevButton(){
        Debug.Log("OnPrevButton");
        int prevPage = PageCurrent -1;
        PageUpdate(prevPage);

        TinyAudio.PlaySE(SeDecided);

    }

    private void OnUpdate_Open()
    {
        if (isOpenState == false ) {
            return;
        }
        // Counts down by frame time. The tweens start once, on the first frame the wait reaches
        // zero, and clearing isOpenState stops any further checks.
        mOpenWait -= Time.deltaTime;
        if (mOpenWait <= 0.0f) {

            //  そのほかのコンポーネントも有効にする

            backgroundTween.enabled = true;
            backgroundTween.PlayForward();

            alphaTween.enabled = true;
            alphaTween.PlayForward();

            scaleTween.enabled = true;
            scaleTween.PlayForward();

            isOpenState = false;
        }
    }

    protected void PageUpdate(int page ) {
        // An out-of-range page only clamps PageCurrent and returns, without redrawing or changing
        // the buttons; for example, Prev on page 0 passes -1 and the screen stays as it is.
        if( page > PageMax ) {
            PageCurrent = PageMax;
            return;
        }
        if( page < 0 ) {
            PageCurrent = 0;
            return;
        }
        PageCurrent = page;

        //  前後ボタンの表示を決定
        PrevButton.SetActive( !(PageCurrent == 0 ));
        // With PageMax 2, Next shows only on page 0 and Prev only on page 1, so button presses
        // stay within 0 to PageMax-1.
        NextButton.SetActive( PageCurrent < (PageMax-1));

        //  アップデート
        DispUpdate();
    }

    protected void DispUpdate() {
        // Shows a one-based counter, for example 2/3 on the second of three pages.
        PageNoLabel.text = string.Format(  "{0}/{1}", PageCurrent + 1, PageMax );

        // Adds the page number to the enum value of the tutorial's first title or text, so each
        // tutorial's entries must be consecutive in ConstData.CONST_STRING; page 1 of tutorial 2
        // reads TUTORIAL_TITLE_04 + 1.
        SubTitleLabel.text = ConstData.GetString( PAGE_START_ARRAY[BaseTutorialId,1]+ PageCurrent );
        MessageLabel.text = ConstData.GetString( PAGE_START_ARRAY[BaseTutorialId,0]+ PageCurrent );

        string imgPath = string.Format("Collection/Tutorial/" + PIC_FILENAMES_ARRAY[BaseTutorialId,PageCurrent]);
        Debug.Log( imgPath );
        // Loads from a Resources path; the as cast leaves the texture null when nothing is found
        // there.
        Picture.mainTexture = Resources.Load(imgPath) as Texture2D;

    }

}
