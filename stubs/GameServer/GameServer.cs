// Stand-in for the game's HTTP server (the PHP API under Server.urlPrelink), which is not rebuilt:
// an HttpListener on 127.0.0.1 that answers every request the game makes, in the formats its code
// parses. Catalogs, settings, quests, promo codes and tournaments come from the XML files in Data/;
// players, saved player data, gifts, quest progress, tournament joins and submitted catches are kept
// in memory, and every answer is computed from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;

public class GameServer : IDisposable
{
	// The salt the client adds when it signs its save (Server.SendDetailsToServer).
	const string hashSalt = "HASH_SALT_PLACEHOLDER";

	class Player
	{
		public string uid, name, deviceId, fbId = "", key, udata = "";
		public DateTime lastLogin = DateTime.MinValue;
		public int consecutiveDays;
		public HashSet<int> questsDone = new HashSet<int>(), tournaments = new HashSet<int>();
		public List<XElement> gifts = new List<XElement>();
		public int Int(string field)
		{
			if (udata == "") return 0;
			using (JsonDocument doc = JsonDocument.Parse(udata))
				return doc.RootElement.GetProperty("PlayerData").TryGetProperty(field, out JsonElement e) && int.TryParse(e.GetString(), out int v) ? v : 0;
		}
	}

	class Catch { public Player player; public int lid, fishId, tid; public float weight; public DateTime at; }

	readonly HttpListener listener = new HttpListener();
	readonly string dataDir;
	readonly List<Player> players = new List<Player>();
	readonly List<Catch> catches = new List<Catch>();
	readonly List<XElement> tournaments;
	readonly object sync = new object();
	/// <summary>The server's clock; a test may move it.</summary>
	public Func<DateTime> now = () => DateTime.UtcNow;
	public int Port { get; }

