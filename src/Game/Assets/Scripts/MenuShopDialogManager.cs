/*
 * Runs the shop dialog. Open hides the list, and when the open animation ends DoLoad locks the
 * screen, calls MitchiriIAB.Instance.GetProducts and waits until CreateShopItems (which SetProduct
 * calls after importing products) fills RootGrid and sets m_activeItem; only then does it show the
 * scroll view. Coin items are bought through a server request, and gem items through
 * MitchiriIAB.Instance.PurchaseProduct, whose result comes back through Purchased,
 * PurchaseCanceled, Maintenance or VersionDifference. m_nowPurchaseData holds the chosen gem item
 * between the request and that result. On Close, isBuy_, ReturnStaminaAttention and returnType_
 * decide whether control goes back to the stamina dialog, character select or laboratory, and the
 * overridden Close also logs a Buy or Cancel record through KPIHelper.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuShopDialogManager : MenuBaseDialog
{
	[SerializeField]
	private GameObject ShopItemResource = null;

	[SerializeField]
	private UIScrollView ScrollView = null;

	[SerializeField]
	private GameObject ScrollBar = null;

	[SerializeField]
	private UIGrid RootGrid = null;

	[SerializeField]
	private UISprite titleSprite = null;

    [SerializeField]
    MenuShopBuyManager DialogBuyItem = null;

    [SerializeField]
    MenuManager m_menuManager;
    [SerializeField]
    ShopEventListener m_shopEventListener;

	[SerializeField]
	private MenuOptionLaw DialogLaw = null;

	[SerializeField]
	MenuRecoveryStaminaDialogManager dialogStaminaAttention = null;

	[SerializeField]
	MenuLaboratoryManager menuLaboratoryManager;

	[SerializeField]
	MenuCharaSelectManager menuCharaSelectManager;


	/// <summary>
	/// Set by OnClickBuyButton and cleared by Open. While true, Close skips the return routing and
	/// logs "Buy" instead of "Cancel".
	/// </summary>
	private bool isBuy_;

	/// <summary>
	/// The gem item whose store purchase is pending. OnClickBuyButton sets it before
	/// PurchaseProduct, and Purchased reads it. Purchased, PurchaseCanceled, Maintenance and
	/// VersionDifference all clear it.
	/// </summary>
	private UserShopList.GemItemData m_nowPurchaseData;

	/// <summary>
	/// When true and nothing was bought, Close routes back by returnType_. OpenDialogBuyCommon also
	/// passes a true value on to the buy dialog, and Purchased resets it to false.
	/// </summary>
	public bool ReturnStaminaAttention { get; set; }
	/// <summary>
	/// True once CreateShopItems has built the rows. DoLoad polls it, and Open and OnCloseFinish
	/// clear it.
	/// </summary>
	private bool m_activeItem;

	private class ItemsUIData
	{
		public UIGrid grid;
		public GameObject icon;
		public GameObject button;
	}

	public enum ItemType
	{
		Tuna,
		Coin,
		NUMMAX
	}

	/// <summary>
	/// Tells Close where to go back to. Close acts on stamina, gamestart, catunlock and
	/// itemlevelup; none triggers nothing.
	/// </summary>
	public enum ReturnType
	{
		none,
		stamina,
		gamestart,
		catunlock,
		itemlevelup,
	}

	public ReturnType returnType_ { get; set; }

	/// <summary>
	/// Origin tag sent with the KPI record in Close. A null or empty value is logged as "unknown".
	/// </summary>
	public string KPIFrom { private get; set; }

	void Start ()
	{
		this.ReturnStaminaAttention = false;
		returnType_ = ReturnType.none;
	}


	/// <summary>
	/// Destroys the old rows, then adds coin items before gem items, so Reposition lists coin rows
	/// first. GemItemList may be null, and then only coin rows appear. m_activeItem is set last,
	/// which ends DoLoad's wait.
	/// </summary>
	public void CreateShopItems()
	{
		RootGrid.transform.DestroyAllChildren();

		foreach (UserShopList.CoinItemData item in Global.Instance.User.Shop.Details.CoinItemList) {
			this.CreateShopItemDetail (item.Id, item.ProductName, item.Price.ToString (), item.Quantity, item.Discount, MenuShopItem.ItemType.Coin);
		}

		if (Global.Instance.User.Shop.Details.GemItemList != null) {
			foreach (UserShopList.GemItemData item in Global.Instance.User.Shop.Details.GemItemList) {
				this.CreateShopItemDetail (item.Id, item.ProductName, item.Price, item.Quantity, item.Discount, MenuShopItem.ItemType.Tuna);
			}
		}
		
		this.RootGrid.Reposition ();
		m_activeItem = true;
	}

	/// <summary>
	/// Type is assigned before PriceText and Discount because both setters branch on the stored
	/// item type.
	/// </summary>
	private void CreateShopItemDetail(int id,string itemname,string price,int quantity,int discount,MenuShopItem.ItemType type)
	{
		GameObject instance = Instantiate (this.ShopItemResource) as GameObject;
		instance.SetActive (true);
		MenuShopItem item = instance.GetComponent<MenuShopItem>();
		item.Type = type;
		item.Id = id;
		item.ItemName = itemname;
		item.Quantity = quantity;
		item.PriceText = price;
		item.Discount = discount;

		string objName = null;
		if (type == MenuShopItem.ItemType.Coin) {
			objName = "nekocoin" + id;
			// 買えるかどうか
			bool isEnoughItem = int.Parse (price) <= Global.Instance.User.Gem;
			item.SetButtonBuy (isEnoughItem);
		}
		else if (type == MenuShopItem.ItemType.Tuna)	objName = "kinmaguro" + id;

		instance.name = objName;

		// Parenting the row under RootGrid lets the grid's Reposition lay it out.
		item.transform.parent = this.RootGrid.transform;
		item.transform.Identify ();

		UIDragScrollView drag = item.GetComponent<UIDragScrollView>();
		// Points the row's drag component at the shop scroll view, so dragging a row scrolls the
		// list.
		drag.scrollView = this.ScrollView;

		// SetupFinal picks the icon from Id and Type, so it has to run after both are assigned.
		item.SetupFinal ();
	}

	/// <summary>
	/// The list stays hidden until DoLoad shows it. While a GemSale event is active, the event
	/// title sprite is used. Clearing m_activeItem and isBuy_ stops state left from the last
	/// session from skipping the load wait or the return routing.
	/// </summary>
	public override void Open ()
	{
		base.Open ();
		this.ScrollView.gameObject.SetActive (false);
		this.ScrollBar.SetActive (false);

		if (Global.Instance.EventData.IsEvent (TypeEvent.GemSale)) {
			this.titleSprite.spriteName = "title_events_shop";
		} else {
			this.titleSprite.spriteName = "title_shop";
		}
		titleSprite.MakePixelPerfect ();

		m_activeItem = false;

		isBuy_ = false;
	}

	public override void Close ()
	{
		// stamina and gamestart reopen the recovery dialog with different From values. catunlock
		// and itemlevelup call back into the character select or laboratory manager instead.
		if (!isBuy_ && ReturnStaminaAttention) {
			if (returnType_ == ReturnType.stamina) {
				dialogStaminaAttention.InitializeDialog (MenuRecoveryStaminaDialogManager.Type.shopforgem, MenuRecoveryStaminaDialogManager.From.stamina, 5, 5);
				dialogStaminaAttention.Open ();
			}
			if (returnType_ == ReturnType.gamestart) {
				dialogStaminaAttention.InitializeDialog (MenuRecoveryStaminaDialogManager.Type.shopforgem, MenuRecoveryStaminaDialogManager.From.gamestart, 5, 5);
				dialogStaminaAttention.Open ();
			}
			if (returnType_ == ReturnType.catunlock) {
				menuCharaSelectManager.CharacterRepop();
			}
			if (returnType_ == ReturnType.itemlevelup) {
				menuLaboratoryManager.OnButtonLevelup();
			}
		}


		this.ScrollView.gameObject.SetActive (false);
		this.ScrollBar.SetActive (false);
        string result = isBuy_ ? "Buy" : "Cancel";
        string kpiFrom = (String.IsNullOrEmpty (this.KPIFrom)) ? "unknown" : this.KPIFrom;
        KPIHelper.AddDialog ("Shop", result, kpiFrom);
		base.Close ();
	}

	public override void OnOpenFinish ()
	{
		base.OnOpenFinish ();
		// Loading starts only after the open animation ends. The coroutine is started by name, so
		// the string must match DoLoad.
		this.StartCoroutine ("DoLoad");
	}

	public override void OnCloseFinish()
	{
		// Removing the rows here means the next open builds them again from fresh data.
		this.RootGrid.transform.DestroyAllChildren ();
		m_activeItem = false;
		base.OnCloseFinish();
	}

	/// <summary>
	/// go is the clicked row, which carries a MenuShopItem. isBuy_ is set before the lookup, so it
	/// stays set even when no data is found. For coin items the lock is released in the server
	/// callbacks; for gem items it is released in the purchase result methods.
	/// </summary>
	public void OnClickBuyButton(GameObject go)
	{
		isBuy_ = true;

		MenuShopItem item = go.GetComponent<MenuShopItem>();
		if (item.Type == MenuShopItem.ItemType.Coin) {
			UserShopList.CoinItemData data = Global.Instance.User.Shop.FindCoinDataById (item.Id);
			if (data != null) {
				m_menuManager.ScreenLock();
				m_menuManager.ConnectingIndicatorPlay();

				NetworkLoginManager.Instance.PutTunaLiquidate(new NetworkHandleHolder<NetworkLoginManager>
				(
				    handler: manager => 
				{
					m_menuManager.ScreenUnlock();
					m_menuManager.ConnectingIndicatorStop();
					// The buy dialog opens before Close, so it reads returnType_ and
					// ReturnStaminaAttention while they are still set. Close then skips its own
					// routing because isBuy_ is true.
					this.OpenDialogBuyCoin (data);
					Close ();
				},
				handlerNG: manager => 
				{
					m_menuManager.ScreenUnlock();
					m_menuManager.ConnectingIndicatorStop();
					m_menuManager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, manager.RequestStatus);
					Close();
				},
				handlerMaintenance: manager =>
				{
					m_menuManager.NetworkConnectionMaintenanceHandler();
				},
                handlerVersionDifference: manager =>
                {
                    Close();
                    m_menuManager.NetworkConnectionVersionDifferenceHandler();
                }
            ), data.ProductId);
			}
		}
		else {
			var data = Global.Instance.User.Shop.FindGemDataById (item.Id);
			if (data != null) {
				m_nowPurchaseData = data;
				m_menuManager.ScreenLock();
				m_menuManager.ConnectingIndicatorPlay();
				// The screen stays locked until Purchased, PurchaseCanceled, Maintenance or
				// VersionDifference unlocks it.
				MitchiriIAB.Instance.PurchaseProduct (data.Sku);
			}
		}
	}

	private void OpenDialogBuyCoin(UserShopList.CoinItemData coinData)
	{
		DialogBuyItem.Initialize(coinData.Quantity,"item_coin_1");
		OpenDialogBuyCommon ();
	}

	private void OpenDialogBuyTuna(UserShopList.GemItemData tunaData)
	{
		DialogBuyItem.Initialize(tunaData.Quantity,"goldtuna");
		OpenDialogBuyCommon ();
	}

	/// <summary>
	/// Maps this dialog's ReturnType onto the buy dialog's. none matches no case and leaves the buy
	/// dialog's value as it was. ReturnStaminaAttention is only ever copied as true.
	/// </summary>
	private void OpenDialogBuyCommon()
	{
		switch (returnType_) {
		case ReturnType.stamina:
			DialogBuyItem.returnType_ = MenuShopBuyManager.ReturnType.stamina;
			break;
		case ReturnType.gamestart:
			DialogBuyItem.returnType_ = MenuShopBuyManager.ReturnType.gamestart;
			break;
		case ReturnType.catunlock:
			DialogBuyItem.returnType_ = MenuShopBuyManager.ReturnType.catunlock;
			break;
		case ReturnType.itemlevelup:
			DialogBuyItem.returnType_ = MenuShopBuyManager.ReturnType.itemlevelup;
			break;
		}


		if (ReturnStaminaAttention) {
			DialogBuyItem.ReturnStaminaAttention = true;
		}

        DialogBuyItem.Open();
	}

	private IEnumerator DoLoad()
	{
		// The lock set here is released only at the end of this coroutine.
		m_menuManager.ScreenLock();
		m_menuManager.ConnectingIndicatorPlay();

		MitchiriIAB.Instance.GetProducts();

		// Polls once per frame until CreateShopItems runs, then also waits while
		// m_shopEventListener.recovery is true. The screen stays locked for as long as either wait
		// lasts.
		while (!this.m_activeItem) {
			yield return null;
		}

		while (m_shopEventListener.recovery) yield return null;

		ScrollBar.SetActive (true);
		this.ScrollView.gameObject.SetActive (true);
		// The grid and scroll position are laid out again after activation, because the rows were
		// added while the view was inactive.
		this.RootGrid.Reposition ();
		this.ScrollView.ResetPosition ();
		
		// Waits one more frame after the layout before unlocking the screen.
		yield return null;

		m_menuManager.ScreenUnlock();
		m_menuManager.ConnectingIndicatorStop();
	}
	
	/// <summary>
	/// Stores the store's product data in the shop data, then rebuilds the rows, which also ends
	/// DoLoad's wait.
	/// </summary>
	public void SetProduct(MitchiriIAB.Product[] products)
	{
		Global.Instance.User.Shop.Import (products);
		this.CreateShopItems ();
	}

	public void Maintenance()
	{
		m_menuManager.ScreenUnlock();
		m_menuManager.ConnectingIndicatorStop();
		m_nowPurchaseData = null;
		this.StartCoroutine ("DoMaintenance");
	}

    /// <summary>
    /// バージョン違い処理
    /// </summary>
    public void VersionDifference()
    {
        m_menuManager.ScreenUnlock ();
        m_menuManager.ConnectingIndicatorStop ();
        m_nowPurchaseData = null;
        StartCoroutine ("DoVerisonDifference");
    }

	/// <summary>
	/// A successful purchase opens the buy dialog for the pending gem item before that item is
	/// cleared. Because ReturnStaminaAttention is reset before Close, no return routing runs on
	/// either outcome.
	/// </summary>
	public void Purchased(bool success)
	{
		m_menuManager.ScreenUnlock();
		m_menuManager.ConnectingIndicatorStop();

		if (success) {
			// 購入成功/ダイアログ出す
			OpenDialogBuyTuna (m_nowPurchaseData);
		} else {
			m_menuManager.MessageBox (MasterErrorMessage.MessageId.ConnectionError);
		}

		this.ReturnStaminaAttention = false;
		m_nowPurchaseData = null;
		Close ();
	}

	/// <summary>
	/// isBuy_ was already set by the click, so the Close here logs "Buy" and skips the return
	/// routing.
	/// </summary>
	public void PurchaseCanceled()
	{
		m_menuManager.ScreenUnlock();
		m_menuManager.ConnectingIndicatorStop();
		m_nowPurchaseData = null;
		Close ();
	}

	private void DoMaintenance()
	{
		m_menuManager.NetworkConnectionMaintenanceHandler();
	}

    /// <summary>
    /// バージョン違い
    /// </summary>
    private void DoVerisonDifference()
    {
        m_menuManager.NetworkConnectionVersionDifferenceHandler ();
    }

	/// <summary>
	/// Shows the legal page dialog with this dialog as its previous one. It calls base.Close, so
	/// the override's return routing, list hiding and KPI logging are bypassed.
	/// </summary>
	public void OnClickSettlement()
	{
		this.DialogLaw.Url = OpenUrl.UrlSettlementPage;
		this.DialogLaw.SetType (MenuOptionLaw.Type.Settlement);	// 決済代行会社 
		this.DialogLaw.SetPrevDialog (this);
		this.DialogLaw.Open ();
		base.Close ();
	}

	public void OnClickCommercialTransaction () {
		this.DialogLaw.Url = OpenUrl.UrlCommercialTransaction;
		this.DialogLaw.SetType (MenuOptionLaw.Type.Commercial);	// 特定商取引法に基づく表示
		this.DialogLaw.SetPrevDialog (this);
		this.DialogLaw.Open ();
		base.Close ();
	}

}
