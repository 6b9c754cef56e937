/*
 * Calls put_give_energy with the user id, key, the sender's Facebook id and name, and a PostList
 * array of friend ids. The reply shape returns PresentCount and PresentUserList, with one
 * PresentUserListList per PresentUserId.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// 体力あげる

namespace NetworkHelper
{
	public class PutGiveEnergy
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly ushort PresentCount;
		public PresentUserListList[] PresentUserList;

		public class PresentUserListList
		{
			public string PresentUserId;
		}

		/// <summary>
		/// PostList is the request element type and is separate from the reply's
		/// PresentUserListList; Args keeps the caller's array reference rather than a copy.
		/// </summary>
		public class PostList
		{
			public string friend_id;
		}

		/// <summary>
		/// A null or empty post_list is passed through unchanged.
		/// </summary>
		public static Connection Connect( ulong user_id, string api_key, string facebook_id, string facebook_name, PostList[] post_list )
		{
			return Utility.Connect( "POST", "put_give_energy", new Args( user_id, api_key, facebook_id, facebook_name, post_list ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public string facebook_id;
			public string facebook_name;
			public PostList[] post_list;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, string facebook_id, string facebook_name, PostList[] post_list )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.facebook_id = facebook_id;
				this.facebook_name = facebook_name;
				this.post_list = post_list;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
