/*
 * Posts pid, uuid and a Facebook id to post_logout_facebook with platform 2 and the package
 * version. The reply shape has only Method and Status, so Status is all a caller can check.
 * Connect passes 30f.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// フェイスブックログアウト（紐づけ解除）

namespace NetworkHelper
{
	public class PostLogoutFacebook
	{
		public readonly string Method;
		public readonly ushort Status;

		public static Connection Connect( string pid, string uuid, string facebook_id )
		{
			return Utility.Connect( "POST", "post_logout_facebook", new Args( pid, uuid, facebook_id ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public string pid;
			public string uuid;
			public string facebook_id;
			public int platform;
			public string version;

			public Args( string pid, string uuid, string facebook_id )
			{
				this.pid = pid;
				this.uuid = uuid;
				this.facebook_id = facebook_id;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
