/*
 * Runs the item-selection panel. Entering from either side resets the sunshine animation, loads
 * each tile's level, price and stock from the user's card items, and recomputes the coin cost of
 * the current selection. Each item click rebuilds the game's use-item list from the tiles'
 * Selected flags and recomputes the cost. If the user's coins can't cover it, the clicked tile is
 * unselected and a message is shown; otherwise the cost is written to the user's TemporaryPayment.
 * Leaving the panel stops the animation and sets TemporaryPayment back to 0.
 */
using UnityEngine;

/// <summary>
/// アイテムセレクト ボタンクリック等のコントローラクラス
/// </summary>
public class MenuMarshalingItemSelect : MonoBehaviour {
	public MenuManager Manager;
	public GameObject RootPanel;
	public MenuContentsTweener ContentsPositionTweener;
	public MenuMarshalingStep2RiseSunshine RiseSunshine;
	
	[SerializeField]
	AudioClip SeDecide;
	[SerializeField]
	AudioClip SeBack;

	/// <summary>
	/// アイテムオブジェクトの配列
	/// </summary>
	[SerializeField]
	MenuMarshalingItemSelectItemObject[] Items;

	[SerializeField]
	UILabel labelItemName;
	[SerializeField]
	UILabel labelItemDescription;
	[SerializeField]
	UILabel labelNoItem;

	/// <summary>
	/// Only selected items with zero stock add their price (see CalcItemCost), and the total is
	/// mirrored into TemporaryPayment.
	/// </summary>
	int itemCost = 0;	// 選択したアイテム全ての合計金額

	/// <summary>
	/// アイテムオブジェクトのデータ内容初期化
	/// </summary>
	public void SetupItems( ) {
		foreach( var item in Items ) {
			var detail = Global.Instance.User.CardItems.FindType( item.ItemType );
			item.Level = detail.Level;
			item.Price = detail.Price;
			// A selected item with 3 in stock shows 2, reserving the unit the selection will use;
			// unselected items and items with 0 stock show the real count.
			if( item.Selected && detail.Count > 0 ) {
				item.HaveCount = (detail.Count-1);
			}
			else {
				item.HaveCount = detail.Count;
			}
		}
	}

	/// <summary>
	/// 左から中央目へのトランねーしょん
	/// </summary>
	public void LeftIn() {
		RootPanel.SetActive( true );
		RiseSunshine.Initialize();
		SetupItems();
		CalcItemCost();
		labelItemName.gameObject.SetActive(false);
		labelItemDescription.gameObject.SetActive(false);
		labelNoItem.gameObject.SetActive(true);
		ContentsPositionTweener.LeftToCenter();
	}
	/// <summary>
	/// 中央から左へのトランねーしょん
	/// </summary>
	public void LeftOut() {
		RiseSunshine.Stop();
		Global.Instance.User.TemporaryPayment = 0;
		ContentsPositionTweener.CenterToLeft();
	}
	/// <summary>
	/// 右から中央目へのトランねーしょん
	/// </summary>
	public void RightIn() {
		RootPanel.SetActive( true );
		RiseSunshine.Initialize();
		SetupItems();
		CalcItemCost();
		labelItemName.gameObject.SetActive(false);
		labelItemDescription.gameObject.SetActive(false);
		labelNoItem.gameObject.SetActive(true);
		ContentsPositionTweener.RightToCenter();
	}
	/// <summary>
	/// 中央から右へのトランねーしょん
	/// </summary>
	public void RightOut() {
		RiseSunshine.Stop();
		Global.Instance.User.TemporaryPayment = 0;
		ContentsPositionTweener.CenterToRight();
	}
	/// <summary>
	/// 右へのトランねーしょんアニメーション終了
	/// </summary>
	public void OnFinishRightOut() {
		RootPanel.SetActive(false);
	}
	/// <summary>
	/// 右への表示トランねーしょんアニメーション終了
	/// </summary>
	public void OnFinishRightIn() {
		// Runs once the panel has finished moving in from the right. If the stored cost is above
		// the user's coins, every selection is cleared, the cost becomes 0 and the use-item list
		// is rebuilt, so the payment posted below is then 0.
		if( this.itemCost > Global.Instance.User.Coin ) {
			// 選択しているアイテム全て解除
			foreach( var item in this.Items ) {
				var detail = Global.Instance.User.CardItems.FindType( item.ItemType );
				if( item.Selected && detail.Count > 0 ) {
					// The held count is restored to the real stock first, because the Selected
					// setter does not update the count label.
					item.HaveCount = detail.Count;
				}
				item.Selected = false;
			}
			itemCost = 0;
			this.Manager.MessageBox( MasterErrorMessage.MessageId.NotEnoughCoinWithItemReset );
			SetupUseItems();
		}
		Global.Instance.User.TemporaryPayment = this.itemCost;

		RiseSunshine.Play();
	}

