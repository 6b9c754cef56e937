/*
 * Plays a five-page prologue in a popup, each page a picture on a TV panel plus text in a speech
 * balloon. Open resets to page 0 and plays the open tweens; OnTweenFinich then starts the TV and
 * balloon tweens, and OnFukidasiTweenFinich sets IsFukidasiOpen so Update may show text.
 * OnNextButton calls PageUpdate, which stores the next text and sets IsNextPicture; Update then
 * slides the next picture in over one second, swaps the two textures, preloads the following image
 * and shows the text and buttons. Close reverses the open tweens, and OnTweenFinich on that
 * reverse pass hides everything and invokes OnClose.
 */
using UnityEngine;

//==============================================================================
/// <summary>
/// MenuPrologueManager
/// </summary>
//==============================================================================
public class MenuPrologueManager : MonoBehaviour
{
    /// <summary>
    /// Page indices run 0 to 4; OnNextButton closes the popup when the index reaches this count,
    /// and the page label shows it as the total.
    /// </summary>
    protected const int PAGE_NUM = 5;
    /// <summary>
    /// Seconds between appended lines when the line-by-line text reveal in Update is running.
    /// </summary>
    protected const float TEXT_LINE_NEXT_TIME = (0.2f);

    public GameObject ContentsRoot;
    public GameObject Background;
    public EventDelegate OnClose;

    public GameObject Tv;
    public GameObject Fukidasi;
    public UITexture TvPicture;
    public UITexture TvPictureNext;
    public UILabel FukidasiText;
    public UILabel PageNoText;
    public GameObject SkipButton;
    public GameObject NextButton;

    /// <summary>
    /// Gate for Update's page logic: nothing slides or shows text until the balloon's open tween
    /// has finished.
    /// </summary>
    protected bool IsFukidasiOpen = false;
    protected bool IsTextStart = false;
    protected int PageNo;

    protected int TextLineMax;
    protected int TextLineNo;
    protected float TextTimer;

    protected string[] SplitText;
    /// <summary>
    /// Text for the current page, held back by PageUpdate and written to the balloon only once the
    /// picture slide is done.
    /// </summary>
    protected string NextText;
    /// <summary>
    /// True from PageUpdate until Update has finished the slide and shown the text; while true,
    /// Skip and Next presses are ignored.
    /// </summary>
    protected bool IsNextPicture = false;
    /// <summary>
    /// Seconds elapsed in the current slide, reset to zero by PageUpdate.
    /// </summary>
    protected float NextPicTimer = 0f;

    /// <summary>
    /// Set by Open and cleared by Close, not by the end of the tweens, so IsNowOpen turns false as
    /// soon as closing starts.
    /// </summary>
    private bool NowOpen;

    //==========================================================================
    //
    //==========================================================================
    void Start()
    {
        return;
    }

