using static GameServer;

// レシート検証

namespace NetworkHelper
{
	public class PutReceiptCheck2
	{
		public readonly string Method;
		public readonly ushort Status;

		public static Connection Connect( ulong user_id, string api_key, string purchase, string signature, string channel_id )
		{
			return Utility.Connect( "POST", "put_receipt_check2", new Args( user_id, api_key, purchase, signature, channel_id ), 60f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public uint platform;
			public string purchase;
			public string signature;
			public string channel_id;

			public Args( ulong user_id, string api_key, string purchase, string signature, string channel_id )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.purchase = purchase;
				this.platform = 2;
				this.signature = signature;
				this.channel_id = channel_id;
			}
		}
	}
}
