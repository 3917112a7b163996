// Stand-in for the game's own web server: a small HTTP server on 127.0.0.1 (a free port) that the
// example and the tests start. It answers the purchase connectivity check with "OK", keeps the
// score messages posted to it (form field "msg"; it does not decrypt them) and answers them with
// ScoreReply (empty unless the host sets one), and serves the leaderboard: the text of a file the
// host gives it (lines of tab-separated fields: id, -, name, -, score).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public class GameServer
{
	/// <summary>The path of the connectivity check that IAPItem asks.</summary>
	public const string CheckPath = "/bach/intercheck.php";
	/// <summary>The path that serves the leaderboard file.</summary>
	public const string LeaderboardPath = "/leaderboard";

	/// <summary>The file served at LeaderboardPath; read on each request.</summary>
	public string LeaderboardFile;

	/// <summary>The score messages received, url-decoded, in order. Lock it to read while
	/// requests may still come.</summary>
	public readonly List<string> Messages = new List<string>();

	/// <summary>The answer to each score message: "" (no new session key) unless the host sets
	/// one, in the Crypt format (Crypt.RijnEnc with the client's current session key).</summary>
	public string ScoreReply = "";

	/// <summary>"http://127.0.0.1:PORT/" once started.</summary>
	public string BaseAddress { get; private set; }

	HttpListener listener;

	public GameServer(string leaderboardFile = null)
	{
		LeaderboardFile = leaderboardFile;
	}

	/// <summary>Starts listening on 127.0.0.1 at a free port; returns the base address.</summary>
	public string Start()
	{
		for (int attempt = 0; listener == null; attempt++)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpListener candidate = new HttpListener();
			candidate.Prefixes.Add("http://127.0.0.1:" + port + "/");
			try
			{
				candidate.Start();
				listener = candidate;
				BaseAddress = "http://127.0.0.1:" + port + "/";
			}
			catch (HttpListenerException) when (attempt < 10)
			{
				candidate.Close();
			}
		}
		Thread thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
		thread.Start(listener);
		return BaseAddress;
	}

	public void Stop()
	{
		if (listener == null) return;
		listener.Close();
		listener = null;
	}

	void Serve(object state)
	{
		HttpListener http = (HttpListener)state;
		while (http.IsListening)
		{
			HttpListenerContext context;
			try { context = http.GetContext(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception) { }
			finally { context.Response.Close(); }
		}
	}

	void Answer(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string path = request.Url.AbsolutePath;
		string reply = "";
		if (request.HttpMethod == "POST")
		{
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			string msg = HttpUtility.ParseQueryString(body)["msg"];
			if (msg != null)
				lock (Messages) Messages.Add(msg);
			reply = ScoreReply ?? "";
		}
		else if (path == CheckPath)
		{
			reply = "OK";
		}
		else if (path == LeaderboardPath && LeaderboardFile != null && File.Exists(LeaderboardFile))
		{
			reply = File.ReadAllText(LeaderboardFile);
		}
		else
		{
			context.Response.StatusCode = 404;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(reply);
		context.Response.ContentType = "text/plain; charset=utf-8";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
	}
}
