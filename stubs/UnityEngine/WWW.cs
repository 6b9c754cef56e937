// Engine stand-in: WWW, a real HTTP request made with HttpClient. When the setting GAME_SERVER holds a base
// URL, every request goes to that origin, keeping its path (the game server stand-in on loopback).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly HttpClient Http = new HttpClient();
		/// <summary>The URL a request really goes to: the GAME_SERVER origin when that setting is given.</summary>
		public static string GameServerUrl(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
			return server.TrimEnd('/') + u.PathAndQuery;
		}
	}

	public partial class WWW : IDisposable
	{
		readonly Task task;
		public string url { get; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
		public bool isDone => task.IsCompleted;
		public float progress => isDone ? 1f : 0f;
		public string text => System.Text.Encoding.UTF8.GetString(bytes);

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Fetch(Engine.GameServerUrl(url), postData, headers);
		}

		async Task Fetch(string target, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null) foreach (var h in headers) if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using HttpResponseMessage response = await Engine.Http.SendAsync(request).ConfigureAwait(false);
				foreach (var h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
		}

		public Texture2D texture { get { var t = new Texture2D(); t.LoadImage(bytes); return t; } }
		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
		public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
		public void Dispose() { }
	}

	public partial class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public void AddField(string name, string value) => fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value ?? ""));
		public void AddField(string name, int value) => AddField(name, value.ToString());
		public byte[] data => System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields));
	}
}
