/*
 * Requests one user's stage list from the server's get_stage_list method. The reply shape holds
 * StageList, with one StageListList entry per stage giving its Level, StageId, Unlock, Clear and
 * Score values.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// ステージ取得

namespace NetworkHelper
{
	public class GetStageList
	{
		public readonly string Method;
		public readonly ushort Status;
		public StageListList[] StageList;

		public class StageListList
		{
			public ushort Level;
			public ushort StageId;
			public ushort Unlock;
			public ushort Clear;
			public uint Score;
		}

		/// <summary>
		/// Builds Args from the user id and key, hands the "POST" verb, the method name, Args, 30f
		/// and the shared base address to Utility.Connect, and returns its Connection unchanged.
		/// </summary>
		public static Connection Connect( ulong user_id, string api_key )
		{
			return Utility.Connect( "POST", "get_stage_list", new Args( user_id, api_key ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public int platform;
			public string version;

			/// <summary>
			/// Platform is fixed at 2 and version comes from PackageUtility.version, so callers
			/// supply only the user id and key.
			/// </summary>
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
