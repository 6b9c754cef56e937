/*
 * Sends the same request as PutPostAllReceive, but to put_post_all_receive2; the reply shape adds
 * NewPostCount and PostCount. RequestPostList is declared again here, so it is a different type
 * from PutPostAllReceive.RequestPostList. An array of one cannot be passed to the other's Connect.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// 全受取

namespace NetworkHelper
{
	public class PutPostAllReceive2
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly ulong Energy;
		public readonly string EnergyChangeDate;
		public MessageDetail[] PostList;
		public readonly uint NewPostCount;
		public readonly uint PostCount;

		public class RequestPostList
		{
			public uint post_id;
		}

		/// <summary>
		/// Passes post_lis to Args unchanged, adding platform 2 and PackageUtility.version, and
		/// uses 30f.
		/// </summary>
		public static Connection Connect( ulong user_id, string api_key, string facebook_id, RequestPostList[] post_lis )
		{
			return Utility.Connect( "POST", "put_post_all_receive2", new Args( user_id, api_key, facebook_id, post_lis ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public string facebook_id;
			public RequestPostList[] post_list;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, string facebook_id, RequestPostList[] post_list )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.facebook_id = facebook_id;
				this.post_list = post_list;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
