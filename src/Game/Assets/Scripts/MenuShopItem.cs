/*
 * One row of the shop list. Its property setters write straight to labels and switch child objects
 * on or off, changing the layout between coin and gem (Tuna) items. The PriceText and Discount
 * setters branch on the stored item type, so Type must be assigned before them, and Id must be set
 * before SetupFinal picks the icon sprite. SetButtonBuy turns the buy button on, or grays it out.
 */
using System;
using UnityEngine;

public class MenuShopItem : MonoBehaviour
{
	public enum ItemType {
		Tuna,
		Coin,
		NUMMAX
	}

	private MenuShopItem.ItemType itemType;
	
	[SerializeField]
	private UILabel labelItemName;
	
	[SerializeField]
	private UILabel labelQuantity;

	[SerializeField]
	private UILabel labelPriceTuna;

	[SerializeField]
	private UILabel labelPriceCoin;

	[SerializeField]
	private GameObject discountMark;
	
	[SerializeField]
	private UILabel labelDiscount;
	
	[SerializeField]
	private UISprite spriteIcon;	// 商品アイコン
	
	[SerializeField]
	private GameObject priceTunaIcon;	// マグロのアイコン、金額の左側に設置する
	
	[SerializeField]
	private GameObject buttonBuy;	// 購入ボタン
	
	[SerializeField]
	private GameObject rootIconCoin;
	
	[SerializeField]
	private GameObject rootIconTuna;

	[SerializeField]
	private GameObject rootPriceIconTuna;

	private int id;

	/// <summary>
	/// Tuna shows the tuna icon root and hides the coin icon and both price tuna icons; any other
	/// type does the reverse.
	/// </summary>
	public MenuShopItem.ItemType Type
	{
		set
		{
			this.itemType = value;
			if (this.itemType == MenuShopItem.ItemType.Tuna) {
				this.priceTunaIcon.SetActive (false);
				this.rootIconCoin.SetActive (false);
				this.rootIconTuna.SetActive (true);
				this.rootPriceIconTuna.SetActive(false);
			}
			else {
				this.priceTunaIcon.SetActive (true);
				this.rootIconCoin.SetActive (true);
				this.rootIconTuna.SetActive (false);
				this.rootPriceIconTuna.SetActive(true);
			}
		}
		get{ return this.itemType; }
	}

	/// <summary>
	/// Drops everything from the last space on: "Gold Tuna 10" becomes "Gold Tuna". A name with no
	/// space, or whose only space is at index 0, stays whole, and null is written unchanged.
	/// </summary>
	public string ItemName {
		set{
			string itemName = value;
			if(itemName != null){
				int index = itemName.LastIndexOf(" ");
				if(index > 0){
					itemName = itemName.Substring(0,index);
				}
			}
			this.labelItemName.text = itemName;
		}
	}

	public int Quantity {
		set{this.labelQuantity.text = "×" + value.ToString();}
	}
	
	/// <summary>
	/// Coin prices show as "×" plus the text next to the tuna price icon; gem prices show the text
	/// as given.
	/// </summary>
	public string PriceText {
		set{
			if (this.itemType == ItemType.Coin) {
				rootPriceIconTuna.SetActive(true);
				labelPriceTuna.gameObject.SetActive (false);
				labelPriceCoin.gameObject.SetActive (true);
				this.labelPriceCoin.text = "×" + value.ToString ();
			}
			else {
				rootPriceIconTuna.SetActive(false);
				labelPriceTuna.gameObject.SetActive (true);
				labelPriceCoin.gameObject.SetActive (false);
				this.labelPriceTuna.text = value.ToString ();
			}
		}
	}

	public int Id {
		set{this.id = value;}
		get { return this.id;}
	}

	/// <summary>
	/// 0 hides the discount mark. Any other value shows the number with a unit suffix, 個 for tuna
	/// and 枚 for coin.
	/// </summary>
	public int Discount {
		set{
			if (value == 0) {
				this.discountMark.SetActive(false);
			}
			else {
				this.discountMark.SetActive (true);
				string dis = value.ToString ();
				if (itemType == ItemType.Tuna) {
					dis += "個";
				}
				else {
					dis += "枚";
				}
				this.labelDiscount.text = dis;
			}
		}
	}

	public void SetupFinal()
	{
		this.SetSpriteIcon ();
	}

	/// <summary>
	/// Id is clamped to 0..3 and written as one digit. Coin Id 5 gives "shop_icon_volume13", tuna
	/// Id 2 gives "shop_icon_volume02", and a negative Id uses 0.
	/// </summary>
	private void SetSpriteIcon()
	{
		int iconNum = Mathf.Clamp (this.Id, 0, 3);
		if (itemType == ItemType.Coin) {
			// コイン
			this.spriteIcon.spriteName = "shop_icon_volume1" + iconNum.ToString("D1");
		}
		else {
			// マグロ
			this.spriteIcon.spriteName = "shop_icon_volume0" + iconNum.ToString("D1");
		}
	}
	

	/// <summary>
	/// Disabling the collider stops clicks on the button; the sprite swap only changes its look.
	/// </summary>
	public void SetButtonBuy (bool enableBuy)
	{
		GameObject buttonBuyObj = buttonBuy as GameObject;
		Collider collider = buttonBuyObj.GetComponent<Collider> ();
		UISprite buttonSprite = buttonBuyObj.GetComponent<UISprite> ();
		if (enableBuy) {
			collider.enabled = true;
			buttonSprite.spriteName = "button_orange";
		} else {
			collider.enabled = false;
			buttonSprite.spriteName = "button_gray";
		}
	}
}
