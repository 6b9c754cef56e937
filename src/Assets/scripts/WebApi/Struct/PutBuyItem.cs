/*
 * Calls put_buy_item with the user id, key and item_id, plus platform 2 and the package version.
 * The reply shape returns CatCoin, ItemId and ItemCount.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// アイテム購入（ガチャ）

namespace NetworkHelper
{
	public class PutBuyItem
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly ulong CatCoin;
		public readonly uint ItemId;
		public readonly uint ItemCount;

		/// <summary>
		/// item_id is passed into Args unchecked, so any uint value is sent.
		/// </summary>
		public static Connection Connect( ulong user_id, string api_key, uint item_id )
		{
			return Utility.Connect( "POST", "put_buy_item", new Args( user_id, api_key, item_id ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public uint item_id;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, uint item_id )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.item_id = item_id;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