	public GameServer(int port, string dataDir)
	{
		this.dataDir = dataDir;
		Port = port;
		DateTime start = now();
		// Tournament times are set from the server's clock, so that the data's running ones run.
		tournaments = Load("tournaments.xml").Elements("tournament").Select(t =>
		{
			XElement e = new XElement(t);
			DateTime from = start.AddMinutes((double)t.Attribute("startsInMinutes"));
			e.SetAttributeValue("startingAt", from.ToString("yyyy-MM-dd HH:mm:ss"));
			e.SetAttributeValue("endingAt", from.AddMinutes((double)t.Attribute("durationMinutes")).ToString("yyyy-MM-dd HH:mm:ss"));
			e.Attribute("startsInMinutes").Remove();
			e.Attribute("durationMinutes").Remove();
			return e;
		}).ToList();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		string data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "Data");
		using (new GameServer(port, data))
		{
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ (Ctrl+C ends it)");
			Thread.Sleep(Timeout.Infinite);
		}
	}

	public void Dispose() { listener.Close(); }

	XElement Load(string file) { return XElement.Load(Path.Combine(dataDir, file)); }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			string body;
			int status = 200;
			try
			{
				lock (sync) body = Answer(context.Request.Url.Segments.Last().ToLowerInvariant(), context.Request.QueryString);
			}
			catch (Exception e) { status = 500; body = "ERROR " + e.Message; }
			if (body == null) { status = 404; body = "ERROR unknown request"; }
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			// A client that left before its answer is written does not end the server.
			try
			{
				context.Response.StatusCode = status;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception) { context.Response.Abort(); }
		}
	}

	static string File(string path) { return System.IO.File.ReadAllText(path); }

	string Answer(string request, System.Collections.Specialized.NameValueCollection q)
	{
		switch (request)
		{
		case "checkversion.php": return File(Path.Combine(dataDir, "version.xml"));
		case "getdetailsforrod.php": return File(Path.Combine(dataDir, "rods.xml"));
		case "getdetailsforline.php": return File(Path.Combine(dataDir, "lines.xml"));
		case "getdetailsforhook.php": return File(Path.Combine(dataDir, "hooks.xml"));
		case "getdetailsforfood.php": return File(Path.Combine(dataDir, "food.xml"));
		case "getdetailsforbait.php": return File(Path.Combine(dataDir, "baits.xml"));
		case "getdetailsforfish.php": return File(Path.Combine(dataDir, "fishes.xml"));
		case "getdetailsforlocation.php": return File(Path.Combine(dataDir, "locations.xml"));
		case "getdetailsforlevel.php": return File(Path.Combine(dataDir, "levels.xml"));
		case "getdetailsforiap.php": return File(Path.Combine(dataDir, "iap.xml"));
		case "getdetailsforproperties.php": return File(Path.Combine(dataDir, "properties.xml"));
		case "getsettings.php": return File(Path.Combine(dataDir, "settings.xml"));
		case "usermanager.php": return Authenticate(q["fbid"] ?? "", q["otherID"] ?? "", q["uid"] ?? "");
		case "userdata.php": return q["action"] == "save" ? Save(ByUid(q["uid"]), q["udata"] ?? "", q["check"] ?? "") : WebUtility.UrlEncode(ByUid(q["uid"])?.udata ?? "");
		case "giftmanager.php": return q["action"] == "send" ? SendGift(q) : ReceiveGifts(q);
		case "getfbfriendlist.php": return Friends(ByUid(q["uid"]));
		case "promocodereward.php": return Promo(q["code"] ?? "");
		case "questmanager.php": return Quest(ByUid(q["uid"]), q);
		case "active_tournaments_list.php": return new XElement("tournaments", tournaments.Where(Running)).ToString();
		case "tournament_join.php": return JoinTournament(ByUid(q["uid"]), Tournament(q["tid"]));
		case "tournamenttimeleft.php": return TimeLeft(Tournament(q["tid"]));
		case "tournamentresult.php": return TournamentResult(Tournament(q["tid"]), ByUid(q["uid"]));
		case "submitfishstats.php": return SubmitCatch(ByUid(q["uid"]), q);
		case "allleaderboards.php": return Leaderboards(ByUid(q["uid"]), Int(q["lid"], -1), q["fbflist"]);
		case "leaderboard.php": return ReputationBoard(ByUid(q["uid"]), q["fbflist"]);
		}
		return null;
	}

	static int Int(string s, int fallback) { return int.TryParse(s, out int v) ? v : fallback; }
	static float Float(string s) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0; }
	Player ByUid(string uid) { return players.FirstOrDefault(p => p.uid == uid); }
	XElement Tournament(string tid) { return tournaments.FirstOrDefault(t => (string)t.Attribute("tid") == tid); }
	DateTime Time(XElement t, string at) { return DateTime.ParseExact((string)t.Attribute(at), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
	bool Running(XElement t) { return Time(t, "startingAt") <= now() && now() < Time(t, "endingAt"); }

	/// <summary>A known Facebook id, uid or device comes back as its player; anything else is a new player.</summary>
	string Authenticate(string fbId, string deviceId, string uid)
	{
		Player p = (fbId != "" ? players.FirstOrDefault(x => x.fbId == fbId) : null) ?? ByUid(uid) ?? players.FirstOrDefault(x => x.deviceId == deviceId && x.fbId == "");
		if (p == null)
		{
			p = new Player { uid = (players.Count + 1).ToString(), deviceId = deviceId, key = Guid.NewGuid().ToString("N").Substring(0, 16) };
			p.name = "Angler " + p.uid;
			players.Add(p);
		}
		if (fbId != "" && p.fbId == "") p.fbId = fbId;
		DateTime today = now().Date;
		bool dailyGift = p.lastLogin.Date < today;
		if (dailyGift) p.consecutiveDays = p.lastLogin.Date == today.AddDays(-1) ? p.consecutiveDays % 5 + 1 : 1;
		p.lastLogin = now();
		return new XElement("user", new XAttribute("NAME", p.name), new XAttribute("UID", p.uid), new XAttribute("ACC_LOCK", p.key),
			new XAttribute("GIVE_DAILY_GIFT", dailyGift ? "true" : "false"), new XAttribute("CONSEC_PLAY_DAYS", p.consecutiveDays)).ToString();
	}

	static string Md5(string s)
	{
		return string.Concat(MD5.HashData(Encoding.ASCII.GetBytes(s)).Select(b => b.ToString("x2")));
	}

	/// <summary>Keeps the player data when its signature matches what the client signs.</summary>
	string Save(Player p, string udata, string check)
	{
		if (p == null || Md5(Md5(udata) + hashSalt + p.key) != check) return "false";
		using (JsonDocument.Parse(udata)) { }
		p.udata = udata;
		return "true";
	}

	string SendGift(System.Collections.Specialized.NameValueCollection q)
	{
		Player sender = ByUid(q["sen"]), receiver = ByUid(q["recUid"]) ?? players.FirstOrDefault(x => x.fbId != "" && x.fbId == q["rec"]);
		if (sender == null || receiver == null) return "ERROR no such player";
		receiver.gifts.Add(new XElement("gift", new XAttribute("senderName", sender.name), new XAttribute("giftSize", Int(q["gSz"], 1))));
		return "true";
	}

	string ReceiveGifts(System.Collections.Specialized.NameValueCollection q)
	{
		Player p = ByUid(q["recUid"]) ?? players.FirstOrDefault(x => x.fbId != "" && x.fbId == q["rec"]);
		if (p == null) return "ERROR no such player";
		XElement gifts = new XElement("gifts", p.gifts);
		p.gifts.Clear();
		return gifts.ToString();
	}

	/// <summary>The game friends: the other players who signed in with Facebook.</summary>
	string Friends(Player me)
	{
		return new XElement("data", players.Where(p => p != me && p.fbId != "").Select(p => new XElement("friend",
			new XAttribute("name", p.name), new XAttribute("fbid", p.fbId), new XAttribute("xp", p.Int("xp")), new XAttribute("uid", p.uid)))).ToString();
	}

	string Promo(string code)
	{
		XElement c = Load("promocodes.xml").Elements("code").FirstOrDefault(x => string.Equals((string)x.Attribute("name"), code, StringComparison.OrdinalIgnoreCase));
		string status = c == null ? "InvalidCode" : now() > DateTime.Parse((string)c.Attribute("expires"), CultureInfo.InvariantCulture) ? "CodeExpired" : "success";
		return new XElement("promo", new XElement("status", status), new XElement("reward", status == "success" ? (int)c.Attribute("reward") : 0)).ToString();
	}

	/// <summary>The first quest of the data, in order, that the player's level allows and that it has not done.</summary>
	string Quest(Player p, System.Collections.Specialized.NameValueCollection q)
	{
		if (p != null && q["action"] == "updateAndGet") p.questsDone.Add(Int(q["qid"], -1));
		int level = Int(q["level"], 1);
		XElement all = Load("quests.xml");
		XElement quest = all.Elements("quest").FirstOrDefault(x => (int)x.Attribute("minLevel") <= level && (p == null || !p.questsDone.Contains((int)x.Attribute("questId"))));
		if (quest == null) quest = new XElement(all.Element("none"));
		quest.Name = "quest";
		quest.Attribute("minLevel")?.Remove();
		return quest.ToString();
	}

	string JoinTournament(Player p, XElement t)
	{
		if (p == null || t == null || !Running(t)) return "false";
		// A player with nothing saved yet is at the first level.
		int level = Math.Max(1, p.Int("level"));
		if (level < (int)t.Attribute("minLevel") || level > (int)t.Attribute("maxLevel")) return "false";
		p.tournaments.Add((int)t.Attribute("tid"));
		return "true";
	}

	string TimeLeft(XElement t)
	{
		if (t == null) return new XElement("tournamentTimeRemaining", new XAttribute("tournamentFound", "false"), new XAttribute("hours", 0), new XAttribute("minutes", 0), new XAttribute("seconds", 0)).ToString();
		TimeSpan left = Time(t, "endingAt") - now();
		if (left < TimeSpan.Zero) left = TimeSpan.Zero;
		return new XElement("tournamentTimeRemaining", new XAttribute("tournamentFound", "true"), new XAttribute("hours", (int)left.TotalHours),
			new XAttribute("minutes", left.Minutes), new XAttribute("seconds", left.Seconds)).ToString();
	}

	/// <summary>Each joined player's score from its catches in the tournament: the total weight (type 1),
	/// the largest catch at the spot (type 2) or the largest of the species (type 3).</summary>
	List<KeyValuePair<Player, float>> Standings(XElement t)
	{
		int tid = (int)t.Attribute("tid"), type = (int)t.Attribute("tournamenttype");
		int lid = (int)t.Attribute("locationId"), fishId = (int)t.Attribute("fishId");
		DateTime from = Time(t, "startingAt"), to = Time(t, "endingAt");
		return players.Where(p => p.tournaments.Contains(tid)).Select(p =>
		{
			IEnumerable<Catch> mine = catches.Where(c => c.player == p && c.tid == tid && c.at >= from && c.at < to
				&& (type != 2 || c.lid == lid) && (type != 3 || c.fishId == fishId));
			float score = !mine.Any() ? 0 : type == 1 ? mine.Sum(c => c.weight) : mine.Max(c => c.weight);
			return new KeyValuePair<Player, float>(p, score);
		}).OrderByDescending(s => s.Value).ToList();
	}

	string TournamentResult(XElement t, Player me)
	{
		if (t == null) return "ERROR no such tournament";
		List<KeyValuePair<Player, float>> standings = Standings(t);
		int mine = standings.FindIndex(s => s.Key == me);
		XElement result = new XElement("tournamentResult", new XAttribute("playerRank", mine < 0 ? "N/A" : (mine + 1).ToString()),
			new XAttribute("playerScore", mine < 0 ? 0 : standings[mine].Value));
		for (int i = 0; i < standings.Count && i < 10; i++)
			result.Add(new XElement("player", new XAttribute("rank", i + 1), new XAttribute("name", standings[i].Key.name), new XAttribute("score", standings[i].Value)));
		return result.ToString();
	}

	string SubmitCatch(Player p, System.Collections.Specialized.NameValueCollection q)
	{
		if (p == null) return "ERROR no such player";
		catches.Add(new Catch { player = p, lid = Int(q["lid"], -1), fishId = Int(q["fishId"], -1), weight = Float(q["fishWeight"]), tid = Int(q["tid"], -1), at = now() });
		return "true";
	}

	/// <summary>Players in the board: everyone, or the given Facebook ids and the player.</summary>
	IEnumerable<Player> Board(Player me, string fbList)
	{
		if (fbList == null) return players;
		HashSet<string> ids = new HashSet<string>(fbList.Split(',', StringSplitOptions.RemoveEmptyEntries));
		return players.Where(p => p == me || p.fbId != "" && ids.Contains(p.fbId));
	}

	class Stat { public Player p; public int count; public float total; public Catch biggest; }

	string Leaderboards(Player me, int lid, string fbList)
	{
		XElement board = new XElement("leaderboard");
		List<Stat> stats = Board(me, fbList).Select(p => catches.Where(c => c.player == p && (lid == -1 || c.lid == lid)).ToList())
			.Where(c => c.Count > 0).Select(c => new Stat { p = c[0].player, count = c.Count, total = c.Sum(x => x.weight), biggest = c.OrderByDescending(x => x.weight).First() }).ToList();
		void Rank(string ranker, string user, Func<Stat, float> key, Func<Stat, object> value)
		{
			List<Stat> ordered = stats.OrderByDescending(key).ToList();
			for (int i = 0; i < ordered.Count && i < 10; i++)
				board.Add(new XElement(ranker, new XAttribute("rank", i + 1), new XAttribute("name", ordered[i].p.name), value(ordered[i])));
			int mine = ordered.FindIndex(s => s.p == me);
			if (mine >= 0) board.Add(new XElement(user, new XAttribute("rank", mine + 1), value(ordered[mine])));
		}
		Rank("maxFishCountRanker", "maxFishCountUserRank", s => s.count, s => new XAttribute("fishcount", s.count));
		Rank("biggestCatchRanker", "biggestCatchUserRank", s => s.biggest.weight, s => new[] { new XAttribute("biggestCatchFishWeight", s.biggest.weight), new XAttribute("fishId", s.biggest.fishId) });
		Rank("totalFishWeightRanker", "totalFishWeightUserRank", s => s.total, s => new XAttribute("totalfishsweight", s.total));
		return board.ToString();
	}

	/// <summary>The reputation board, from the saved player data; at most 15 players.</summary>
	string ReputationBoard(Player me, string fbList)
	{
		List<Player> ordered = Board(me, fbList).Where(p => p.udata != "").OrderByDescending(p => p.Int("reputation")).ToList();
		XElement board = new XElement("leaderboard");
		for (int i = 0; i < ordered.Count && i < 15; i++)
			board.Add(new XElement("player", new XAttribute("rank", i + 1), new XAttribute("name", ordered[i].name), new XAttribute("score", ordered[i].Int("reputation"))));
		int mine = ordered.IndexOf(me);
		if (mine >= 0) board.Add(new XElement("playerRank", new XAttribute("rank", mine + 1), new XAttribute("score", me.Int("reputation"))));
		return board.ToString();
	}
}
