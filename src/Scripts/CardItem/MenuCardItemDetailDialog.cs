/*
 * Shows the detail card for one card item, with its name, level, description, rarity art and a
 * level-up button. Open lazily builds the item image, plays the tweens and reads both the master
 * item row and the user's own item row for the given id. It also refreshes the list page and picks
 * the button's state from the level and the user's coins. Closing plays the tweens in reverse.
 * When they finish, isNextDialog decides whether control returns to the list or passes to the
 * level-up confirm dialog that ClickEvent_LevelUp opens.
 */
using UnityEngine;
using System;

public class MenuCardItemDetailDialog : MonoBehaviour {

    [SerializeField]
	private UILabel labelItemId;
	[SerializeField]
	private UILabel labelButton;
	[SerializeField]
	private UILabel labelCoinNum;
	[SerializeField]
	private UISprite imageCoin;

    // カード情報の値にグラフィック表示する.
    [SerializeField]
    private UISprite    ItemCard;                 // カードアイテム用背景.
    [SerializeField]
    private UISprite    ItemCardItemBg;           // アイテム背景.
    [SerializeField]
    private UISprite    ItemCardRankIcon;         // レアリティアイコン.
    [SerializeField]
    private UILabel     ItemCardName;             // 名前.
    [SerializeField]
    private UILabel     ItemCardText;             // 説明.
    [SerializeField]
    private UILabel     ItemCardLevelText;        // 現在レベル.

    // カード情報
    // アイテム画像はリソースからの取得.
    private UISprite                            ItemCardItem; // アイテム本体.
    
	[SerializeField]
	private MenuCardItemLevelupConfirmDialog levelupDialog;

    /// <summary>
    /// This is the dialog that ClickEvent_LevelUp opens; it receives the same card id.
    /// </summary>
    public MenuCardItemLevelupConfirmDialog     menuCardItemLevelupConfirmDialog;

    public MenuCardItemListPageManager          mCardItemList;// カードアイテムページ管理

    protected TweenAlpha alphaTween;
	protected TweenScale scaleTween;

	protected int cardItemID;

	[SerializeField]
	private UISprite buttonNext;

	/// <summary>
	/// Set by the click handlers before the close tween ends; OnTweenFinish reads it to decide
	/// whether to release the list and run OnClose.
	/// </summary>
	protected bool isNextDialog;

	public EventDelegate OnClose;

	public AudioClip SeOpen;
	public AudioClip SeClose;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// cardID is used both as the master lookup id and as the index into the user's Details array.
	/// </summary>
	public void Open( int cardID ) {

        // アイテム本体を画像進出.
        LoadCardItemImageSprite();


		this.gameObject.SetActive(true);
		cardItemID = cardID;
		
		// The tweens are fetched again on each open, and Close and OnTweenFinish rely on them, so
		// Open must run before either.
		alphaTween = this.gameObject.GetComponent<TweenAlpha>();
		scaleTween = this.gameObject.GetComponent<TweenScale>();
		
		alphaTween.enabled = true;
		scaleTween.enabled = true;
		
		alphaTween.PlayForward();
		scaleTween.enabled = true;
		scaleTween.PlayForward ();
		
		// データ取得.
		MasterCardItem.Detail        itemData = 
            SingletonMonoBehaviour<MasterData> .Instance.CardItems.FindID(cardItemID);                      // Masterデータ.
		UserCardItemData.Detail userItemData = 
            SingletonMonoBehaviour<Global>.Instance.User.CardItems.Details[cardItemID];     // 端末データ.
		
        // Refreshes every list slot so that, for example, a level gained in the confirm dialog
        // shows up once this dialog is opened again.
        mCardItemList.UpdateListPage();

        // 最大値だった場合レベルアップボタンを表示しない.
        if( userItemData.Level == 10 )
        {
            // At level 10 the button is hidden and the cost label is left untouched.
            buttonNext.gameObject.SetActive(false);
            ItemCardName.text      = itemData.Name;
            // The "00" format pads to two digits, so id 5 shows "ItemNo.05".
            labelItemId.text       = "ItemNo." + cardID.ToString("00");
            ItemCardLevelText.text = userItemData.Level.ToString();
        }
        else
        {
            labelButton.text = "レベルアップ";
            // The cost shown and compared here is itemData.Price.
            buttonNext.gameObject.SetActive(true);

		    ItemCardName.text      = itemData.Name;
            labelItemId.text       = "ItemNo." + cardID.ToString("00");
            ItemCardLevelText.text        = userItemData.Level.ToString();	

		    // レベルアップにかかる費用
		    labelCoinNum.text = itemData.Price.ToString();
		
		    imageCoin.enabled = true;
		
		    //  所持金と費用を計算して足りるかどうか確認する。
		    if (SingletonMonoBehaviour<Global>.Instance.User.Coin >= itemData.Price) {

			    // ボタンが押せる状態
			    buttonNext.spriteName = "button_blue";
			    (buttonNext.GetComponent<BoxCollider>()).enabled = true;
		    } else {
			    // ボタンが押せない状態
			    buttonNext.spriteName = "button_gray";
			    (buttonNext.GetComponent<BoxCollider>()).enabled = false;
		    }
        }

        // Ranks 1 to 3 set all three rarity sprites; any other rank keeps those left by the
        // previous item.
        ItemCardText.text      = itemData.ItemText;

		//Rank別に表示を変えます
		switch ( itemData.Rank )
		{
		case 1:
			ItemCard.spriteName      = "card_normal";
			ItemCardRankIcon.spriteName = "icon_rarity_normal";
			ItemCardItemBg.spriteName = "itemcard_bg_normal";
			break;
			
		case 2:
			ItemCard.spriteName      = "card_rare";
			ItemCardRankIcon.spriteName = "icon_rarity_rare";
			ItemCardItemBg.spriteName = "itemcard_bg_rare";
			break;
			
		case 3:
			ItemCard.spriteName      = "card_superrare";
			ItemCardRankIcon.spriteName = "icon_rarity_superrare";
			ItemCardItemBg.spriteName = "itemcard_bg_superrare";
			break;
		}
	
                
        // アイテム写真.
        ItemCardItem.spriteName    = "itemcard_icon_" + cardItemID.ToString("00");

		TinyAudio.PlaySE(SeOpen);
	}

