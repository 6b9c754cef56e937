/*
 * Calls put_login_bonus with just the user id and key, plus platform and version. The reply shape
 * returns LoginTable, whose LoginTableList entries hold Days, RewardType, RewardId and
 * RewardCount. It also returns the scalars LoginLap, LoginDays, BonusReceive, BonusType, BonusItem
 * and BonusCount.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// ログインボーナス

namespace NetworkHelper
{
	public class PutLoginBonus
	{
		public readonly string Method;
		public readonly ushort Status;
		public LoginTableList[] LoginTable;
		public readonly ushort LoginLap;
		public readonly ushort LoginDays;
		public readonly ushort BonusReceive;
		public readonly ushort BonusType;
		/// <summary>
		/// BonusItem is a ulong, matching LoginTableList.RewardId rather than the uint item ids
		/// used in other calls.
		/// </summary>
		public readonly ulong BonusItem;
		public readonly ushort BonusCount;

		public class LoginTableList
		{
			public ushort Days;
			public ushort RewardType;
			public ulong RewardId;
			public ushort RewardCount;
		}

		public static Connection Connect( ulong user_id, string api_key )
		{
			return Utility.Connect( "POST", "put_login_bonus", new Args( user_id, api_key ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
