/*
 * One selectable item tile. The Level, Price and HaveCount setters write their labels, and
 * Selected swaps the icon sprite, shows the frame, and plays or stops the pulse tween. The
 * HaveCount setter chooses whether the tile shows stock or price, and picks the status button
 * sprite from the current Selected value.
 */
using UnityEngine;

/// <summary>
/// アイテムセレクト 画面内で選択するアイテムごとのスクリプト
/// </summary>
public class MenuMarshalingItemSelectItemObject : MonoBehaviour {
	[SerializeField]
	UILabel labelPrice;
	[SerializeField]
	UILabel labelHaveCount;
	[SerializeField]
	UILabel labelItemLevel;
	[SerializeField]
	UISprite spriteImage;
	[SerializeField]
	GameObject selectedFrame;
	[SerializeField]
	MasterCardItem.TYPE itemType;
	[SerializeField]
	int itemLevel;
	[SerializeField]
	int itemHaveCount;
	[SerializeField]
	int itemPrice;
	[SerializeField]
	TweenScale scaleTweener;
	[SerializeField]
	GameObject HaveCountObject;
	[SerializeField]
	GameObject PriceObject;

	[SerializeField]
	UISprite StatusButtonSprite;
	string spriteBackup;
	/// <summary>
	/// Set when the count changes away from 1, so a tile whose last unit is reserved by selection
	/// (1 to 0) keeps showing its stock and the use button. Cleared when the tile is unselected.
	/// </summary>
	bool itemHaveCountLastOne = false;
	
	bool selectedState;

	[HideInInspector]
	[SerializeField]
	private string onSpriteName;
	[SerializeField]
	[HideInInspector]
	private string offSpriteName;

	public MasterCardItem.TYPE ItemType {
		get { return this.itemType; }
	}
	public bool Selected {
		get {return this.selectedState;}
		set { 
			this.selectedState = value;
			// ON
			if( this.selectedState ) {
				this.spriteImage.spriteName = this.onSpriteName;
				this.selectedFrame.SetActive(true);
				scaleTweener.ResetToBeginning();
				scaleTweener.PlayForward();
			}
			// OFF
			else {
				this.spriteImage.spriteName = this.offSpriteName;
				this.selectedFrame.SetActive(false);
				scaleTweener.enabled = false;
				this.spriteImage.gameObject.transform.localScale = Vector3.one;
				itemHaveCountLastOne = false;
			}
		}
	}
	public int Level {
		set { 
			this.itemLevel = value; 
			labelItemLevel.text = "Lv."+itemLevel;
		}
		get {return this.itemLevel; }
	}
	public int HaveCount {
		set { 
			// Example: stock 1 and selected, so the controller sets 0. The previous value was 1,
			// so the flag is set and the tile shows count 0 with the use button rather than the
			// buy price.
			if( this.itemHaveCount == 1 ) {
				itemHaveCountLastOne = true;
			}
			this.itemHaveCount = value;
			var disp = this.itemHaveCount;
			// 在庫１未満
			if( disp < 1 ) {
				if( itemHaveCountLastOne ) {
					HaveCountObject.SetActive(true);
					PriceObject.SetActive(false);
					StatusButtonSprite.spriteName = Selected? "button_blue_stop": "button_pink_use";
				}
				else {
					HaveCountObject.SetActive(false);
					PriceObject.SetActive(true);
					StatusButtonSprite.spriteName = Selected? "button_blue_stop": "button_pink_buy";
				}
			}
			else {
				HaveCountObject.SetActive(true);
				PriceObject.SetActive(false);
				StatusButtonSprite.spriteName = Selected? "button_blue_stop": "button_pink_use";
			}
			// Only the label is capped at 99; the stored count keeps its full value.
			if( disp > 99 ) { disp = 99; }
			labelHaveCount.text = disp.ToString();
		}
		get {return this.itemHaveCount;}
	}
	public int Price {
		set { 
			this.itemPrice = value; 
			labelPrice.text = this.itemPrice.ToString();
		}
		get {return this.itemPrice; }
	}

	/// <summary>
	/// 画面内で選択するアイテムオブジェクトをクリック時
	/// </summary>
	public void OnClickItemObject() {
		// The button sprite is saved before toggling because the Selected setter does not touch
		// it. Selecting shows the stop sprite; otherwise the saved name is written back.
		this.spriteBackup = StatusButtonSprite.spriteName;
		Selected = Selected? false: true;
		StatusButtonSprite.spriteName = Selected? "button_blue_stop": spriteBackup;
	}


}
