using System;
using UnityEngine;
using System.Collections.Generic;

public class KPIHelper
{
	private const string db_ = "aKrh68M96GNv6LxZ";
	private const string table_ = "brZQBL3FgNqJ";

	private const string date_ = "QGThLsJ9UUv5";
	private const string role_ = "ps9gPbYv2Gum";
	private const string result_ = "GsqeXNpM5Pof";
	private const string from_ = "MPHYArij7CiC";

	static SqliteDatabase database = new SqliteDatabase(db_);
	static KPIHelperObject helperObject;

	static KPIHelper()
	{
		var instanceGameObject = new GameObject();
		helperObject = instanceGameObject.AddComponent<KPIHelperObject>();
		instanceGameObject.name = helperObject.GetType().ToString();
		GameObject.DontDestroyOnLoad( instanceGameObject );
		helperObject.onFinish += Sent;
	}

	public static void AddDialog(string role, string result, string from)
	{
		string query = "REPLACE INTO "+table_+"("+date_+", "+role_+", "+result_+", "+from_+") VALUES('" + MakeDate() + "', '" + Escape(role) + "', '" + Escape(result) + "', '" + Escape(from) +"')";

		database.ExecuteNonQuery(query);
	}

	public static void Send()
	{
		string query = "SELECT * FROM "+table_;
		DataTable data = database.ExecuteQuery(query);
		if (data.Rows.Count > 0)
		{
			List<DialogData> list = new List<DialogData>();
			foreach (DataRow row in data.Rows)
			{
				list.Add(new DialogData(row[date_].ToString(), row[role_].ToString(), row[result_].ToString(), row[from_].ToString()));
			}
			helperObject.Send( list.ToArray() );
		}
	}

	static string MakeDate()
	{
		DateTime time = DateTime.Now;
		return time.Year.ToString("D4") + "-" + time.Month.ToString("D2") + "-" + time.Day.ToString("D2") + " " + time.Hour.ToString("D2") + ":" + time.Minute.ToString("D2") + ":" + time.Second.ToString("D2");
	}

	static string Escape(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}

	static void Remove(string date)
	{
		string query = "DELETE FROM "+table_+" WHERE "+date_+"='"+Escape(date)+"'";
		database.ExecuteNonQuery(query);
	}

	static void Sent(DialogData[] data)
	{
		foreach (DialogData d in data)
		{
			Remove(d.date);
		}
	}

	public class DialogData
	{
		public string date;
		public string role;
		public string result;
		public string from;
		public DialogData(string date, string role, string result, string from)
		{
			this.date = date;
			this.role = role;
			this.result = result;
			this.from = from;
		}
	}
}

public class KPIHelperObject : MonoBehaviour
{
	bool processing = false;

	public event Action<KPIHelper.DialogData[]> onFinish;

	public void Send(KPIHelper.DialogData[] data)
	{
		if (!processing)
		{
			StartCoroutine("DoSend", data);
		}
	}

	System.Collections.IEnumerator DoSend(KPIHelper.DialogData[] data)
	{
		processing = true;

		var connection = NetworkHelper.PutKpiDialog.Connect(
			NetworkLoginManager.Instance.UserId,
			NetworkLoginManager.Instance.ApiKey,
			PackingDate(data)
		);
		while (!connection.isDone)
			yield return null;

		if (connection.isValidResponse)
		{
			var network = NetworkHelper.Utility.UnpackResponse<NetworkHelper.PutKpiDialog>(connection);
			if (network.Status == 0)
			{
				if (onFinish != null)
				{
					onFinish(data);
				}
			}
		}
		processing = false;
	}

	NetworkHelper.PutKpiDialog.DialogList[] PackingDate(KPIHelper.DialogData[] data)
	{
		NetworkHelper.PutKpiDialog.DialogList[] list = new NetworkHelper.PutKpiDialog.DialogList[data.Length];
		for (int i = 0; i < data.Length; ++i)
		{
			list[i] = new NetworkHelper.PutKpiDialog.DialogList();
			list[i].date = data[i].date.Substring(0, 10);
			list[i].dialog_id = data[i].role;
			list[i].come_id = data[i].from;
			list[i].select_id = data[i].result;
		}
		return list;
	}
}
