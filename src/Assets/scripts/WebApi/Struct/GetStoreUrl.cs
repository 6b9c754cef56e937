/*
 * Asks the server's get_store_url method for StoreUrl. The request carries no user id or key, only
 * platform and version.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// ストアURL取得

namespace NetworkHelper
{
	public class GetStoreUrl
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly string StoreUrl;

		public static Connection Connect()
		{
			return Utility.Connect( "POST", "get_store_url", new Args( 2, PackageUtility.version ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public int platform;
			public string version;

			/// <summary>
			/// Unlike the other Args constructors, this one takes platform and version as
			/// parameters; Connect passes 2 and PackageUtility.version.
			/// </summary>
			public Args( int platform, string version )
			{
				this.platform = platform;
				this.version = version;
			}
		}
	}
}
