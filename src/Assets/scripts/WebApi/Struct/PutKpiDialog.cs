/*
 * Sends a batch of dialog records to put_kpi_dialog, each DialogList carrying date, dialog_id,
 * come_id and select_id as strings. The reply shape has only Method and Status.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// KPIダイアログ計測

namespace NetworkHelper
{
	public class PutKpiDialog
	{
		public readonly string Method;
		public readonly ushort Status;

		public class DialogList
		{
			public string date;
			public string dialog_id;
			public string come_id;
			public string select_id;
		}

		public static Connection Connect( ulong user_id, string api_key, DialogList[] dialog_list )
		{
			return Utility.Connect( "POST", "put_kpi_dialog", new Args( user_id, api_key, dialog_list ), 30f, "http://app.game-server.example/crisis/" );
		}

		struct Args
		{
			public ulong user_id;
			public string api_key;
			public DialogList[] dialog_list;
			/// <summary>
			/// platform is a ushort here, where most Args use int; the assigned value is still 2.
			/// </summary>
			public ushort platform;
			public string version;

			public Args( ulong user_id, string api_key, DialogList[] dialog_list )
			{
				this.user_id = user_id;
				this.api_key = api_key;
				this.dialog_list = dialog_list;
				this.platform = 2;
				this.version = PackageUtility.version;
			}
		}
	}
}
