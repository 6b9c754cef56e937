/*
 * Shows a purchase confirmation with a quantity and an icon, and on closing can send the player
 * back to the screen that opened the shop. Other dialogs set ReturnStaminaAttention and
 * returnType_ before this closes. Close then runs the matching follow-up: it reopens the stamina
 * recovery dialog, repops characters, or retries the item level-up. It resets both values before
 * the base close.
 */
using System;
using UnityEngine;

/// <summary>
/// メニューの購入確認ここで購入する。
/// </summary>
public class MenuShopBuyManager : MenuBaseDialog {

	public enum ReturnType {
		
		none = 0,
		stamina,
		gamestart,
		catunlock,
		itemlevelup,
	}

	[SerializeField]
	MenuRecoveryStaminaDialogManager recoveryStaminaDialogManager_;

	[SerializeField]
	MenuLaboratoryManager menuLaboratoryManager_;

	[SerializeField]
	MenuCharaSelectManager menuCharaSelectManager_;

	//個数設定
	[SerializeField]
	private UILabel	quantity_;

	[SerializeField]
	private UISprite icon_;

	//アクセス
	public	bool	ReturnStaminaAttention  {private get; set;}
	/// <summary>
	/// Only read in Close, and only while ReturnStaminaAttention is true; none matches no case, so
	/// there is no follow-up.
	/// </summary>
	public	ReturnType returnType_ 	  		{private get; set;}

	// Use this for initialization
	void Start () {
		ReturnStaminaAttention = false;
		returnType_ = ReturnType.none;
	}

	// Update is called once per frame
	void Update () {
	
	}

	public override void Open()
	{
		base.Open();
	}

	public override void Close()
	{
		if (ReturnStaminaAttention) {
			switch (returnType_) {
			case ReturnType.stamina:
				{
					// InitializeDialog must come before Open, because the recovery dialog's Open
					// builds its text from the type, source, price and recovery set here; price
					// and recovery are both 5.
					recoveryStaminaDialogManager_.InitializeDialog(MenuRecoveryStaminaDialogManager.Type.shopforgem, MenuRecoveryStaminaDialogManager.From.stamina, 5, 5);
					recoveryStaminaDialogManager_.Open();
					break;
				}
			case ReturnType.gamestart:
				{
					recoveryStaminaDialogManager_.InitializeDialog(MenuRecoveryStaminaDialogManager.Type.shopforgem, MenuRecoveryStaminaDialogManager.From.gamestart, 5, 5);
					recoveryStaminaDialogManager_.Open();
					break;
				}
			case ReturnType.catunlock:
				{
					menuCharaSelectManager_.CharacterRepop();
					break;
				}
			case ReturnType.itemlevelup:
				{
					menuLaboratoryManager_.OnButtonLevelup();
					break;
				}
			}
		}
		// Reset on every close so that a later close, with nothing set, does not repeat the
		// previous follow-up.
		ReturnStaminaAttention = false;
		returnType_ = ReturnType.none;

		base.Close();
	}

	public void Initialize(int quantity, string spritename){
		// The count is shown as plain decimal text, for example 12 becomes "12".
		quantity_.text = quantity.ToString();
		icon_.spriteName = spritename;
	}
}	
