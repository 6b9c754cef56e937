/*
 * Calls put_cat_unlock with the user id, key and cat_id, plus platform 2 and the package version.
 * The reply shape returns CatCoin and GoldTuna. Its Args has the same fields as PutCatLeader's,
 * with platform added.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// キャラ開放

namespace NetworkHelper
{
	public class PutCatUnlock
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly ulong CatCoin;
		public readonly uint GoldTuna;

		public static Connection Connect( ulong user_id, string api_key, uint cat_id )
		{
			return Utility.Connect( "POST", "put_cat_unlock", new Args( user_id, api_key, cat_id ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public uint cat_id;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, uint cat_id )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.cat_id = cat_id;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
