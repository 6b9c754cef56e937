/*
 * Sends an array of friend entries to put_facebook_invite, along with the user id, key and the
 * sender's Facebook id. The reply shape returns NewPostCount and PostCount.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// フェイスブックフレンド招待

namespace NetworkHelper
{
	public class PutFacebookInvite
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly uint NewPostCount;
		public readonly uint PostCount;

		/// <summary>
		/// Each InviteList holds one friend_id. Because InviteList is a class, Args stores the
		/// caller's array reference, not a copy.
		/// </summary>
		public class InviteList
		{
			public string friend_id;
		}

		public static Connection Connect( ulong user_id, string api_key, string facebook_id, InviteList[] invite_list )
		{
			return Utility.Connect( "POST", "put_facebook_invite", new Args( user_id, api_key, facebook_id, invite_list ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public string facebook_id;
			public InviteList[] invite_list;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, string facebook_id, InviteList[] invite_list )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.facebook_id = facebook_id;
				this.invite_list = invite_list;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
