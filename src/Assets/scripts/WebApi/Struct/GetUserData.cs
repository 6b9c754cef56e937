/*
 * Fetches one user's account summary from get_user_data: currency counts, energy with its maximum
 * and change date, play statistics, post counts and codes. Connect packs the user id, key and
 * Facebook id, with the fixed platform and version, into Args. It passes them to Utility.Connect
 * with 60f rather than 30f.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// ユーザー情報取得

namespace NetworkHelper
{
	public class GetUserData
	{
		/// <summary>
		/// These readonly fields are never assigned in this class, so they keep default values
		/// unless something outside fills them.
		/// </summary>
		public readonly string Method;
		public readonly ushort Status;
		public readonly ulong CatCoin;
		public readonly uint GoldTuna;
		public readonly ulong Energy;
		public readonly ulong EnergyMax;
		/// <summary>
		/// EnergyChangeDate is kept as a string, so any date parsing is left to the caller.
		/// </summary>
		public readonly string EnergyChangeDate;
		public readonly string InviteCode;
		public readonly uint HighScore;
		public readonly uint ShootMax;
		public readonly uint ShootTotal;
		public readonly uint PlayTotal;
		public readonly uint LightYearMax;
		public readonly uint CatRescuedNum;
		public readonly uint NewPostCount;
		public readonly uint PostCount;
		public readonly string InquiryCode;
		public readonly string RankingEnd;

		/// <summary>
		/// All three arguments are copied into Args unchanged; nothing here checks facebook_id for
		/// null or empty.
		/// </summary>
		public static Connection Connect( ulong user_id, string api_key, string facebook_id )
		{
			return Utility.Connect( "POST", "get_user_data", new Args( user_id, api_key, facebook_id ), 60f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public string facebook_id;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, string facebook_id )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.facebook_id = facebook_id;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
