/*
 * Reports one play to put_play_result. Connect hashes five counters (score, cat_coin,
 * cat_rescued_num, kills and boss_kills), each prefixed with the API key, and logs the hashes. It
 * then sends the raw values and the hashes together in Args with 60f. The reply shape reports
 * StageUnlock and the daily mission result with its item type, id and quantity.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// リザルト送信

namespace NetworkHelper
{
	public class PutPlayResult
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly ushort StageUnlock;
		public readonly ushort DailyMissionAttainment;
		public readonly ushort DailyMissionItemType;
		public readonly uint DailyMissionItemId;
		public readonly uint DailyMissionItemQunantity;

		/// <summary>
		/// play_id, retire, win, level and stage_id are sent as given without hashing; only the
		/// five counters get a matching _h field.
		/// </summary>
		public static Connection Connect( ulong user_id, string api_key, string play_id, ushort retire, ushort win, ushort level, ushort stage_id, uint score, ulong cat_coin, uint cat_rescued_num, uint kills, uint boss_kills )
		{
			// api_key + score is string concatenation, so the hashed text is the key followed by
			// the decimal digits of the value: with key "abc" and score 1200 the input is
			// "abc1200". Changing that order or the number format changes every hash sent.
			var score_h = Utility.HashSHA1( api_key + score );
			var cat_coin_h = Utility.HashSHA1( api_key + cat_coin );
			var cat_rescued_num_h = Utility.HashSHA1( api_key + cat_rescued_num );
			var kills_h = Utility.HashSHA1( api_key + kills );
			var boss_kills_h = Utility.HashSHA1( api_key + boss_kills );

			// Writes each hash to the Unity console through Debug.Log; these lines have no effect
			// on the request.
			Debug.Log( "score_h = " + score_h );
			Debug.Log( "cat_coin_h = " + cat_coin_h );
			Debug.Log( "cat_rescued_num_h = " + cat_rescued_num_h );
			Debug.Log( "kills_h = " + kills_h );
			Debug.Log( "boss_kills_h = " + boss_kills_h );

			// The hashes must be computed before this line because the Args constructor takes them
			// as parameters. Its 17 arguments are positional, and the five hash strings share a
			// type, so swapping two of them still compiles.
			return Utility.Connect( "POST", "put_play_result", new Args( user_id, api_key, play_id, retire, win, level, stage_id, score, cat_coin, cat_rescued_num, kills, boss_kills, score_h, cat_coin_h, cat_rescued_num_h, kills_h, boss_kills_h ), 60f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public string play_id;
			public ushort retire;
			public ushort win;
			public ushort level;
			public ushort stage_id;
			public uint score;
			public ulong cat_coin;
			public uint cat_rescued_num;
			public uint kills;
			public uint boss_kills;
			public string score_h;
			public string cat_coin_h;
			public string cat_rescued_num_h;
			public string kills_h;
			public string boss_kills_h;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, string play_id, ushort retire, ushort win, ushort level, ushort stage_id, uint score, ulong cat_coin, uint cat_rescued_num, uint kills, uint boss_kills, string score_h, string cat_coin_h, string cat_rescued_num_h, string kills_h, string boss_kills_h )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.play_id = play_id;
				this.retire = retire;
				this.win = win;
				this.level = level;
				this.stage_id = stage_id;
				this.score = score;
				this.cat_coin = cat_coin;
				this.cat_rescued_num = cat_rescued_num;
				this.kills = kills;
				this.boss_kills = boss_kills;
				this.score_h = score_h;
				this.cat_coin_h = cat_coin_h;
				this.cat_rescued_num_h = cat_rescued_num_h;
				this.kills_h = kills_h;
				this.boss_kills_h = boss_kills_h;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
