/*
 * Confirms a card item level-up and shows the stat values before and after it. Open lazily builds
 * the item image, sets the rarity background, and takes the cost and both stat values from master
 * arrays indexed by the user's current level. Card 20 instead lists three stat rows taken from
 * master ids 1001 to 1003. OK applies the level and coin change in memory and opens the report
 * dialog. NG just closes. When the close tween ends, OnTweenFinish releases the list's hold only
 * after NG, and it always runs OnClose.
 */
using UnityEngine;

public class MenuCardItemLevelupConfirmDialog : MonoBehaviour {

    // リストページ.
    [SerializeField]
    private MenuCardItemListPageManager         mCardItemList;

	// 完了ダイアログ
	[SerializeField]
	private MenuCardItemReportDialog mCardItemReport;
	
	// 一覧ダイアログ
	[SerializeField]
	private MenuCardItemListManager mCardItemManager;

	[SerializeField]
	private UILabel labelCaption;

	[SerializeField]
	private UILabel StateNameLabel;
	[SerializeField]
	private UILabel beforeStateLabel;
	[SerializeField]
	private UILabel afterStateLabel;
	[SerializeField]
	private UISprite rareRankBg;


    // アイテム本体.
    private UISprite                            ItemCardItem; 

	/// <summary>
	/// Set in Open from the level before the upgrade, and deducted by MethodCardItemUpGrade.
	/// </summary>
	int mLevelUpCost;

	protected TweenAlpha alphaTween;
	protected TweenScale scaleTween;

	protected int cardItemID;

	public EventDelegate OnClose;

	[SerializeField]
	private AudioClip SeOpen;

	[SerializeField]
	private AudioClip SeClose;

	protected bool isNextDialog;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
    public void Open(int cardID)
    {
        // カードアイテムを読み込む.
        LoadCardItemImageSprite();


        this.gameObject.SetActive(true);
		cardItemID = cardID;

		alphaTween = this.gameObject.GetComponent<TweenAlpha>();
		scaleTween = this.gameObject.GetComponent<TweenScale>();
		
		alphaTween.enabled = true;
		scaleTween.enabled = true;
		
		alphaTween.PlayForward();
		scaleTween.enabled = true;
		scaleTween.PlayForward ();
		
		// データ取得
		MasterCardItem.Detail  itemData = SingletonMonoBehaviour<MasterData> .Instance.CardItems.FindID(cardItemID);
		// Details is indexed by the card id itself, the same way as in the detail dialog.
		UserCardItemData.Detail userItemData = SingletonMonoBehaviour<Global>.Instance.User.CardItems.Details[cardItemID];

		switch( itemData.Rank )
		{
		case 1:
			rareRankBg.spriteName = "itemcard_bg_normal";
			break;
			
		case 2:
			rareRankBg.spriteName = "itemcard_bg_rare";
			break;
			
		case 3:
			rareRankBg.spriteName = "itemcard_bg_superrare";
			break;
		}
		
		// 必要なコイン数
		mLevelUpCost = itemData.LevelupPrice[userItemData.Level];
		
		// アップグレード後と前のステータスをそれぞれ取得
		float beforeStateNum = itemData.UpNum[userItemData.Level - 1];
		float afterStateNum = itemData.UpNum[userItemData.Level];
		
		string returnLineCode;
		// For card 20, the labels are rebuilt from three master rows, ids 1001, 1002 and 1003,
		// using card 20's own level.
		switch( cardID)
		{
		// オールマイティースターの場合
		case 20:

            beforeStateLabel.text = string.Empty;
            afterStateLabel.text = string.Empty;
            StateNameLabel.text = string.Empty;
            
            // A newline follows the first two rows only (i is 0 and 1), so the labels do not end
            // with a blank line.
            returnLineCode = "\n";

			for(int i = 0; i < 3; i++)
			{
				// 改行
				if( i == 2)
				{
					returnLineCode = string.Empty;
				}

				itemData = SingletonMonoBehaviour<MasterData> .Instance.CardItems.FindID( 1001 + i );
				
				// アップグレード後と前のステータスをそれぞれ取得
				beforeStateNum = itemData.UpNum[userItemData.Level - 1];
				afterStateNum = itemData.UpNum[userItemData.Level];

				// The labels start empty and each pass appends one row; itemData now refers to the
				// last of the three rows.
				beforeStateLabel.text += itemData.CardType + beforeStateNum.ToString () + itemData.NumType + returnLineCode;
				afterStateLabel.text += itemData.CardType + afterStateNum.ToString () + itemData.NumType + returnLineCode;
				StateNameLabel.text += itemData.CardTypeName + returnLineCode;


			}
			break;
			
		default:
			
			StateNameLabel.text = itemData.CardTypeName;
			beforeStateLabel.text = itemData.CardType + beforeStateNum.ToString() + itemData.NumType;
			afterStateLabel.text = itemData.CardType + afterStateNum.ToString() + itemData.NumType;
			break;
		}
		


        // アイテム写真.
        ItemCardItem.spriteName    = "itemcard_icon_" + cardItemID.ToString("00");

		// The caption shows the cost computed above, before the level changes.
		labelCaption.text = mLevelUpCost.ToString() + "ねこコインで";

		TinyAudio.PlaySE(SeOpen);
	}

