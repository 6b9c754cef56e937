using UnityEngine;
using System;


public class GameServer
{
	public const string primaryHostURL = "http://app.game-server.example/crisis/";
	public const string secondaryHostURL = "http://notice.game-server.example/crisis/";
	public const string magic = "l2oikG4Sl1Jzgc32";

	public const string apiPath = "api/";

	public const ServerType serverType = ServerType.Product;

	public enum ServerType
	{
		Development = 0,
		Staging,
		Product,
	}

	public static string userAgent { get; private set; }

	public static void MakeUserAgent()
	{
		userAgent = "mitchiribowl/jp.pritazo.mitchiribowl ("
					+ SystemInfo.deviceModel + "; " + SystemInfo.processorType
					+ "; " + SystemInfo.operatingSystem + "; ja-jp)";
	}

	public class Connection
	{
		HTTP.Request request;
		string responseText_;
		byte[] responseBytes_;

		public void Connect(string method, string api, byte[] bytes, string hostURL, float timeout)
		{
			request = CreateRequest(method, api, bytes, hostURL, timeout);
		}
		public void Connect(string method, string api, string text, string hostURL, float timeout)
		{
			request = CreateRequest(method, api, null, hostURL, timeout);
			request.Text = text;
		}
		static HTTP.Request CreateRequest(string method, string api, byte[] bytes, string hostURL, float timeout)
		{
			var url = hostURL + apiPath + api + ".php";
			Debug.Log("GameServer url = " + url);

			var request = new HTTP.Request(method, url, bytes);
			if (string.IsNullOrEmpty(userAgent))
				MakeUserAgent();
			request.headers.Set("User-Agent", userAgent);
			request.timeout = timeout;

			if (method == "POST")
			{
				request.headers.Set("content-type", "application/x-www-form-urlencoded");
			}

			return request;
		}

		public void Send()
		{
			request.Send();
		}

		public bool isDone { get { return request.isDone; } }

		public string responseText { get { return request == null || request.response == null ? null : request.response.Text; } }

		public byte[] responseBytes { get { return request == null || request.response == null ? null : request.response.Bytes; } }

		public int responseStatus { get { return request == null || request.response == null ? 0 : request.response.status; } }
		public bool isValidResponse
		{
			get
			{
				return request == null || request.response == null ? false : request.response.status == 200;
			}
		}

		public System.Exception exception { get { return request.exception; } }
	}
}
