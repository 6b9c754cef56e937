/*
 * Posts pid, uuid and a Facebook id to post_login_facebook. Like PostLogin, its reply shape
 * returns UserId and ApiKey, which later calls pass back as user_id and api_key. Its Args match
 * PostLoginCheckFacebook's field for field, so only the method name and the 60f value differ.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// フェイスブックログイン（差分インストール）

namespace NetworkHelper
{
	public class PostLoginFacebook
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly uint UserId;
		public readonly string ApiKey;

		public static Connection Connect( string pid, string uuid, string facebook_id )
		{
			return Utility.Connect( "POST", "post_login_facebook", new Args( pid, uuid, facebook_id ), 60f, "http://app.game-server.example/crisis/" );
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