    /// <summary>
    /// カードアイテム画像リソースのロードを行う.
    /// </summary>
    private void LoadCardItemImageSprite()
    {
        // 存在すれば、ロードしない.
        if ( ItemCardItem != null )
        {
            // The image object is created once, parented under the item background, and then
            // reused on every later open.
            return;
        }

        // メニューのリソースパスにあるカードアイテム呼び出しプレハブを呼び出す.
        GameObject Resource_Load_Prefab_Cache   = Resources.Load("Menu/CardItemImage") as GameObject;

        // カードアイテム画像を生成し、名前を０あり固定にする.
        GameObject Instance_Load_Object_Cache   = Instantiate(Resource_Load_Prefab_Cache) as GameObject;

        // カード背景の親にセットする.
        Instance_Load_Object_Cache.transform.parent     = ItemCardItemBg.transform;                         // 親ノード設定.
        Instance_Load_Object_Cache.transform.localPosition = Vector3.zero;                                // 座標.
        Instance_Load_Object_Cache.transform.localScale    = new Vector3(1.0f, 1.0f, 1.0f);        // 拡大率を反映させる.

        Instance_Load_Object_Cache.name                 = "CardItemImage";                                  // 名前.

        // 画像リソース(UISprite)の取得を行う.
        ItemCardItem                                = Instance_Load_Object_Cache.GetComponent<UISprite>();   // 参照.
        // The depth and the 91 by 87 size are applied after instantiation, overriding whatever the
        // prefab had.
        ItemCardItem.depth                          = 21;                                                   // 描画順序.
        ItemCardItem.SetDimensions( 91, 87 );                                                               // 画像ドットサイズ.
        
    }

	public void Close()
	{
		alphaTween.PlayReverse();
		scaleTween.PlayReverse ();
	}
	
	/// <summary>
	/// Only the end of the reverse (closing) tween is handled; the end of the opening tween does
	/// nothing.
	/// </summary>
	public void OnTweenFinish()
	{
		if( alphaTween.direction == AnimationOrTween.Direction.Reverse )
		{
			scaleTween.enabled = false;
			alphaTween.enabled = false;
			this.gameObject.SetActive(false);
			if( !isNextDialog )
			{
				// The list is released and OnClose runs only on a plain close; after a level-up
				// click the confirm dialog takes over.
				mCardItemList.HoldButton( false );
				OnClose.Execute();
			}
		}
	}
	
	public void ClickEvent_Close()
	{
		Close ();
		isNextDialog = false;
		TinyAudio.PlaySE(SeClose);
	}
	
	public void ClickEvent_LevelUp()
	{
		// Close starts the tween here, but OnTweenFinish runs later, so isNextDialog is already
		// true when it checks the flag.
		Close ();
		isNextDialog = true;
		menuCardItemLevelupConfirmDialog.Open( cardItemID );
	}
}
