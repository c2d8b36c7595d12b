// Stand-in for UnityEngine.WWW: files from disk, http(s) on a background task, interceptors for stand-in services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Takes the body from the first handler that answers, else fetches http(s) addresses on a
	/// background task and reads any other address as a local file.
	/// </summary>
	public class WWW : IDisposable
	{
		// Consulted first, in order: the first non-null answer is the response body.
		public static readonly List<Func<string, byte[]>> Handlers = new List<Func<string, byte[]>>();
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		readonly string address;
		byte[] data;
		string err;
		volatile bool done;

		public WWW(string url)
		{
			address = url;
			Func<string, byte[]>[] handlers;
			lock (Handlers) handlers = Handlers.ToArray();
			foreach (var h in handlers)
			{
				byte[] answer = h(url);
				if (answer != null) { data = answer; done = true; return; }
			}
			if (url.StartsWith("http://") || url.StartsWith("https://")) Task.Run(Fetch);
			else
			{
				string file = url.StartsWith("file://") ? url.Substring(7) : url;
				try { data = File.ReadAllBytes(file); } catch (Exception e) { err = e.Message; }
				done = true;
			}
		}

		async Task Fetch()
		{
			try { data = await http.GetByteArrayAsync(address); }
			catch (Exception e) { err = e.Message; }
			done = true;
		}

		public string url { get { return address; } }
		public bool isDone { get { return done; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
		public void Dispose() { }
	}
}
