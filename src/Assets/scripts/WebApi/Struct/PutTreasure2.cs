using static GameServer;

// お宝（救出したネコでカードかネコ玉）

namespace NetworkHelper
{
	public class PutTreasure2
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly ulong CatCoin;
		public readonly ushort EmissionType;
		public readonly uint EmissionCardId;
		public readonly uint EmissionCatCoin;
		public readonly ushort Complete;
		public readonly ushort CompletePage;
		public readonly ushort AllComplete;
		public readonly uint PostCount;
		public readonly uint NewPostCount;
		public readonly uint CatRescued;

		public static Connection Connect( ulong user_id, string api_key, string facebook_id )
		{
			return Utility.Connect( "POST", "put_treasure2", new Args( user_id, api_key, facebook_id ), 30f, "http://app.game-server.example/crisis/" );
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
