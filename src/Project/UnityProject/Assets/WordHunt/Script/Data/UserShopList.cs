/*
 * Holds the shop catalog: gem products, from either the server shop list or a billing product
 * array, and coin products, from the server only, plus the expiry text. Each Import rebuilds its
 * arrays and gives every item its position in the source array as Id, which is what the Find
 * methods match. Details is never created here, so it must be assigned before any Import or
 * lookup.
 */
using System;
using UnityEngine; using static MitchiriIAB;

[Serializable]
public class UserShopList
{
	public Detail Details;

	public UserShopList()
	{
	}

	public void Import( NetworkHelper.GetShopList shopdata)
	{
		// The server's expiry text is stored without parsing.
		Details.ExpireDataTime = shopdata.ExpireDateTime;

		Details.GemItemList = new GemItemData[shopdata.ShopList.Length];
		int idx = 0;
		foreach (var d in shopdata.ShopList)
		{
			var t = new GemItemData();
			t.Id = idx;
			t.ProductId = d.ProductId;
			t.Quantity = (int)d.Qunantity;
			t.Discount = (int)d.Discount;
			// The SKU is the text after the last '.', so "a.b.c" gives "c"; with no dot
			// LastIndexOf returns -1, loc becomes 0 and the whole id is kept.
			int loc = d.ProductId.LastIndexOf('.') + 1;
			if (loc < 0)
				loc = 0;
			t.Sku = d.ProductId.Substring(loc);

			Debug.Log("Import GetShopList itemdata Id" + idx.ToString() + " Quantity:" + d.Qunantity.ToString() + " ProductId:" + d.ProductId + " sku:" + t.Sku);
			
			Details.GemItemList[idx] = t;

			idx++;
		}

		Details.CoinItemList = new CoinItemData[shopdata.CoinShopList.Length];

		idx = 0;
		foreach (var d in shopdata.CoinShopList)
		{
			var t = new CoinItemData();
			t.Id = idx;
			t.ProductId = d.ProductId;
			t.Quantity = (int)d.Qunantity;
			t.Price = (int)d.Price;
			t.ProductName = d.ProductName;
			t.Discount = (int)d.Discount;
			Details.CoinItemList[idx] = t;
			idx++;
		}
	}

	public void Import(Product[] products)
	{
		if (products == null)
		{
			// A null product array empties the gem list; the coin list is left unchanged here and
			// in the normal path.
			Details.GemItemList = new GemItemData[0];
			return;
		}

		Details.GemItemList = new GemItemData[products.Length];
		int idx = 0;
		foreach (var d in products)
		{
			var t = new GemItemData();
			t.Id = idx;
			t.ProductId = d.id;
			t.Quantity = d.quantity;

			int loc = d.id.LastIndexOf('.') + 1;
			if (loc < 0)
				loc = 0;
			t.Sku = d.id.Substring(loc);
			t.ProductName = d.title;
			t.Price = d.price;
			t.Discount = d.discount;
			
			Debug.Log("Import MitanexIAB itemdata Id" + idx.ToString() + " Price:" + d.price + " ProductId:" + d.id + " sku:" + t.Sku + " discount:" + t.Discount.ToString());


			Details.GemItemList[idx] = t;

			idx++;
		}
	}

	/**
	 * 指定のコイン購入データを取得する
	 * @param id	購入データを特定するID
	 * @return		コイン購入データ
	 */
	public CoinItemData FindCoinDataById(int id)
	{
		// Linear search that returns null when no item has the id; CoinItemList must be non-null,
		// so the server Import has to run first.
		foreach (var d in Details.CoinItemList)
		{
			if (d.Id == id)
				return d;
		}
		return null;
	}

	/**
	 * 指定のジェム購入データを取得する
	 * @param id	購入データを特定するID
	 * @return		ジェム購入データ
	 */
	public GemItemData FindGemDataById(int id)
	{
		// Same as the coin search, over GemItemList.
		foreach (var d in Details.GemItemList)
		{
			if (d.Id == id)
				return d;
		}
		return null;
	}

	[Serializable]
	public class GemItemData
	{
		public int Id;
		public string ProductId;
		public string ProductName;
		public string Sku;
		/// <summary>
		/// Set only by the product-array Import; the server shop import leaves Price and
		/// ProductName null.
		/// </summary>
		public string Price;
		public int Quantity;
		public int Discount;
	}

	[Serializable]
	public class CoinItemData
	{
		public int Id;	//コインアイテムのリストID
		public uint ProductId;	//アイテムID
		public string ProductName;//プロダクト名
		public int Price;
		public int Quantity;	//リソースの個数
		public int Discount;	//割引率
	}

	[Serializable]
	public class Detail
	{
		public string ExpireDataTime;

		public GemItemData[] GemItemList;

		public CoinItemData[] CoinItemList;
	}

}
