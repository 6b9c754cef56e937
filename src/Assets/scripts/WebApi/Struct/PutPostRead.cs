/*
 * Calls put_post_read for one post, identified by post_type and post_id, with the user id, key and
 * Facebook id. The reply shape returns Energy, EnergyChangeDate, CatCoin, GoldTuna and the post
 * counts. It also returns ItemList, with one ItemListList per item giving ItemId, ItemLevel and
 * ItemCount, and a PostList of MessageDetail.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// メッセージ受取

namespace NetworkHelper
{
	public class PutPostRead
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly ulong Energy;
		public readonly string EnergyChangeDate;
		public readonly ulong CatCoin;
		public readonly uint GoldTuna;
		public readonly uint NewPostCount;
		public readonly uint PostCount;
		/// <summary>
		/// ItemList and PostList are writable arrays, while the scalar fields above them are
		/// readonly.
		/// </summary>
		public ItemListList[] ItemList;
		public MessageDetail[] PostList;

		public class ItemListList
		{
			public uint ItemId;
			public ushort ItemLevel;
			public uint ItemCount;
		}

		public static Connection Connect( ulong user_id, string api_key, string facebook_id, ushort post_type, uint post_id )
		{
			return Utility.Connect( "POST", "put_post_read", new Args( user_id, api_key, facebook_id, post_type, post_id ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public string facebook_id;
			public ushort post_type;
			public uint post_id;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, string facebook_id, ushort post_type, uint post_id )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.facebook_id = facebook_id;
				this.post_type = post_type;
				this.post_id = post_id;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
