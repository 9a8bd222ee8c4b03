// Test helper: a small web server on 127.0.0.1 that GAME_WEB points the game at. It serves the
// paths it is given (anything else is 404) and answers "/" so the game finds the internet.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
	public sealed class WebServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly Thread thread;
		/// <summary>
		/// Keys are paths without the query string; the serving thread reads it under a lock on
		/// Files, so writers should lock it too.
		/// </summary>
		public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
		/// <summary>
		/// Holds each request's path and query in arrival order, added under the Files lock.
		/// </summary>
		public readonly List<string> Asked = new List<string>();

		public string Base { get; }

		public WebServer()
		{
			// Binding to port 0 makes the OS pick a free loopback port; the probe is stopped at
			// once so HttpListener can take that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Base = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(Base + "/");
			listener.Start();
			Files["/"] = Encoding.UTF8.GetBytes("ok");
			thread = new Thread(Serve) { IsBackground = true };
			thread.Start();
		}

		public void Text(string path, string text)
		{
			lock (Files)
				Files[path] = Encoding.UTF8.GetBytes(text);
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					// GetContext throws once Dispose stops the listener, which ends the serving
					// thread.
					return;
				}
				string path = context.Request.Url.AbsolutePath;
				byte[] body;
				lock (Files)
				{
					Asked.Add(context.Request.Url.PathAndQuery);
					Files.TryGetValue(path, out body);
				}
				// A path not in Files leaves body null, giving a 404 with an empty body.
				context.Response.StatusCode = body == null ? 404 : 200;
				if (body != null)
					context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			listener.Stop();
			listener.Close();
		}
	}
}
