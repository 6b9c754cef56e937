using static GameServer;

// シェア

namespace NetworkHelper
{
	public class PutShare
	{
		public readonly string Method;
		public readonly ushort Status;
		public readonly uint NewPostCount;
		public readonly uint PostCount;
		public readonly ushort SendMessage;

		public static Connection Connect( ulong user_id, string api_key, ushort level, ushort sns, string facebook_id )
		{
			return Utility.Connect( "POST", "put_share", new Args( user_id, api_key, level, sns, facebook_id ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public ushort level;
			public ushort sns;
			public string facebook_id;
			public int platform;
			public string version;

			public Args( ulong user_id, string api_key, ushort level, ushort sns, string facebook_id )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.level = level;
				this.sns = sns;
				this.facebook_id = facebook_id;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