	/// <summary>
	/// 戻る小さなボタン クリック時
	/// </summary>
	public void OnClickBackButton() {
		TinyAudio.PlaySE (SeBack );
		Manager.NextMenuOpen( MenuId.MarshalingStageSelect );
	}
	/// <summary>
	/// 研究室ボタン クリック時
	/// </summary>
	public void OnClickLaboratoryButton() {
		TinyAudio.PlaySE (SeDecide );
		Manager.NextMenuOpen( MenuId.Laboratory );
	}

	/// <summary>
	/// アイテム合計金額算出
	/// </summary>
	void CalcItemCost( ) {
		itemCost = 0;
		foreach( var item in Items ) {
			if( item.Selected ) {
				var detail = Global.Instance.User.CardItems.FindType( item.ItemType );
				// Example: two selected items priced 100 and 50, with stock 2 and 0, give itemCost
				// 50, because the owned item costs nothing.
				if( detail.Count == 0 ) {
					itemCost += item.Price;
				}
			}
		}
	}

	/// <summary>
	/// 使用アイテムの設定
	/// </summary>
	void SetupUseItems( ) {
		// Rebuilds the list from scratch from every tile's Selected flag. Selected tiles with
		// stock show one fewer; unselected tiles show the real stock.
		Global.Instance.GameArgument.UseItem.Clear();
		foreach( var item in Items ) {
			var detail = Global.Instance.User.CardItems.FindType( item.ItemType );
			if( item.Selected ) {
				if( detail.Count > 0 ) {
					item.HaveCount = (detail.Count-1);
				}
				Global.Instance.GameArgument.UseItem.Add( item.ItemType );
			}
			else {
				item.HaveCount = detail.Count;
			}
		}
	}
	/// <summary>
	/// アイテムオブジェクト クリック時
	/// </summary>
	/// <param name="sender"></param>
	public void OnClickItemObject( MenuMarshalingItemSelectItemObject sender ) {
		// This count is taken before the rebuild, so a smaller list afterward means the click
		// removed an item.
		var useCountBefer = Global.Instance.GameArgument.UseItem.Count;
		SetupUseItems();
		Debug.Log( Global.Instance.GameArgument.UseItem.Count );
		CalcItemCost();
		if( itemCost > Global.Instance.User.Coin ) {	// アイテム合計金額がコインを上回る
			// The clicked tile is unselected and the list rebuilt so it no longer counts.
			// TemporaryPayment is left as it was on this path.
			sender.Selected = false;
			SetupUseItems();				// 使用アイテム解除
			// コインが足りませんメッセージ表示
			Manager.MessageBox( MasterErrorMessage.MessageId.NotEnoughCoin );
			return;
		}

		Global.Instance.User.TemporaryPayment = this.itemCost;
		// 今回解除してたらいったん内容を消す
		if( useCountBefer > Global.Instance.GameArgument.UseItem.Count ) {
			labelItemName.gameObject.SetActive(false);
			labelItemDescription.gameObject.SetActive(false);
			labelNoItem.gameObject.SetActive(true);
		}
		// 選択なら表示
		else {
			labelItemName.gameObject.SetActive(true);
			labelItemDescription.gameObject.SetActive(true);
			labelNoItem.gameObject.SetActive(false);
			// The name and description come from master data, looked up by the item type's integer
			// value.
			MasterCardItem.Detail detail = SingletonMonoBehaviour<MasterData>.Instance.CardItems.FindID( (int)sender.ItemType );
			labelItemName.text = detail.Name;
			labelItemDescription.text = detail.ItemText;
		}
	}
}
