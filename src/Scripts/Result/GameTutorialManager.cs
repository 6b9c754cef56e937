/*
 * Shows a paged tutorial chosen by TUTORIAL_TYPE. Open fills in the first page and, after a short
 * wait, plays the content's TweenScale forward; Close plays it backwards. While a tween runs,
 * sprite, text and background alpha are tied to the content's x scale, so the panel fades as it
 * grows or shrinks. Each page's title and body are consecutive CONST_STRING values counted from a
 * per-tutorial start, with a picture loaded from Resources. When the reverse tween ends,
 * OnTweenFinich hides everything and executes OnClose.
 */
using UnityEngine;

public class GameTutorialManager : MonoBehaviour
{
    /// <summary>
    /// Values start at 1; Open subtracts 1 to index the per-tutorial arrays.
    /// </summary>
    public enum TUTORIAL_TYPE
    {
        TUTORIAL_01 = 1,        // 「いかにして戦うのか？」チュートリアル.
        TUTORIAL_02,            // 「UFOへ逆らう勢力」チュートリアル.
    }
    protected const int PAGE_MAX = 3;

    // 最初にページのテキスト（TITLE）がある.
    protected readonly ConstData.CONST_STRING[,] PAGE_START_ARRAY = new ConstData.CONST_STRING[,]
        {
            {ConstData.CONST_STRING.TUTORIAL_TEXT_01, ConstData.CONST_STRING.TUTORIAL_TITLE_01},
            {ConstData.CONST_STRING.TUTORIAL_TEXT_04, ConstData.CONST_STRING.TUTORIAL_TITLE_04},
        };
    // チュートリアル内のページ数.
    protected readonly int[] PAGE_MAX_ARRAY = new int[]
        {
            3, 2
        };
    // ページの画像ファイル名.
    protected string[] PIC_FILENAMES = new string[]{
            "how_to_play_leader",							// No.1
            "how_to_play_UFO",							    // No.2
            "how_to_play_fever",							// No.3
			};
    // ページの画像ファイル名.
    protected string[,] PIC_FILENAMES_ARRAY = new string[,]
        {
            {
            "how_to_play_leader",							// No.1
            "how_to_play_UFO",							    // No.2
            "how_to_play_fever",							// No.3
            },
            {
            "how_to_play_iseki_01",							// No.1
            "how_to_play_iseki_02",							// No.2
            "how_to_play_fever",							// No.3
            },
        };


    /// <summary>
    /// チュートリアルのページ表示部分.
    /// </summary>
    public GameObject ContentsRoot;
    public GameObject Background;
    public EventDelegate OnClose;
    public tk2dTextMesh SubTitleLabel;
    public tk2dTextMesh MessageLabel;
    public tk2dTextMesh PageNoLabel;
    public tk2dSpriteFromTexture Picture;
    public GameObject NextButton;
    public GameObject PrevButton;

    protected bool mIsOpen;
    /// <summary>
    /// PageCurrent is zero-based; PageMax holds the page count, not the last index.
    /// </summary>
    protected int PageCurrent;
    protected int PageMax;
    protected int BaseTutorialId;

    // 開くモードになっているかのフラグ.
        // false -> true へ変わった状態へすべき.
    protected bool isOpenState = false;
    /// <summary>
    /// Seconds left before the opening tween starts, counted down in OnUpdate_Open.
    /// </summary>
    protected float mOpenWait = 0f;
    /// <summary>
    /// While true, OnUpdate_AlphaEffect re-tints every frame; it is set when a tween starts and
    /// cleared in OnTweenFinich.
    /// </summary>
    protected bool isAlphaState = false;

	void Start()
    {
        mIsOpen = false;
    }

	// Update is called once per frame
	void Update()
    {
        // 開くモードになってない.
        OnUpdate_Open();

        // フェードが終了になってない.
        OnUpdate_AlphaEffect();
    }

