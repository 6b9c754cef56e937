using static GameServer;

// ツナ缶でネコ玉購入

namespace NetworkHelper
{
	public class PutTunaLiquidate
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly ulong CatCoin;
		public readonly uint GoldTuna;

		public static Connection Connect( ulong user_id, string api_key, uint product_id )
		{
			return Utility.Connect( "POST", "put_tuna_liquidate", new Args( user_id, api_key, product_id ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public uint product_id;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, uint product_id )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.product_id = product_id;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
