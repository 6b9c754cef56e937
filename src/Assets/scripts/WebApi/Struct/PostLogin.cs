/*
 * Sends pid and uuid to post_login. The reply shape carries UserId and ApiKey, which user-bound
 * calls such as GetUserData take as user_id and api_key, plus daily mission fields.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// ログイン（ユーザー登録）

namespace NetworkHelper
{
	public class PostLogin
	{
		public readonly string Method;
		public readonly ushort Status;
		/// <summary>
		/// UserId is a uint, while each Connect here takes user_id as a ulong, so it widens without
		/// a cast.
		/// </summary>
		public readonly uint UserId;
		public readonly string ApiKey;
		public readonly string DailyMission;
		public readonly ushort DailyMissionProgress;

		public static Connection Connect( string pid, string uuid )
		{
			return Utility.Connect( "POST", "post_login", new Args( pid, uuid ), 60f, "http://app.game-server.example/crisis/" );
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