    public void Open( TUTORIAL_TYPE typeId )
    {
        // 開く待機モードへ.
        isOpenState = true;

        // 少し待つ処理を入れる.
        mOpenWait = APPEAR_WAIT_TIME;

        // Example: TUTORIAL_02 gives index 1, 2 pages, text ids counted from TUTORIAL_TEXT_04 and
        // pictures from the second row of PIC_FILENAMES_ARRAY.
        BaseTutorialId = (int)typeId - 1;
        PageCurrent = 0;
        PageMax = PAGE_MAX_ARRAY[BaseTutorialId];
        PageUpdate( PageCurrent );
		ContentsRoot.SetActive( true );
        Background.SetActive( true );
		// Zero scale keeps the already active panel from showing during the APPEAR_WAIT_TIME wait.
		ContentsRoot.GetComponent<TweenScale> ().value = Vector3.zero;
        // Becomes true at once and false only after the reverse tween has finished.
        mIsOpen = true;

        GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.SYS_WINDOW_ON);
    }

    public bool IsOpen()
    {
        return mIsOpen;
    }

    public void Close()
    {
        // Alpha tracking resumes so the panel fades as the reverse tween shrinks it.
        isAlphaState = true;

		ContentsRoot.GetComponent<TweenScale> ().enabled = true;
		ContentsRoot.GetComponent<TweenScale> ().PlayReverse ();
    }

	// TweenScale の終了後にGameObjectの非表示を実行する処理.
	public void OnTweenFinich(){
		// A forward finish also reaches here: only a reverse finish hides the panel, but both stop
		// the alpha tracking.
		if (ContentsRoot.GetComponent<TweenScale>().direction == AnimationOrTween.Direction.Reverse)
		{
			ContentsRoot.SetActive( false );
            Background.SetActive(false);
			mIsOpen = false;
			OnClose.Execute();
		}

        isAlphaState = false;
	}

    public void OnBackButton()
    {
        Close();
        GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.SYS_WINDOW_OFF);
    }

    public void OnNextButton()
    {
        int pageNext;
        Debug.Log( "OnNextButton" );
        pageNext = PageCurrent + 1;
        PageUpdate( pageNext );

        GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.SYS_KETTEI);
    }

    public void OnPrevButton()
    {
        int pageNext;
        Debug.Log( "OnPrevButton" );
        pageNext = PageCurrent - 1;
        PageUpdate( pageNext );

        GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.SYS_KETTEI);
    }

    protected void PageUpdate( int page )
    {
        // Out-of-range pages only correct PageCurrent and return without redrawing, so labels and
        // buttons stay unchanged.
        if ( page > PageMax )
        {
            PageCurrent = PageMax;
            return;
        }

        if ( page < 0 )
        {
            PageCurrent = 0;
            return;
        }

        PageCurrent = page;

        PrevButton.SetActive( 0 != PageCurrent );
        // Next shows only below the last index and Prev only above 0, so the buttons keep the page
        // within 0 to PageMax - 1. Example with PageMax 2: page 0 shows only Next, page 1 only
        // Prev.
        NextButton.SetActive( PageCurrent < PageMax - 1 );

        DispUpdate();
    }

    /// <summary>
    /// 開く前に設ける待機時間.
    /// </summary>
    private const float APPEAR_WAIT_TIME = 0.5f;
        
    /// <summary>
    /// チュートリアルを開く処理.
    /// </summary>
    void OnUpdate_Open()
    {
        // 開く待機モードを確認する.
        if (isOpenState == false)
        {
            return;
        }

        // 開く待機処理を実行する.
            // 待機時間を確認する.
        mOpenWait -= Time.deltaTime;
        // The tween starts on the first frame the wait is used up.
        if (mOpenWait > 0f)
        {
            return;
        }

        // 演出テーブルの実行を開始する.
        ContentsRoot.GetComponent<TweenScale>().enabled = true;
		ContentsRoot.GetComponent<TweenScale>().PlayForward();

        // フェードアウトに変更する.
        isAlphaState = true;

        // 開く待機処理をOFFにする.
        isOpenState = false;    
    }
    
    void OnUpdate_AlphaEffect()
    {
        // 表示かどうか.
        if (isAlphaState == false)
        { return; }

        // スプライトの取得.
		tk2dSprite[] listSprite = ContentsRoot.GetComponentsInChildren<tk2dSprite>();
		tk2dSlicedSprite[] listSpriteSliced = ContentsRoot.GetComponentsInChildren<tk2dSlicedSprite>();
		// Sprites come from ContentsRoot only, but text meshes come from this whole object.
		tk2dTextMesh[] listTextMesh = GetComponentsInChildren<tk2dTextMesh>();

        // アルファ値を作る.
		Color alpha_White = Color.white;
		// Alpha equals the panel's x scale: at scale 0.6, sprites and text get 0.6 and the
		// background 0.3. All tints are replaced with plain white or black.
		alpha_White.a = ContentsRoot.transform.localScale.x;
        Color alpha_Black = Color.black;
        alpha_Black.a = alpha_White.a;
        Color alpha_BG_Black = Color.black;
        alpha_BG_Black.a = alpha_White.a / 2f;

        // BGを設定する.
        Background.GetComponent<tk2dSprite>().color = alpha_BG_Black;

        // スプライトの処理.
		foreach ( var sprite in listSprite )
        {
            sprite.color = alpha_White;
        }

        // スライスしたスプライトの処理.
		foreach ( var sprite in listSpriteSliced )
        {
            sprite.color = alpha_White;
        }

        // TextMeshの処理.
		foreach ( var sprite in listTextMesh )
		{
			sprite.color = alpha_Black;
		}
    }


    protected void DispUpdate()
    {
        // テキスト変更.
        PageNoLabel.text = string.Format( "{0}/{1}", PageCurrent + 1, PageMax );
        // Adding PageCurrent to the tutorial's first title and text ids relies on each tutorial's
        // CONST_STRING entries being consecutive; the page label is one-based, e.g. "2/3" for
        // PageCurrent 1 of 3.
        SubTitleLabel.text = ConstData.GetString((ConstData.CONST_STRING)((int)PAGE_START_ARRAY[BaseTutorialId, 1] + PageCurrent));
        MessageLabel.text = ConstData.GetString((ConstData.CONST_STRING)((int)PAGE_START_ARRAY[BaseTutorialId, 0] + PageCurrent));

        string buf = string.Format("Collection/Tutorial/" + PIC_FILENAMES_ARRAY[BaseTutorialId, PageCurrent]);
        // Loads, for example, "Collection/Tutorial/how_to_play_UFO" for the first tutorial's
        // second page; ForceBuild then rebuilds the sprite for the new texture.
        Picture.texture = Resources.Load(buf) as Texture2D;
        Picture.ForceBuild();
    }
}
