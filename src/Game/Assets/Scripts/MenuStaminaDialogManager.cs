/*
 * Stamina dialog. While active, Update rewrites the current stamina (shown clamped to 0–99) and
 * the time left until recovery on every frame. Open and Close show and hide the stamina ad banner.
 * The recovery button passes control to the recovery dialog on DialogAttention. OpenShopDialog
 * fetches the shop list from the server and, on success, moves the menu to Home, builds and opens
 * the shop dialog, and closes this one.
 */
using System;
using UnityEngine;

public class MenuStaminaDialogManager : MenuBaseDialog {

	public UILabel LabelStaminaNow;
	public UILabel LabelStaminaMax;
	public UILabel LabelRemainTime;
	public UILabel LabelMaxRecoveryButton;
	
	[SerializeField]
	private GameObject RecoveryButton;

	[SerializeField]
	private GameObject DialogAttention;

	[SerializeField]
	private MenuShopDialogManager ShopDialog = null;

	[SerializeField]
	MenuManager Manager = null;

	private bool NowRecoveryOff;

	private void SetLabelString()
	{
		this.LabelStaminaNow.text = Mathf.Clamp (Global.Instance.User.Stamina.Value, 0, 99).ToString ();
		// In the label text, bracketed hex codes set the text color and [-] ends it.
		this.LabelRemainTime.text = "[000000]あと" + Global.Instance.User.Stamina.RecoveryRemainTimeToString() +"で" + Environment.NewLine  + "[FF0000]行動力[-]が1つ" + Environment.NewLine  + "回復するにゃ！[-]";
	}

	public override void Open ()
	{
		base.Open ();
		LabelStaminaMax.text = 5.ToString();
		this.SetLabelString ();

		AdManager.ShowBanner( AdManager.BannerType.Stamina );
	}

	public override void Close()
	{
		AdManager.HideBanner( AdManager.BannerType.Stamina );

		base.Close ();
	}
	
	void Update()
	{
		this.SetLabelString ();
	}

	public void OnClickButtonRecoveryStamina()
	{
		// If DialogAttention has no recovery dialog component, nothing happens and this dialog
		// stays open.
		MenuRecoveryStaminaDialogManager dlg = this.DialogAttention.GetComponent<MenuRecoveryStaminaDialogManager>();
		if( dlg != null )
		{
			dlg.InitializeDialog(MenuRecoveryStaminaDialogManager.Type.shopforgem, MenuRecoveryStaminaDialogManager.From.stamina, 5, 5);
			dlg.Open();
			Close();
		}
	}

	public void OpenShopDialog()
	{
		Manager.ScreenLock( );
		Manager.ConnectingIndicatorPlay( );
		NetworkLoginManager.Instance.GetShopList(new NetworkHandleHolder<NetworkLoginManager>
		(
			handler: manager => 
			{
				Manager.ScreenUnlock( );
				Manager.ConnectingIndicatorStop( );
				// メニュー画面へ遷移しておいて、ダイアログを出す
				Manager.NextMenuOpen( MenuId.Home);

				// Rows are built before Open. The shop's Open then clears m_activeItem, so its
				// load step still waits for the next rebuild.
				ShopDialog.CreateShopItems();
				ShopDialog.Open();
				Close();
			},
			handlerNG: manager => 
			{
				// On error this dialog closes before the screen is unlocked and the message box is
				// shown.
				Close();
				Manager.ScreenUnlock( );
				Manager.ConnectingIndicatorStop( );
				Manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, manager.RequestStatus);
			},
			handlerMaintenance: manager =>
			{
				Manager.NetworkConnectionMaintenanceHandler();
			},
            handlerVersionDifference: manager =>
            {
                Close();
                Manager.NetworkConnectionVersionDifferenceHandler();
            }
        ));
	}
	
	
}
