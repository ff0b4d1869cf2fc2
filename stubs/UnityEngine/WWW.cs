// Stand-in for the engine's WWW: a real HTTP GET, always through the proxy named by env http_proxy (default http://127.0.0.1:8080), never direct.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly ConcurrentDictionary<string, HttpClient> clients = new ConcurrentDictionary<string, HttpClient>();
		static readonly List<Task> pending = new List<Task>();

		readonly Task task;
		volatile bool finished;
		byte[] data;
		string failure;

		public string url { get; }

		/// <summary>Starts the download at once, on a background task.</summary>
		public WWW(string url)
		{
			this.url = url;
			HttpClient client = clients.GetOrAdd(EngineHost.Proxy, p => new HttpClient(new HttpClientHandler { Proxy = new WebProxy(p), UseProxy = true })
			{
				Timeout = TimeSpan.FromSeconds(10)
			});
			task = Task.Run(() => Fetch(client));
			lock (pending) pending.Add(task);
		}

		async Task Fetch(HttpClient client)
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(url))
				{
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e is TaskCanceledException ? "Request timeout" : e.Message;
			}
			finally { finished = true; }
		}

		public bool isDone => finished;

		/// <summary>Null on success; the error (or the HTTP status) otherwise.</summary>
		public string error => finished ? failure : null;

		public byte[] bytes => finished ? data ?? new byte[0] : new byte[0];

		public string text => finished && data != null ? new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd() : "";

		/// <summary>A new texture decoded from the downloaded image (an 8x8 blank one when it is no image).</summary>
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(8, 8);
				LoadImageIntoTexture(t);
				return t;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (!tex.LoadImage(bytes)) Debug.LogError("WWW: " + url + " gave no image");
		}

		public void Dispose() { }

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

		internal static void WaitAll(int timeoutMs)
		{
			Task[] all;
			lock (pending) all = pending.ToArray();
			Task.WaitAll(all, timeoutMs);
			lock (pending) pending.RemoveAll(t => t.IsCompleted);
		}
	}
}
