/*
 * Submits a campaign code to put_campaign_code along with the user id, key, Facebook id and
 * campaign_id. The reply shape returns NewPostCount and PostCount. As in the other calls, Args
 * adds platform 2 and the package version.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// キャンペーンコード利用

namespace NetworkHelper
{
	public class PutCampaignCode
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly uint NewPostCount;
		public readonly uint PostCount;

		/// <summary>
		/// campaign_id is a ulong and campaign_code a string. Both go into Args without trimming or
		/// validation, so empty or padded codes are sent exactly as typed.
		/// </summary>
		public static Connection Connect( ulong user_id, string api_key, string facebook_id, ulong campaign_id, string campaign_code )
		{
			return Utility.Connect( "POST", "put_campaign_code", new Args( user_id, api_key, facebook_id, campaign_id, campaign_code ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public string facebook_id;
			public ulong campaign_id;
			public string campaign_code;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, string facebook_id, ulong campaign_id, string campaign_code )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.facebook_id = facebook_id;
				this.campaign_id = campaign_id;
				this.campaign_code = campaign_code;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