    //==========================================================================
    //
    //==========================================================================
    void Update()
    {
        // Both flags are needed: a page change requested before the balloon is open waits here
        // until OnFukidasiTweenFinich runs.
        if ((true == IsFukidasiOpen) && (true == IsNextPicture))
        {
            // 一枚目の絵は横スクロールしない
            if (PageNo == 0)
            {
                // スキップボタン、ネクストボタン表示
                NextButton.SetActive(true);
                // Page 0 has no slide because Open already loaded opening_01 into TvPicture, so
                // the text and buttons appear at once.
                SkipButton.SetActive(true);
                PageNoText.gameObject.SetActive(true);
    
                FukidasiText.text		= NextText;
                IsNextPicture			= false;
                return;
            }
            else
            {
                // The slide always lasts one second.
                float time = (1f / 1f);                                // スクロールにかかる時間

                // Computed before the timer is advanced, so the first frame draws at 0 and per
                // stays below 1 while drawing.
                float per = (NextPicTimer / time);

                Vector3 pos = Vector3.zero;
                Rect    rect = new Rect(0f, 0f, 1f, 1f);

                pos				= TvPictureNext.transform.localPosition;
                // The incoming picture moves from x 240 to -240 across the 480-pixel panel; at per
                // 0.25 it sits at x 120.
                pos.x			= (240f - (480f * per));
                TvPictureNext.transform.localPosition = pos;

                rect.x			= 0f;
                rect.y			= 0f;
                // The incoming picture shows only the left fraction of its image and grows to
                // match; at per 0.25 that is the left quarter at 120 by 240 pixels.
                rect.width		= per;
                rect.height		= 1f;
                TvPictureNext.uvRect	= rect;
                TvPictureNext.SetDimensions((int)(480f * per), 240);

                // The outgoing picture shows the remaining right part of its image, so at per 0.25
                // it shows u 0.25 to 1 at 360 pixels wide and the two together fill 480.
                rect.x			= per;
                rect.y			= 0f;
                rect.width		= (1f - per);
                rect.height		= 1f;
                TvPicture.uvRect	= rect;
                TvPicture.SetDimensions((int)(480f - (480f * per)), 240);

                NextPicTimer	+= Time.deltaTime;
                // On completion the roles are swapped rather than the textures copied, so the
                // picture that slid in becomes TvPicture and the old one is reset as the next
                // slot.
                if ( NextPicTimer >= time)
                {
                    UITexture	tempTexture	= TvPictureNext;
                    TvPictureNext	= TvPicture;
                    TvPicture		= tempTexture;

                    // The new next slot is parked at x 240 with zero width and empty UV, ready for
                    // the next slide.
                    pos				= TvPictureNext.transform.localPosition;
                    pos.x			= 240f;
                    TvPictureNext.transform.localPosition	= pos;

                    rect.x			= 0f;
                    rect.y			= 0f;
                    rect.width		= 0f;
                    rect.height		= 1f;
                    TvPictureNext.uvRect	= rect;
                    TvPictureNext.SetDimensions(0, 240);

                    // The shown picture is set to the full frame exactly, which removes any
                    // leftover from the last fractional frame.
                    pos				= TvPicture.transform.localPosition;
                    pos.x			= -240f;
                    TvPicture.transform.localPosition		= pos;
                    
                    rect.x			= 0f;
                    rect.y			= 0f;
                    rect.width		= 1f;
                    rect.height		= 1f;
                    TvPicture.uvRect	= rect;
                    TvPicture.SetDimensions(480, 240);

                    // 最後のページでなければ
                    if (PageNo < PAGE_NUM-1)
                    {
                        // ネクスト表示するリソースを読込んで
                        TvPictureNext.mainTexture	= Resources.Load(string.Format("Collection/Prologue/opening_{0:00}",(PageNo+1+1))) as Texture2D;
                        // スキップボタン、ネクストボタン表示
                        NextButton.SetActive(true);
                        // The hidden slot has just been loaded with opening_{PageNo+2}, so while
                        // page index 1 is shown opening_03 waits. Skip is offered only while pages
                        // remain; on the last page only Next appears, and pressing it closes the
                        // popup.
                        SkipButton.SetActive(true);
                    }
                    else
                    {
                        // ネクストボタン表示
                        NextButton.SetActive(true);
                    }
                    PageNoText.gameObject.SetActive(true);
        
                    // Text and page label appear only now, after the picture has fully changed,
                    // and clearing IsNextPicture lets the buttons respond again.
                    FukidasiText.text		= NextText;
                    IsNextPicture			= false;
                }
            }
        }


        // Line-by-line reveal: while IsTextStart is set, one line of SplitText is appended every
        // 0.2 seconds until TextLineMax lines are shown.
        if ((true == IsTextStart)&&(TextLineNo < TextLineMax))
        {
            TextTimer	+= Time.deltaTime;
            if (TextTimer >= TEXT_LINE_NEXT_TIME)
            {
                FukidasiText.text	+= (SplitText[TextLineNo] + "\n");
                TextTimer	= 0f;
                TextLineNo	++;
                // Next is shown only after the last line has been appended.
                if (TextLineNo >= TextLineMax)
                {
                    NextButton.SetActive(true);
                }
            }
        }
    }

    //==========================================================================
    //
    //==========================================================================
    public void Open()
    {
        // The contents root must be active before its tweens and children are touched below.
        ContentsRoot.SetActive(true);
        Background.SetActive(true);     //まだ見えないけど

        IsTextStart = false;
        NextButton.SetActive(false);
        SkipButton.SetActive(false);
        PageNo	= 0;

        // Pages 1 and 2 are loaded here; later images are loaded one page ahead in Update after
        // each slide.
        TvPicture.mainTexture		= Resources.Load("Collection/Prologue/opening_01") as Texture2D;
        TvPictureNext.mainTexture	= Resources.Load("Collection/Prologue/opening_02") as Texture2D;

        // Cleared so that Update waits for the balloon tween of this opening before showing any
        // text.
        IsFukidasiOpen = false;

        //先頭のページを設定
        PageUpdate(PageNo);

        Background.GetComponent<TweenAlpha>().PlayForward();
        
        // Start and end are both set to zero here, so the forward scale tween leaves the contents
        // at zero; OnTweenFinich later sets the end to one so that Close's reverse shrinks from
        // full size.
        ContentsRoot.GetComponent<TweenScale>().value		= Vector3.zero;
        ContentsRoot.GetComponent<TweenScale>().SetStartToCurrentValue();
        ContentsRoot.GetComponent<TweenScale>().SetEndToCurrentValue();

        ContentsRoot.GetComponent<TweenScale>().PlayForward();
        NowOpen = true;
    }

