/*
 * Calls put_leader_cat, a method name that differs from the class name, sending the user id, key
 * and cat_id. The reply shape has only Method and Status.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// リーダーキャラ設定

namespace NetworkHelper
{
	public class PutCatLeader
	{
		public readonly string Method;
		public readonly ushort Status;

		public static Connection Connect( ulong user_id, string api_key, uint cat_id )
		{
			return Utility.Connect( "POST", "put_leader_cat", new Args( user_id, api_key, cat_id ), 30f, "http://app.game-server.example/crisis/" );
		}

		/// <summary>
		/// This Args has no platform field, so the request carries only the user id, key, cat_id
		/// and version.
		/// </summary>
		struct Args
		{
			public ulong user_id;
			public string api_key;
			public uint cat_id;
			public string version;

			public Args( ulong user_id, string api_key, uint cat_id )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.cat_id = cat_id;
				this.version = PackageUtility.version;
			}
		}
	}
}
