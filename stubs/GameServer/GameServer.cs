// Stand-in for the game's HTTP server (every path of docs/JOBS.md §3.3, the gift claim and the coupon path of §3.4) on 127.0.0.1.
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
using System.Web;

public class GameServer
{
	// The data file (serverdata.json): what the server hands out.
	public class Notice { public bool View; public string Text = ""; }
	public class Gift { public int Idx; public string Player; public string Title = ""; public int Type; public int Count; public int Second; }
	public class Reward { public int Type; public int Count; }
	public class Raid { public bool Open = true; public string Notice = ""; public int Maxcount = 3; public int Gem = 50; }
	public class Pass { public long GemBuy, GemDaily, CrystalBuy, CrystalDaily; }
	public class Data
	{
		public Notice Notice = new Notice();
		public List<Gift> Gifts = new List<Gift>();
		public Dictionary<string, Reward> Coupons = new Dictionary<string, Reward>();
		public Dictionary<string, int> Banned = new Dictionary<string, int>();
		public List<string> UnsupportedVersions = new List<string>();
		public int AttendDays = 7;
		public Raid Raid = new Raid();
		public Pass Pass = new Pass();
		public int RankSize = 10;
		public Dictionary<string, Player> Players = new Dictionary<string, Player>();	// players known before the start (keyed by id)
	}

	// What the server keeps per player.
	public class Player
	{
		public string Id, Udid, Nick, SaveData;
		public int SaveVer;
		public int AttendDay;
		public DateTime AttendDate, GemPaid, CrystalPaid, RaidDate, LastSeen;
		public int GemDays, CrystalDays;
		public int RaidUsed, RaidPlays, RaidWave, RaidBest;
		public double RaidHp;
		public bool RaidStarted;
		public int Stage, StageHigh, StageTotal, Revive;
		public HashSet<int> ClaimedGifts = new HashSet<int>();
	}

	const int PassDays = 30;	// the client sets the same 30 days after buying a pass

	static readonly JsonSerializerOptions readOptions = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
	static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public Data Settings;
	public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
	// Every request received: path and form fields (for tests).
	public readonly List<KeyValuePair<string, Dictionary<string, string>>> Received = new List<KeyValuePair<string, Dictionary<string, string>>>();
	// The server's clock (tests may move it to another day).
	public Func<DateTime> Clock = () => DateTime.Now;

	HttpListener listener;
	DateTime started;

