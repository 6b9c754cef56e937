// Stands in for the UnityHTTP library (namespace HTTP): a request sent for real with HttpClient on a worker
// thread while the game polls isDone from a coroutine. When the setting GAME_SERVER holds a base URL, the
// request goes to that origin, keeping its path.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace HTTP
{
	public class Headers
	{
		readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public void Set(string name, string value) { values[name] = value; }

		internal IEnumerable<KeyValuePair<string, string>> All => values;
	}

	public class Response
	{
		public int status;
		public byte[] Bytes;
		public string Text => Bytes == null ? null : Encoding.UTF8.GetString(Bytes);
	}

	public class Request
	{
		static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

		public string method;
		public string url;
		public byte[] bytes;
		public Headers headers = new Headers();
		public float timeout;
		public Response response;
		public Exception exception;
		volatile bool done;

		public Request(string method, string url, byte[] bytes)
		{
			this.method = method;
			this.url = url;
			this.bytes = bytes;
		}

		public string Text
		{
			get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); }
			set { bytes = value == null ? null : Encoding.UTF8.GetBytes(value); }
		}

		public bool isDone => done;

		public void Send()
		{
			done = false;
			Task.Run(Transfer);
		}

		async Task Transfer()
		{
			try
			{
				using var cancel = new CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : Timeout.InfiniteTimeSpan);
				using var message = new HttpRequestMessage(new HttpMethod(method), UnityEngine.Engine.GameServerUrl(url));
				if (bytes != null) message.Content = new ByteArrayContent(bytes);
				foreach (var header in headers.All)
					if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
						message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
				using var answer = await client.SendAsync(message, cancel.Token);
				response = new Response { status = (int)answer.StatusCode, Bytes = await answer.Content.ReadAsByteArrayAsync(cancel.Token) };
			}
			catch (Exception e)
			{
				exception = e;
			}
			finally
			{
				done = true;
			}
		}
	}
}
