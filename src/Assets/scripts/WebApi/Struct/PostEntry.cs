/*
 * Sends pid and uuid to post_entry with platform 2 and the package version; the reply shape holds
 * only Method and Status. It needs no user id or API key.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// エントリー

namespace NetworkHelper
{
	public class PostEntry
	{
		public readonly string Method;
		public readonly ushort Status;

		public static Connection Connect( string pid, string uuid )
		{
			return Utility.Connect( "POST", "post_entry", new Args( pid, uuid ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public string pid;
			public string uuid;
			public int platform;
			public string version;

			public Args( string pid, string uuid )
			{
				this.pid = pid;
				this.uuid = uuid;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