    //==========================================================================
    //
    //==========================================================================
    public void Close()
    {
        // Closing is done by reversing both tweens; hiding and the OnClose callback wait for
        // OnTweenFinich.
        ContentsRoot.GetComponent<TweenScale>().PlayReverse();
        Background.GetComponent<TweenAlpha>().PlayReverse();
        NowOpen	= false;
    }

    //==========================================================================
    //
    //==========================================================================
    public void OnTweenFinich()
    {
        // The background alpha direction tells the two passes apart: Reverse means Close started
        // it, anything else means the open pass.
        if(Background.GetComponent<TweenAlpha>().direction == AnimationOrTween.Direction.Reverse)
        {
            ContentsRoot.SetActive(false);
            Background.SetActive(false);
            OnClose.Execute();
        }
        else
        {
            Debug.Log("Open OnTweenFinich");
            
            //TV側のスケールの１回目が終わったら２回目のスケールを始める
            Tv.GetComponent<TweenPosition>().ResetToBeginning();
            // The TV and balloon tweens are restarted from the beginning on each opening, so
            // reopening replays them.
            Tv.GetComponent<TweenPosition>().PlayForward();

            //ふきだし側のスケールの１回目が終わったら２回目のスケールを始める
            Fukidasi.GetComponent<TweenScale>().ResetToBeginning();
            Fukidasi.GetComponent<TweenScale>().PlayForward();

            // Scale is forced to one and recorded as the end value, which gives Close's reverse
            // tween a full-size starting point.
            ContentsRoot.GetComponent<TweenScale>().value = Vector3.one;
            ContentsRoot.GetComponent<TweenScale>().SetEndToCurrentValue();
        }
    }

    //==========================================================================
    //
    //==========================================================================
    public void OnTvTweenFinich()
    {
        return;
    }

    //==========================================================================
    //
    //==========================================================================
    public void OnFukidasiTweenFinich()
    {
        // Marks the balloon as open so Update can finish the pending page change and show its
        // text.
        IsTextStart = false;
        IsFukidasiOpen = true;
    }

    //==========================================================================
    //
    //==========================================================================
    public void OnSkipButton()
    {
        // A press during a pending slide is ignored so the popup cannot close halfway through a
        // transition.
        if(IsNextPicture == true)
        {
            return;
        }

        Close();
    }

    //==========================================================================
    //
    //==========================================================================
    public void OnNextButton()
    {
        if(IsNextPicture == true)
        {
            return;
        }

        // Each press moves one page; past the last page (index 5) the index goes back to 0 and the
        // popup closes instead of loading a page.
        PageNo++;   //ページ繰る

        //ページを最後まで進めたら
        if(PageNo >= PAGE_NUM)
        {
            //最初に戻しておく
            PageNo = 0;
            Close();
        }
        else
        {
            PageUpdate(PageNo);
        }
    }

    //==========================================================================
    //
    //==========================================================================
    protected void PageUpdate(int page)
    {
        // Indices past the end are clamped to the last page, so PageUpdate(7) shows page index 4.
        if (page >= PAGE_NUM)
        {
            page = PAGE_NUM - 1;
        }

        // Buttons and page label stay hidden until Update finishes the slide for this page.
        SkipButton.SetActive(false);
        NextButton.SetActive(false);

        //ページ数に応じたテキストを差し替え
        string	text	= string.Empty;

        // The page text comes from a fixed run of string ids that starts at 14, one id per page.
        ConstData.CONST_STRING	work	= (ConstData.CONST_STRING) (14 + page);
        text = ConstData.GetString(work);

        // The label counts from one, so page index 1 reads 2/5.
        PageNoText.text = string.Format("{0}/{1}", (page + 1), PAGE_NUM);

        NextButton.SetActive(false);
        PageNoText.gameObject.SetActive(false);

        FukidasiText.text = string.Empty;
        // The balloon is cleared now, while the new text is kept in NextText until the slide
        // completes.
        NextText = text;

        //次ページは文字列だけ。絵柄はスライドで切り替える
        IsNextPicture = true;

        // Setting IsNextPicture with a zero timer hands the transition to Update, which starts the
        // slide on the next frame once the balloon is open.
        NextPicTimer = 0f;
    }

    /// <summary>
    /// True between Open and Close, including while the close tweens are still playing.
    /// </summary>
    public bool IsNowOpen
    {
        get
        {
            return NowOpen;
        }
    }
}
