// Stand-in for Unity's WWW. Nothing leaves this machine: file:// URLs read the file, http(s)
// URLs on loopback are fetched, and any other http URL goes to the GAME_WEB setting (a loopback
// base such as http://127.0.0.1:8000) with its path and query kept; with GAME_WEB unset it fails
// as on a machine without network. Status 400 and up is an error. The request completes before
// the constructor returns, so a coroutine that yields it goes on in the next frame.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly byte[] body;

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public byte[] bytes { get { return body ?? new byte[0]; } }
		public string text { get { return body == null ? string.Empty : Encoding.UTF8.GetString(body); } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				LoadImageIntoTexture(t);
				return t;
			}
		}

		public WWW(string url)
		{
			this.url = url;
			try
			{
				body = Fetch(url);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		/// <summary>Where a request for this URL really goes, or null when it cannot go anywhere.</summary>
		public static string Route(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				return null;
			if (uri.IsLoopback)
				return url;
			string web = Environment.GetEnvironmentVariable("GAME_WEB");
			Uri webBase;
			if (string.IsNullOrEmpty(web) || !Uri.TryCreate(web, UriKind.Absolute, out webBase) || !webBase.IsLoopback)
				return null;
			return web.TrimEnd('/') + uri.PathAndQuery;
		}

		static byte[] Fetch(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				if (!File.Exists(path))
					throw new IOException("Couldn't open file " + path);
				return File.ReadAllBytes(path);
			}
			string target = Route(url);
			if (target == null)
				throw new IOException("Could not resolve host: " + SafeHost(url));
			using (HttpResponseMessage response = client.GetAsync(target).GetAwaiter().GetResult())
			{
				if ((int)response.StatusCode >= 400)
					throw new IOException((int)response.StatusCode + " " + response.ReasonPhrase);
				return response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
			}
		}

		static string SafeHost(string url)
		{
			Uri uri;
			return Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.Host : url;
		}

		public void LoadImageIntoTexture(Texture2D texture)
		{
			if (body != null)
				texture.LoadImage(body);
		}

		public void Dispose()
		{
		}
	}
}
