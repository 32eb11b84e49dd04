// Stand-in for the game's web servers (rank server ori/*.aspx and the config/file host); not the real service.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace Server
{
	public class WebServer
	{
		class Record
		{
			public string Nick;
			public int Theme;
			public int Stage;
			public int Medals;
			public int LapTime;
		}

		class RankRow
		{
			public int Rank;
			public string Nick;
			public int TMC;
			public int TLT;
		}

		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly string root;
		readonly object sync = new object();
		readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
		readonly Dictionary<string, string> idToNick = new Dictionary<string, string>();
		readonly Dictionary<string, Record> records = new Dictionary<string, Record>();
		HttpListener listener;
		Thread thread;

		public int Port { get; }

		public WebServer(int port, string wwwRoot = null)
		{
			Port = port;
			root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(wwwRoot ?? Path.Combine(AppContext.BaseDirectory, "www")));
		}

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true, Name = "WebServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null)
				return;
			try { listener.Close(); } catch (Exception) { }
			listener = null;
			if (thread != null && thread != Thread.CurrentThread)
				thread.Join(2000);
			thread = null;
		}

		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		void Loop()
		{
			HttpListener l = listener;
			while (l != null && l.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); }
				catch (Exception) { break; }
				try { Handle(ctx); }
				catch (Exception e) { Console.Error.WriteLine("WebServer: " + e.Message); }
				finally { try { ctx.Response.Close(); } catch (Exception) { } }
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
			if (path.StartsWith("/ori/", StringComparison.Ordinal))
			{
				string answer = Rank(path.Substring(5), ctx.Request.QueryString);
				if (answer == null)
					Send(ctx.Response, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
				else
					Send(ctx.Response, 200, "text/plain", Encoding.UTF8.GetBytes(answer));
				return;
			}
			string full = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
			if (!full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(full))
			{
				Send(ctx.Response, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
				return;
			}
			Send(ctx.Response, 200, ContentType(full), File.ReadAllBytes(full));
		}

		static string ContentType(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt": return "text/plain";
				case ".png": return "image/png";
				case ".json": return "application/json";
				default: return "application/octet-stream";
			}
		}

		static void Send(HttpListenerResponse res, int status, string type, byte[] body)
		{
			res.StatusCode = status;
			res.ContentType = type.StartsWith("text/") || type == "application/json" ? type + "; charset=utf-8" : type;
			res.ContentLength64 = body.Length;
			res.OutputStream.Write(body, 0, body.Length);
		}

		// Returns the answer text, or null for an unknown endpoint (404).
		string Rank(string name, NameValueCollection q)
		{
			string nick = q["nick"] ?? "";
			lock (sync)
			{
				switch (name)
				{
					case "CreateAccount.aspx":
						if (nick.Length == 0 || accounts.ContainsKey(nick))
							return "1";
						accounts[nick] = q["pw"] ?? "";
						return "0";
					case "CreatePassward.aspx":
						if (!accounts.ContainsKey(nick))
							return "1";
						accounts[nick] = q["pw"] ?? "";
						return "0";
					case "GetGuest.aspx":
						int n = 1;
						while (accounts.ContainsKey("Guest" + n))
							n++;
						accounts["Guest" + n] = "";
						return "Guest" + n;
					case "Login.aspx":
						string pw;
						return accounts.TryGetValue(nick, out pw) && pw == (q["pw"] ?? "") ? "0" : "1";
					case "CreateID.aspx":
						string id = q["id"] ?? "";
						if (idToNick.Any(p => p.Value == nick && p.Key != id))
							return "1";
						idToNick[id] = nick;
						return "0";
					case "LapTimeWithNick.aspx":
						return LapTime(nick, q);
					case "GetTotalDataWithNick.aspx":
						List<object> list = records.Values.Where(r => r.Nick == nick).OrderBy(r => r.Theme).ThenBy(r => r.Stage)
							.Select(r => (object)new { nick = r.Nick, theme = r.Theme, stage = r.Stage, medals = r.Medals, lapTime = r.LapTime }).ToList();
						list.Add(new object());
						return Json(list);
					case "GetRankWithNick.aspx":
						return RankWithNick(nick);
					case "GetRank2.aspx":
						string mapped;
						if (!idToNick.TryGetValue(q["id"] ?? "", out mapped))
							return "{ \"rank\": 0, \"nick\": \"error\" }";
						return RankWithNick(mapped);
					case "GetTopRank.aspx":
						int page;
						if (!int.TryParse(q["page"], out page) || page < 1)
							page = 1;
						List<RankRow> rows = Ranking();
						return Json(rows.Skip((page - 1) * 10).Take(10).Select(r => Row(r, rows.Count)).ToList());
					case "GetStageRank.aspx":
						int theme;
						int.TryParse(q["theme"], out theme);
						return Json(records.Values.Where(r => r.Theme == theme).GroupBy(r => r.Stage).OrderBy(g => g.Key)
							.Select(g => g.OrderBy(r => r.LapTime).ThenBy(r => r.Nick, StringComparer.Ordinal).First())
							.Select(r => (object)new { stage = r.Stage, nick = r.Nick, lapTime = r.LapTime }).ToList());
					default:
						return null;
				}
			}
		}

		string LapTime(string nick, NameValueCollection q)
		{
			int theme, stage, medals, lapTime;
			if (!int.TryParse(q["theme"], out theme) || !int.TryParse(q["stage"], out stage)
				|| !int.TryParse(q["medals"], out medals) || !int.TryParse(q["lapTime"], out lapTime))
				return "1";
			string key = nick + "\n" + theme + "\n" + stage;
			Record r;
			if (!records.TryGetValue(key, out r))
			{
				records[key] = new Record { Nick = nick, Theme = theme, Stage = stage, Medals = medals, LapTime = lapTime };
				return "0";
			}
			r.Medals = Math.Max(r.Medals, medals);
			r.LapTime = Math.Min(r.LapTime, lapTime);
			return "0";
		}

		List<RankRow> Ranking()
		{
			List<RankRow> rows = records.Values.GroupBy(r => r.Nick)
				.Select(g => new RankRow { Nick = g.Key, TMC = g.Sum(r => r.Medals), TLT = g.Sum(r => r.LapTime) })
				.OrderByDescending(r => r.TMC).ThenBy(r => r.TLT).ThenBy(r => r.Nick, StringComparer.Ordinal).ToList();
			for (int i = 0; i < rows.Count; i++)
				rows[i].Rank = i + 1;
			return rows;
		}

		string RankWithNick(string nick)
		{
			List<RankRow> rows = Ranking();
			int total = rows.Count;
			List<object> list = new List<object>();
			for (int i = 0; i < 9; i++)
				list.Add(Row(i < total ? rows[i] : new RankRow { Rank = i + 1, Nick = "" }, total));
			RankRow me = rows.FirstOrDefault(r => r.Nick == nick) ?? new RankRow { Rank = 0, Nick = nick };
			list.Add(Row(me, total));
			list.Add(new object());
			return Json(list);
		}

		static object Row(RankRow r, int total)
		{
			return new { rank = r.Rank, nick = r.Nick, TMC = r.TMC, TLT = r.TLT, TotalUser = total };
		}

		static string Json(List<object> list)
		{
			return JsonSerializer.Serialize(list, JsonOptions);
		}
	}

	public static class Program
	{
		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
			WebServer server = new WebServer(port, args.Length > 1 ? args[1] : null);
			server.Start();
			Console.WriteLine("Listening on http://127.0.0.1:" + port + "/");
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
			}
			server.Stop();
		}
	}
}
