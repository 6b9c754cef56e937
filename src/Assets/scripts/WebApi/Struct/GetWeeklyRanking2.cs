/*
 * A variant of GetWeeklyRanking that calls get_weekly_ranking2 with the same four arguments. Its
 * reply shape adds NewPostCount and PostCount to Reward and Ranking. RewardItem and RankingList
 * are declared again here, so they are distinct types from those in GetWeeklyRanking, and values
 * cannot be assigned across without copying.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// 週間ランキング

namespace NetworkHelper
{
	public class GetWeeklyRanking2
	{
		public readonly string Method;
		public readonly ushort Status;
		public RewardItem[] Reward;
		public RankingList[] Ranking;
		public readonly uint NewPostCount;
		public readonly uint PostCount;

		public class RewardItem
		{
			public ushort ItemType;
			public uint ItemId;
			public uint ItemQunantity;
		}

		public class RankingList
		{
			public ushort Rank;
			public string FacebookId;
			public string UserName;
			public string PictureUrl;
			public ushort Level;
			public ushort StageId;
			public uint Score;
			public uint LeaderCat;
		}

		public static Connection Connect( ulong user_id, string api_key, string facebook_id, string access_token )
		{
			// Differs from GetWeeklyRanking.Connect only in the method name string.
			return Utility.Connect( "POST", "get_weekly_ranking2", new Args( user_id, api_key, facebook_id, access_token ), 60f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public string facebook_id;
			public string access_token;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, string facebook_id, string access_token )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.facebook_id = facebook_id;
				this.access_token = access_token;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