	public static void Main(string[] args)
	{
		int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5000");
		string file = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
		new GameServer().Start(port, file);
		Console.WriteLine("Game server listening on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	// A free loopback port for Start.
	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// dataFile null: serverdata.json beside the program.
	public void Start(int port, string dataFile = null)
	{
		dataFile = dataFile ?? Path.Combine(AppContext.BaseDirectory, "serverdata.json");
		Settings = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataFile), readOptions);
		foreach (KeyValuePair<string, Player> kv in Settings.Players) {
			kv.Value.Id = kv.Key;
			Players[kv.Key] = kv.Value;
		}
		started = Clock();
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Loop) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void Loop()
	{
		while (true) {
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			NameValueCollection form = HttpUtility.ParseQueryString(body);
			form.Add(HttpUtility.ParseQueryString(ctx.Request.Url.Query));
			string answer;
			try {
				lock (this) answer = Handle(ctx.Request.Url.AbsolutePath, form);
				ctx.Response.StatusCode = answer == null ? 404 : 200;
			} catch (Exception e) {
				answer = e.Message;
				ctx.Response.StatusCode = 500;
			}
			Console.WriteLine("[GameServer] " + ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " -> " + ctx.Response.StatusCode);
			byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "not found");
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	Player GetPlayer(string id)
	{
		Player p;
		if (!Players.TryGetValue(id, out p)) Players[id] = p = new Player { Id = id };
		return p;
	}

	static int Int(string s) { int v; int.TryParse(s, out v); return v; }

	static string Json(params object[] kv)
	{
		Dictionary<string, object> d = new Dictionary<string, object>();
		for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
		return JsonSerializer.Serialize(d, writeOptions);
	}

	int SecondsLeft(Gift g) { return g.Second - (int)(Clock() - started).TotalSeconds; }

	IEnumerable<Gift> GiftsOf(Player p)
	{
		return Settings.Gifts.Where(g => (string.IsNullOrEmpty(g.Player) || g.Player == p.Id) && !p.ClaimedGifts.Contains(g.Idx) && SecondsLeft(g) > 0);
	}

	// The answer text for a path and its form fields; null for an unknown path.
	string Handle(string path, NameValueCollection form)
	{
		Received.Add(new KeyValuePair<string, Dictionary<string, string>>(path, form.AllKeys.Where(k => k != null).ToDictionary(k => k, k => form[k])));
		Player p = GetPlayer(form["userid"] ?? form["_userid"] ?? "");
		DateTime now = Clock(), today = now.Date;
		int away = p.LastSeen == default(DateTime) ? 0 : (int)(now - p.LastSeen).TotalSeconds;
		p.LastSeen = now;
		if (p.RaidDate != today) {	// free raid entries come back each day
			p.RaidDate = today;
			p.RaidUsed = 0;
			p.RaidPlays = 0;
		}

		if (path.StartsWith("/game/v4/load/")) {
			Player owner = GetPlayer(Uri.UnescapeDataString(path.Split('/')[4]));
			return Json("_success", owner.SaveData != null, "_savever", owner.SaveVer, "_savedata", owner.SaveData ?? "");
		}

		switch (path) {
		case "/noticelist":	// the start chain's first call: this device is now the player's device
			if (form["udid"] != null) p.Udid = form["udid"];
			return Json("_view", Settings.Notice.View, "_text", Settings.Notice.Text);

		case "/giftlist":
			return Json("_giftlist", GiftsOf(p).Select(g => new Dictionary<string, object> {
				{ "_idx", g.Idx }, { "_title", g.Title }, { "_type", g.Type }, { "_count", g.Count }, { "_second", SecondsLeft(g) } }).ToList());

		case "/game/recvgift": {
			Gift gift = GiftsOf(p).FirstOrDefault(g => g.Idx == Int(form["idx"]));
			if (gift != null) p.ClaimedGifts.Add(gift.Idx);
			return Json("success", gift != null ? 1 : 0);
		}

		case "/game/recvdaily": {
			long gem = 0, crystal = 0;
			if (p.GemDays > 0 && p.GemPaid != today) {
				p.GemDays--;
				p.GemPaid = today;
				gem = Settings.Pass.GemDaily;
			}
			if (p.CrystalDays > 0 && p.CrystalPaid != today) {
				p.CrystalDays--;
				p.CrystalPaid = today;
				crystal = Settings.Pass.CrystalDaily;
			}
			// days left counting today when today was paid
			return Json("_gemday", p.GemDays + (p.GemPaid == today ? 1 : 0), "_gemcount", gem,
				"_crystalday", p.CrystalDays + (p.CrystalPaid == today ? 1 : 0), "_crystalcount", crystal);
		}

		case "/game/attend": {
			int success = 0;
			if (p.AttendDate != today) {
				p.AttendDay = p.AttendDay % Settings.AttendDays + 1;
				p.AttendDate = today;
				success = 1;
			}
			return Json("success", success, "attend", p.AttendDay);
		}

		case "/game/connectcheck": {
			int stage = Int(form["stage"]);
			p.StageTotal += Math.Max(0, stage - p.Stage);	// stages climbed, over every revive
			p.StageHigh = Math.Max(p.StageHigh, stage);
			p.Stage = stage;
			p.Revive = Int(form["revive"]);
			int ban;
			if (!Settings.Banned.TryGetValue(p.Id, out ban) && Settings.UnsupportedVersions.Contains(form["version"] ?? "")) ban = 1000;
			return Json("_connect", p.Udid == null || p.Udid == form["udid"], "_ban", ban);
		}

		case "/game/comebacktime":
			return Json("_time", away, "_revive", p.Revive, "_stage", Math.Max(1, p.Stage));	// stage 1 before the first connect check

		case "/game/dungeon_check":
			return Json("enable", Settings.Raid.Open, "notice", Settings.Raid.Open ? "" : Settings.Raid.Notice, "time", (int)now.TimeOfDay.TotalSeconds);

		case "/game/dungeon_info":
			return Json("count", Math.Max(0, Settings.Raid.Maxcount - p.RaidUsed), "monnum", p.RaidWave, "monhp", p.RaidHp,
				"playcount", p.RaidPlays, "gem", Settings.Raid.Gem, "maxcount", Settings.Raid.Maxcount);

		case "/game/dungeon_start": {
			bool paid = Int(form["gemstart"]) == 1;	// a paid entry: the client takes the jewels
			bool enable = Settings.Raid.Open && (paid || p.RaidUsed < Settings.Raid.Maxcount);
			if (enable) {
				if (!paid) p.RaidUsed++;
				p.RaidPlays++;
				p.RaidStarted = true;
			}
			return Json("enable", enable);
		}

		case "/game/dungeon_end": {
			bool enable = Settings.Raid.Open && p.RaidStarted;
			if (enable) {
				p.RaidWave = Int(form["monnum"]);
				double hp;
				double.TryParse(form["monhp"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out hp);
				p.RaidHp = hp;
				p.RaidBest = Math.Max(p.RaidBest, p.RaidWave);
			}
			return Json("enable", enable);
		}

		case "/game/nickname": {
			string nick = form["nick"] ?? "";
			bool taken = nick.Length == 0 || Players.Values.Any(o => o != p && o.Nick == nick);
			if (!taken) p.Nick = nick;
			return Json("error", taken ? 1 : 0);
		}

		case "/game/dailyranking": {
			Dictionary<string, object> d = new Dictionary<string, object>();
			Rank(d, "stagetotal", o => o.StageTotal, p);
			Rank(d, "stagehigh", o => o.StageHigh, p);
			Rank(d, "revive", o => o.Revive, p);
			Rank(d, "dungeon", o => o.RaidBest, p);
			return JsonSerializer.Serialize(d, writeOptions);
		}

		case "/game/buymonthlygem":
		case "/game/buyweeklycrystal":
			return Json("_result", 1, "type", Int(form["type"]));

		case "/game/buydailygem":
			p.GemDays = PassDays;
			return Json("_result", 1, "_count", Settings.Pass.GemBuy);

		case "/game/buydailycrystal":
			p.CrystalDays = PassDays;
			return Json("_result", 1, "_count", Settings.Pass.CrystalBuy);

		case "/game/save": {
			bool ok = !string.IsNullOrEmpty(form["_userid"]) && form["_savedata"] != null;
			if (ok) {
				Player owner = GetPlayer(form["_userid"]);
				owner.SaveData = form["_savedata"];
				owner.SaveVer = Int(form["_savever"]);
			}
			return Json("_savever", Int(form["_savever"]), "_success", ok);
		}

		case "/inapp/game/coupon_receive.php": {
			string code = FenvotroEncrypt.AesDecrypt_CBC(form["coupon"]);
			string valid = FenvotroEncrypt.AesDecrypt_CBC(form["valid"]);
			Reward r;
			bool ok = Settings.Coupons.TryGetValue(code, out r);
			return FenvotroEncrypt.AesEncrypt_CBC(Json("_received", ok, "_type", ok ? r.Type : 0, "_count", ok ? r.Count : 0, "_code", code, "_valid", valid));
		}
		}
		return null;
	}

	// <name>_list (top players with a nickname), <name>_rank (1-based, 0 when not listed) and <name>_score of the asking player.
	void Rank(Dictionary<string, object> d, string name, Func<Player, int> score, Player p)
	{
		List<Player> ranked = Players.Values.Where(o => !string.IsNullOrEmpty(o.Nick)).OrderByDescending(score).ToList();
		d[name + "_list"] = ranked.Take(Settings.RankSize).Select(o => new Dictionary<string, object> { { "nick", o.Nick }, { "score", score(o) } }).ToList();
		d[name + "_rank"] = ranked.IndexOf(p) + 1;
		d[name + "_score"] = score(p);
	}
}
