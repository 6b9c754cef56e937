/*
 * Runs the submenu dialog, which is opened and closed as a toggle and closes itself after a button
 * picks where to go next. Each navigation button runs only while the dialog is open. It records a
 * target menu and starts the close, and OnCloseFinish hands that target to Manager.NextMenuOpen
 * once the close animation ends. The shop button works differently: it first fetches the shop list
 * over the network and opens the shop dialog itself. Opening also refreshes the new marks and
 * picks the shop button's sprite.
 */
using UnityEngine;

public class MenuSubMenuOpenTypeDialogManager : MenuBaseDialog
{
	public MenuManager Manager;
	
	[SerializeField]
	private GameObject CardItemNewMark;
	
	[SerializeField]
	private GameObject TreasureNewMark;
	
	//事前ロードショップコールバックのため
	[SerializeField]
	private MenuShopDialogManager ShopDialog;
	
	[SerializeField]
	private GameObject ADButton;
	
	[SerializeField]
	private GameObject ShopButton;
	
	[SerializeField]
	private UISprite shopSprite;
	
	/// <summary>
	/// Holds the destination a button handler sets before closing. None means OnCloseFinish opens
	/// nothing further, and every open resets it to None.
	/// </summary>
	private MenuId openMenuId;
	
	public override void Open ()
	{
		// While a GemSale event runs, the shop button shows the events sprite. MakePixelPerfect
		// then resizes the sprite to fit the image just chosen.
		if (Global.Instance.EventData.IsEvent(TypeEvent.GemSale) == true) {
			shopSprite.spriteName = "submenu_btn_events";
		} else {
			shopSprite.spriteName = "submenu_btn_shop";
		}
		shopSprite.MakePixelPerfect();
		
		// A second call while the dialog is open closes it with openMenuId still None, so no other
		// menu follows.
		if (IsClose () == true) {
			SetNewMark();
			
			openMenuId = MenuId.None;
			
			base.Open ();
		} else if (IsOpen () == true) {
			base.Close ();
		}
	}
	
	// アンテールームボタン
	public void OnClickAnterRoomButton ()
	{
		if (IsOpen () == true) {
			openMenuId = MenuId.CharacterSelect;
			
			base.Close ();
		}
	}
	
	// ラボボタン(カードアイテムボタン)
	public void OnClickCardItemListButton ()
	{
		if (IsOpen () == true) {
			openMenuId = MenuId.Laboratory;
			
			base.Close ();
		}
	}
	
	// あつめにゃんこ一覧ボタン
	public void OnClickCardCollectionListButton ()
	{
		if (IsOpen () == true) {
			openMenuId = MenuId.CardLibrary;
			
			base.Close ();
		}
	}
	
	// たからばこボタン
	public void OnClickTreasureButton ()
	{
		if (IsOpen () == true) {
			openMenuId = MenuId.Treasure;
			
			base.Close ();
		}
	}
	
	// ショップボタン
	public void OnClickShopButton ()
	{
		if (IsOpen () == true) {
			// The screen stays locked until the shop list request ends. On success the shop dialog
			// opens and this dialog closes with openMenuId still None, so OnCloseFinish opens no
			// second menu.
			Manager.ScreenLock();
			Manager.ConnectingIndicatorPlay();
			// 事前にショップリスト情報を取得しておく
			SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetShopList(
				new NetworkHandleHolder<NetworkLoginManager>(
					(NetworkLoginManager manager) => {
						Manager.ScreenUnlock();
						Manager.ConnectingIndicatorStop();
						ShopDialog.KPIFrom = "SubMenu";
						ShopDialog.ReturnStaminaAttention = false;
						ShopDialog.Open();
						base.Close();
					},
					(NetworkLoginManager manager) => {
						Manager.ScreenUnlock();
						Manager.ConnectingIndicatorStop();
						Manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError,manager.RequestStatus);
					},
					(NetworkLoginManager manager) => {
						Manager.NetworkConnectionMaintenanceHandler();
					},
					(NetworkLoginManager manager) => {
						Manager.NetworkConnectionVersionDifferenceHandler();
					}
				)
			);
		}
	}
	
	// あつめにゃんこ見っけボタン
	public void OnClickAdversementButton()
	{
		if (IsOpen () == true) 
		{
			AdManager.ShowWall(AdManager.WallType.Recommend, false);
		}
	}
	
	public override void OnCloseFinish ()
	{
		base.OnCloseFinish ();
		
		if (openMenuId != MenuId.None) {
			Manager.NextMenuOpen(openMenuId);
		}
	}
	
	public override void OnOpenFinish ()
	{
		base.OnOpenFinish ();
	}
	
	//サブメニューのボタンに新規マークをつける処理 
	private void SetNewMark()
	{
		CardItemNewMark.SetActive(false);
		TreasureNewMark.SetActive(false);
		//未開封のカードアイテムをもっているかチェック
		foreach(UserCardCollectionData.Detail cd in Global.Instance.User.CardCollections.Details)
		{
			// One new card is enough to show the mark. The loop keeps going but can only turn the
			// mark on.
			if(cd.IsNew == true)
			{
				CardItemNewMark.SetActive(true);
			}			
		}
		
		// Uses the same threshold of 30 at which the treasure screen shows its open button.
		if(Global.Instance.User.RescuedNum >= 30)
		{
			TreasureNewMark.SetActive(true);
		}
	}

}
