// Stand-in for the promotions web server (games.example): a small HTTP server on 127.0.0.1 that
// serves a folder of files. URL path /promotions/<rest> is the file <folder>/<rest>.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class PromotionsServer
{
	static readonly object gate = new object();
	static string address;

	// Starts the server once per process on a free port and points the host name games.example
	// at it (environment variable GAMES_EXAMPLE_HOST = "127.0.0.1:<port>"). Returns its address,
	// "http://127.0.0.1:<port>/"; later calls return the same address.
	public static string Start(string folder)
	{
		lock (gate)
		{
			if (address != null)
				return address;
			string root = Path.GetFullPath(folder);
			for (int attempt = 0; ; attempt++)
			{
				int port = FreePort();
				var listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try
				{
					listener.Start();
				}
				catch (HttpListenerException)
				{
					listener.Close();
					if (attempt < 5)
						continue;
					throw;
				}
				var thread = new Thread(() => Serve(listener, root));
				thread.IsBackground = true;
				thread.Name = "PromotionsServer";
				thread.Start();
				Environment.SetEnvironmentVariable("GAMES_EXAMPLE_HOST", "127.0.0.1:" + port);
				address = "http://127.0.0.1:" + port + "/";
				Console.Error.WriteLine("PromotionsServer serving " + root + " at " + address);
				return address;
			}
		}
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static void Serve(HttpListener listener, string root)
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				Answer(context, root);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("PromotionsServer: " + e.Message);
			}
		}
	}

	static void Answer(HttpListenerContext context, string root)
	{
		const string prefix = "/promotions/";
		string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
		string file = null;
		if (path.StartsWith(prefix))
		{
			file = Path.GetFullPath(Path.Combine(root, path.Substring(prefix.Length)));
			if (!file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file))
				file = null;
		}
		HttpListenerResponse response = context.Response;
		byte[] body;
		if (file == null)
		{
			response.StatusCode = 404;
			body = System.Text.Encoding.UTF8.GetBytes("Not found");
			response.ContentType = "text/plain; charset=utf-8";
		}
		else
		{
			body = File.ReadAllBytes(file);
			response.ContentType = file.EndsWith(".png") ? "image/png" : "text/plain; charset=utf-8";
		}
		response.ContentLength64 = body.Length;
		response.OutputStream.Write(body, 0, body.Length);
		response.OutputStream.Close();
	}
}
