// Stand-in for the game's online leaderboard server: answers VelrinorBoard's five requests on 127.0.0.1 from memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

/// <summary>
/// Keeps players in memory (device id, user name, e-mail, best score and when it was sent per
/// leaderboard) and answers the device check, score submission, scores-and-ranks fetch, rank page
/// fetch and profile update in the field names VelrinorBoard reads. Ranks are "rank/total".
/// </summary>
public class ScoresServer
{
	public const int DefaultPort = 5077;

	class Player
	{
		public string userName, email = "";
		public Dictionary<int, (int score, DateTime sent)> boards = new Dictionary<int, (int, DateTime)>();
	}

	// Path ending -> the request type that path answers.
	static readonly Dictionary<string, string> routes = new Dictionary<string, string> {
		["/api/parse"] = "check device Id",
		["/sendscoreapi/parse"] = "update and send score",
		["/fetchScoreAndRankApi/parse"] = "fetch Scores And Ranks",
		["/fetchscoreapi/parse"] = "fetch scores",
		["/updateuserapi/parse"] = "update userProfile",
	};
	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
	readonly HttpListener listener = new HttpListener();
	Thread thread;

	public string Url { get; }

	public ScoresServer(int port) {
		Url = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(Url + "/");
	}

	public void Start() {
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true };
		thread.Start();
	}

	public void Stop() {
		listener.Close();
		thread?.Join(2000);
	}

	/// <summary>The best score the device sent to a board (0 or 1), or -1 if none.</summary>
	public int BestScore(string deviceId, int board) {
		lock (players) {
			return players.TryGetValue(deviceId, out Player p) && p.boards.TryGetValue(board, out var b) ? b.score : -1;
		}
	}

	void Serve() {
		while (true) {
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			try {
				string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
				string route = routes.Keys.FirstOrDefault(k => path.EndsWith(k, StringComparison.Ordinal));
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				JsonObject reply;
				if (route == null || ctx.Request.HttpMethod != "POST") {
					ctx.Response.StatusCode = 404;
					reply = Reply(null, null, "1004", "no such request");
				} else {
					lock (players) reply = Answer(routes[route], HttpUtility.ParseQueryString(body)["request"]);
				}
				byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString(jsonOptions));
				ctx.Response.ContentType = "application/json; charset=utf-8";
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			} catch (Exception) {
				try { ctx.Response.Abort(); } catch (Exception) { }
			}
		}
	}

	JsonObject Answer(string expectedType, string request) {
		string deviceId = null, requestId = null;
		try {
			JsonNode data = JsonNode.Parse(request)["data"];
			requestId = data["request_id"].GetValue<string>();
			JsonNode req = data["request"];
			string type = req["type"].GetValue<string>();
			deviceId = WebUtility.UrlDecode((data["deviceId"] ?? data["device_info"]["deviceId"]).GetValue<string>());
			int board = requestId[^1] - '1';
			if (type != expectedType || deviceId.Length == 0 || board < 0 || board > 1) {
				throw new FormatException();
			}
			JsonNode args = req["data"];
			Player me;
			if (type == "check device Id") {
				if (!players.TryGetValue(deviceId, out me)) {
					me = new Player { userName = "Ninja" + (1001 + players.Count) };
					players[deviceId] = me;
				}
				return Profile(Reply(deviceId, requestId, "0000", "success"), me);
			}
			if (!players.TryGetValue(deviceId, out me)) {
				return Reply(deviceId, requestId, "1002", "unknown device");
			}
			JsonObject reply = Reply(deviceId, requestId, "0000", "success");
			switch (type) {
			case "update and send score":
				int score = int.Parse(args["score"].GetValue<string>());
				if (score < 0) {
					throw new FormatException();
				}
				int best = me.boards.TryGetValue(board, out var old) ? Math.Max(old.score, score) : score;
				me.boards[board] = (best, DateTime.UtcNow);
				reply["scores"] = Ranks(board, me, "5top24hrsPlayers");
				break;
			case "fetch Scores And Ranks":
				reply["rankedPlayers"] = Ranks(board, me, "topRankedPlayers");
				break;
			case "fetch scores":
				int from = int.Parse(args["startingrank"].GetValue<string>());
				int to = int.Parse(args["endingrank"].GetValue<string>());
				if (from < 1 || to < from) {
					throw new FormatException();
				}
				reply["rankedPlayers"] = Rows(Ranked(board, true), board, from, Math.Min(to - from + 1, 5));
				break;
			default:
				string name = args["userName"].GetValue<string>().Trim();
				if (name.Length == 0) {
					throw new FormatException();
				}
				me.userName = name;
				if (args["email"] is JsonArray emails && emails.Count > 0) {
					me.email = emails[0].GetValue<string>();
				}
				Profile(reply, me);
				break;
			}
			return reply;
		} catch (Exception) {
			return Reply(deviceId, requestId, "1001", "malformed request");
		}
	}

	/// <summary>Players with a score on the board (daily: sent in the last 24 hours), best first.</summary>
	List<Player> Ranked(int board, bool daily) {
		DateTime since = DateTime.UtcNow.AddHours(-24);
		return players.Values.Where(p => p.boards.TryGetValue(board, out var b) && (!daily || b.sent >= since))
			.OrderByDescending(p => p.boards[board].score).ThenBy(p => p.boards[board].sent).ToList();
	}

	static string RankOf(List<Player> ranked, Player me) {
		int i = ranked.IndexOf(me);
		return (i < 0 ? "-" : (i + 1).ToString()) + "/" + ranked.Count;
	}

	static JsonArray Rows(List<Player> ranked, int board, int from, int count) {
		JsonArray rows = new JsonArray();
		for (int i = from - 1; i < Math.Min(ranked.Count, from - 1 + count); i++) {
			rows.Add(new JsonObject { ["rank"] = i + 1, ["userName"] = ranked[i].userName, ["score"] = ranked[i].boards[board].score.ToString() });
		}
		return rows;
	}

	JsonObject Ranks(int board, Player me, string topName) {
		List<Player> daily = Ranked(board, true);
		return new JsonObject {
			["globalrank"] = RankOf(Ranked(board, false), me),
			["24hrsrank"] = RankOf(daily, me),
			[topName] = Rows(daily, board, 1, 5),
		};
	}

	static JsonObject Profile(JsonObject reply, Player p) {
		reply["userprofile"] = new JsonObject { ["userName"] = p.userName, ["email"] = p.email.Length > 0 ? new JsonArray(p.email) : new JsonArray() };
		return reply;
	}

	static JsonObject Reply(string deviceId, string requestId, string code, string result) {
		return new JsonObject { ["deviceid"] = deviceId, ["data"] = new JsonObject { ["code"] = code, ["result"] = result, ["requestid"] = requestId } };
	}

	public static void Main(string[] args) {
		int port = DefaultPort;
		int i = Array.IndexOf(args, "--port");
		if (i >= 0 && (i + 1 >= args.Length || !int.TryParse(args[i + 1], out port))) {
			Console.Error.WriteLine("usage: ScoresServer [--port N]");
			Environment.Exit(2);
		}
		ScoresServer server = new ScoresServer(port);
		server.Start();
		Console.WriteLine("Scores server listening on " + server.Url + " (use --scores " + server.Url + ")");
		Thread.Sleep(Timeout.Infinite);
	}
}