    /// <summary>
    /// カードアイテム画像リソースのロードを行う.
    /// </summary>
    private void LoadCardItemImageSprite() {
        // 存在すれば、ロードしない.
        if ( ItemCardItem != null ) {
            return;
        }

        // メニューのリソースパスにあるカードアイテム呼び出しプレハブを呼び出す.
        GameObject Resource_Load_Prefab_Cache   = 
			Resources.Load( "Menu/CardItemImage" ) as GameObject;

        // カードアイテム画像を生成し、名前を０あり固定にする.
        GameObject Instance_Load_Object_Cache   = Instantiate(Resource_Load_Prefab_Cache) as GameObject;
        
        // カード背景の親にセットする.
        Instance_Load_Object_Cache.transform.parent     = rareRankBg.transform;                         // 親ノード設定.
        Instance_Load_Object_Cache.transform.localPosition = Vector3.zero;                                // 座標.
        Instance_Load_Object_Cache.transform.localScale    = new Vector3(1.0f, 1.0f, 1.0f);        // 拡大率を反映させる.
        
        Instance_Load_Object_Cache.name                 = "CardItemImage";                                  // 名前.
        
        // 画像リソース(UISprite)の取得を行う.
        ItemCardItem                                = Instance_Load_Object_Cache.GetComponent<UISprite>();   // 参照.
        ItemCardItem.depth                          = 21;                                                   // 描画順序.
        ItemCardItem.SetDimensions( 91, 87 );                                                               // 画像ドットサイズ.
        
    }

	public void Close()
	{
		alphaTween.PlayReverse();
		scaleTween.PlayReverse ();
	}
	
	/// <summary>
	/// Only the in-memory user data changes: the level goes up by one and the coins drop by
	/// mLevelUpCost.
	/// </summary>
	public void MethodCardItemUpGrade()
	{
		SingletonMonoBehaviour<Global>.Instance.User.CardItems.Details[cardItemID].Level++;
		SingletonMonoBehaviour<Global>.Instance.User.Coin -= mLevelUpCost;
	}
	
	public void OnButtonClickOK()
	{
		// The upgrade is applied before the report dialog opens, so that dialog reads the new
		// level.
		MethodCardItemUpGrade();
		Close();
		mCardItemReport.Open( cardItemID );
		isNextDialog = true;
	}
	
	public void OnButtonClickNG()
	{
		Close();
		isNextDialog = false;

		TinyAudio.PlaySE(SeClose);
	}
	
	public void OnTweenFinish()
	{
		if( alphaTween.direction == AnimationOrTween.Direction.Reverse )
		{
			if( !isNextDialog )
			{
				mCardItemList.HoldButton( false );
			}
			
			scaleTween.enabled = false;
			alphaTween.enabled = false;
			this.gameObject.SetActive(false);
			// OnClose runs after both OK and NG, unlike the detail dialog, which skips it when the
			// next dialog follows.
			OnClose.Execute();
		}
	}
}
