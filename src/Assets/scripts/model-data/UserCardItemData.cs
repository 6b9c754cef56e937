/*
 * Holds the player's card items as loaded from the network, each pointing at a master card item by
 * id. Both Import overloads replace the whole list with fresh entries. Price and FindType resolve
 * entries through MasterData's card item table, and Count reports how many entries have a level
 * above 0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UserCardItemData
{
	#region static
	[System.Serializable]
	public class Detail
	{
		public int MasterCardItemId;
		public int Level;
		public int Count;	

		public Detail()
		{
			Level = 0;
		}

		public int Price
		{
			get
			{
				MasterCardItem.Detail data = SingletonMonoBehaviour<MasterData>.Instance.CardItems.FindID(MasterCardItemId);
				return data.Price;
			}
		}
	}
	#endregion

	#region member
	public List<Detail> Details;
	#endregion

	#region methods
	public UserCardItemData()
	{

	}

	/// <summary>
	/// 指定のアイテムオブジェクトを取得する
	/// </summary>
	public Detail FindType(MasterCardItem.TYPE type)
	{
		foreach (Detail work_detail in Details)
		{
			MasterCardItem.Detail master_item = SingletonMonoBehaviour<MasterData>.Instance.CardItems.FindID(work_detail.MasterCardItemId);

			// Returns the first entry whose master item id equals the enum value, or null when
			// none matches.
			if (master_item.ID == (int)type)
			{
				return work_detail;
			}
		}

		return null;
	}

	[System.Obsolete("This member variable is no longer used. It will be removed at a later date")]
	/// <summary>
	/// まだ見ていないアイテムがあれば、TRUEを返す
	/// </summary>
	public bool IsNew()
	{
		// Always returns false, whatever Details holds.
		return false;
	}
	#endregion


	#region properties
	/// <summary>
	/// 所持しているカードアイテムの数
	/// </summary>
	public int Count
	{
		get
		{
			int work_count = 0;
			foreach (Detail work_detail in Details)
			{
				// Entries at level 0, the constructor default, are not counted, and their Count
				// field plays no part here.
				if (work_detail.Level > 0)
				{
					work_count++;
				}
			}
			return work_count;
		}
	}
	#endregion

	#region import
	/// <summary>
	/// 取得したユーザーデータをインポートする
	/// </summary>
	public void Import(NetworkHelper.GetItemList item_list)
	{
		Debug.Log("Item Total Count:" + item_list.ItemList.Length);

		// A new list replaces any previous one, so entries missing from the response disappear.
		Details = new List<Detail>();

		foreach (var item in item_list.ItemList)
		{
			Detail work_detail = new Detail();
			work_detail.MasterCardItemId = (int)item.ItemId;
			work_detail.Level = item.ItemLevel;
			work_detail.Count = (int)item.ItemCount;
			Details.Add(work_detail);
		}
	}

	/// <summary>
	/// 戦闘後の更新データをインポートする
	/// </summary>
	public void Import(NetworkHelper.PutPostRead item_list)
	{
		Debug.Log("Item Total Count:" + item_list.ItemList.Length);

		// Same mapping as the item-list import, fed from the post-battle response.
		Details = new List<Detail>();

		foreach (var item in item_list.ItemList)
		{
			Detail work_detail = new Detail();
			work_detail.MasterCardItemId = (int)item.ItemId;
			work_detail.Level = item.ItemLevel;
			work_detail.Count = (int)item.ItemCount;
			Details.Add(work_detail);
		}
	}
	#endregion
}
