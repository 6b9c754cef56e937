/*
 * Sends the same request as PutPostDelete, but to put_post_delete2; the reply shape adds
 * NewPostCount and PostCount to PostList. The Args struct is identical to PutPostDelete's, so only
 * the method name string and the reply fields separate the two.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// メッセージ削除

namespace NetworkHelper
{
	public class PutPostDelete2
	{
		public readonly string Method;
		public readonly ushort Status;
		public MessageDetail[] PostList;
		public readonly uint NewPostCount;
		public readonly uint PostCount;

		/// <summary>
		/// Any change to the request shape has to be made in both PutPostDelete classes, since each
		/// declares its own Args.
		/// </summary>
		public static Connection Connect( ulong user_id, string api_key, string facebook_id, ushort post_type, uint post_id )
		{
			return Utility.Connect( "POST", "put_post_delete2", new Args( user_id, api_key, facebook_id, post_type, post_id ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public string facebook_id;
			public ushort post_type;
			public uint post_id;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, string facebook_id, ushort post_type, uint post_id )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.facebook_id = facebook_id;
				this.post_type = post_type;
				this.post_id = post_id;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
