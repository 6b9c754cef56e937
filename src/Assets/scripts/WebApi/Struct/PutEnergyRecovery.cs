/*
 * Calls put_energy_recovery with only the user id and key, plus platform and version. The reply
 * shape returns GoldTuna together with Energy, EnergyMax and EnergyChangeDate, the same energy
 * fields GetUserData carries. Connect passes 30f.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// 体力回復

namespace NetworkHelper
{
	public class PutEnergyRecovery
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly uint GoldTuna;
		public readonly ulong Energy;
		public readonly ulong EnergyMax;
		public readonly string EnergyChangeDate;

		public static Connection Connect( ulong user_id, string api_key )
		{
			return Utility.Connect( "POST", "put_energy_recovery", new Args( user_id, api_key ), 30f, "http://app.game-server.example/crisis/" );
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
