// Stand-in for the game's server: the scripts the game calls over HTTP (friend codes and licences, friends,
// daily prize, leaderboards, recorded online rounds, featured player). The game reaches it as its HTTP proxy
// (the http_proxy environment variable), so requests name the game's .example hosts and are routed on the path
// only. State lives in memory; `--data <file>` also loads it from and saves it to a JSON file (purchased
// licences, which only a store could grant, come only from that file).
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--data state.json]
using System.Globalization;
using System.Net;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5080");
var app = builder.Build();
var server = new GameServer(builder.Configuration["data"]);

app.MapGet("/System/{system}/checkUnlocks.php", (string system, HttpRequest r) => server.CheckUnlocks(system, r.Query["tag"]));
app.MapGet("/System/{system}/friends.php", (HttpRequest r) => server.AddFriend(r.Query["tag"], r.Query["code"], r.Query["vcode"]));
app.MapGet("/System/{system}/claiming.php", (HttpRequest r) => server.Claim(RawQuery(r, "tag"), r.Query["tag"], r.Query["vcode"]));
app.MapPost("/System/Soards.php", (IFormCollection f) => server.PostScore(f["uID"], f["tag"], f["game"], f["cat"], f["score"], f["vcode"])).DisableAntiforgery();
app.MapGet("/System/Boards.php", (HttpRequest r) => server.Scores(r.Query["game"], r.Query["uID"], r.Query["cat"]));
app.MapPost("/System/{system}/GameReport.php", (string system, IFormCollection f) => server.Report(system, f)).DisableAntiforgery();
app.MapPost("/System/{system}/GameRetrieve.php", (string system, IFormCollection f) => server.Retrieve(system, f)).DisableAntiforgery();
app.MapGet("/System/{system}/FeaturedPlayer.php", () => server.Featured() is string star ? Results.Text(star) : Results.NotFound());
app.Run();

// The value of a query field as it was sent, still escaped (the claiming check counts its escaped length).
static string RawQuery(HttpRequest r, string name) =>
	(r.QueryString.Value ?? "").TrimStart('?').Split('&').Select(p => p.Split('=', 2)).Where(p => p[0] == name).Select(p => p.Length > 1 ? p[1] : "").FirstOrDefault() ?? "";

class Player {
	public int Id { get; set; }
	public string Code { get; set; }
	public string Name { get; set; } = "";
	public int Level { get; set; }
	public int Wins { get; set; }
	public int Losses { get; set; }
	public List<string> Added { get; set; } = new();
	public string LastClaim { get; set; }
	public int ClaimStreak { get; set; }
	public List<int> Guns { get; set; } = new();
	public int IndoorRounds { get; set; }
	public int OutdoorRounds { get; set; }
}

class Round {
	public string System { get; set; }
	public string Device { get; set; }
	public int Mode { get; set; }
	public string Name { get; set; }
	public int Level { get; set; }
	public string Seed { get; set; }
	public string Prefix { get; set; }
	public string Actions { get; set; }
}

class Licence {
	public string Device { get; set; }
	public int Result { get; set; }
	public int Amount { get; set; }
	public bool Delivered { get; set; }
}

class State {
	public Dictionary<string, Player> Players { get; set; } = new();
	public Dictionary<string, Dictionary<string, int>> Boards { get; set; } = new();
	public List<Round> Rounds { get; set; } = new();
	public List<Licence> Licences { get; set; } = new();
	public List<float> Tuning { get; set; } = new() { 1, 1, 1, 1 };
}

class GameServer {
	const int ListLength = 13, IndoorModes = 7, OutdoorModes = 7;
	readonly string path;
	readonly State state;
	readonly Random random = new();

	public GameServer(string dataPath) {
		path = dataPath;
		state = path != null && File.Exists(path) ? JsonSerializer.Deserialize<State>(File.ReadAllText(path)) : new State();
	}

	void Save() {
		if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(state));
	}

	static int Int(string s) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;

	// Names arrive escaped by the game; keep the list separators out of them.
	static string Listed(string name) => name.Replace("-", "%2D").Replace(",", "%2C").Replace(":", "%3A");

	Player Get(string device) {
		if (!state.Players.TryGetValue(device, out var p)) {
			string code;
			do code = new string(Enumerable.Range(0, 6).Select(_ => "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789"[random.Next(36)]).ToArray());
			while (state.Players.Values.Any(o => o.Code == code));
			state.Players[device] = p = new Player { Id = state.Players.Count + 1, Code = code };
		}
		return p;
	}

	Dictionary<string, int> Board(string game, string cat) {
		var key = game + "/" + Int(cat);
		if (!state.Boards.TryGetValue(key, out var board)) state.Boards[key] = board = new();
		return board;
	}

	// "6:amount" or "7:amount" for a purchased licence not yet delivered, else
	// "2:code:ties at the lowest score:friends who entered the code:tuning values...".
	public string CheckUnlocks(string system, string device) {
		if (string.IsNullOrEmpty(device)) return "0";
		lock (state) {
			var player = Get(device);
			var licence = state.Licences.FirstOrDefault(l => l.Device == device && !l.Delivered);
			if (licence != null) licence.Delivered = true;
			Save();
			if (licence != null) return licence.Result + ":" + licence.Amount;
			var scores = Board(system, "1").Values;
			var ties = scores.Count == 0 ? 0 : scores.Count(s => s == scores.Min());
			var popularity = state.Players.Values.Count(o => o.Added.Contains(device));
			return "2:" + player.Code + ":" + ties + ":" + popularity + ":" + string.Join(":", state.Tuning.Select(t => t.ToString(CultureInfo.InvariantCulture)));
		}
	}

	// 1 added (then the escaped names of the friends both share), 2 no such code, 3 already friends, 4 own code.
	public string AddFriend(string device, string code, string vcode) {
		code = (code ?? "").ToUpperInvariant();
		var sum = code.Sum(c => (int)c);
		if (string.IsNullOrEmpty(device) || Int(vcode) != (device.Length + 2) * 3 + (sum + 3) * (sum + 5) + 1) return "0";
		lock (state) {
			var player = Get(device);
			var owner = state.Players.FirstOrDefault(o => o.Value.Code == code);
			if (owner.Value == null) return "2";
			if (owner.Key == device) return "4";
			if (player.Added.Contains(owner.Key)) return "3";
			player.Added.Add(owner.Key);
			Save();
			HashSet<string> Friends(string d) => state.Players.Where(o => o.Value.Added.Contains(d)).Select(o => o.Key).Concat(state.Players[d].Added).ToHashSet();
			var shared = Friends(device);
			shared.IntersectWith(Friends(owner.Key));
			var names = shared.Select(d => WebUtility.UrlDecode(state.Players[d].Name)).Where(n => n != "");
			return "1:" + Uri.EscapeDataString(string.Join(",", names));
		}
	}

	// 1 when the device has not claimed today (the streak of consecutive days goes on), else 0.
	public string Claim(string escapedTag, string device, string vcode) {
		var n = escapedTag.Length;
		if (string.IsNullOrEmpty(device) || Int(vcode) != (n + 2) * (n + 5) * (n + 1)) return "0";
		lock (state) {
			var player = Get(device);
			var today = DateTime.Now.Date;
			if (player.LastClaim == today.ToString("yyyy-MM-dd")) return "0";
			player.ClaimStreak = player.LastClaim == today.AddDays(-1).ToString("yyyy-MM-dd") ? player.ClaimStreak + 1 : 1;
			player.LastClaim = today.ToString("yyyy-MM-dd");
			Save();
			return "1";
		}
	}

	// Keeps the best score per device, board and game; the name is the game's escaped player name.
	public string PostScore(string device, string name, string game, string cat, string score, string vcode) {
		name ??= "";
		game ??= "";
		int c = Int(cat), s = Int(score);
		if (string.IsNullOrEmpty(device) || Int(vcode) != (name.Length + 32) * 3 + ((game.Length + 7) * (game.Length + 2) * (c + 4) + (c + 9) * (s + 31))) return "0";
		lock (state) {
			Get(device).Name = name;
			var board = Board(game, cat);
			board[device] = board.TryGetValue(device, out var old) ? Math.Max(old, s) : s;
			Save();
			return "1";
		}
	}

	// "top list:list around the player:index of its first entry"; each list "name-score,name-score...".
	// The player sits seventh in the second list when six players are above it; without a score it shows the bottom.
	public string Scores(string game, string device, string cat) {
		lock (state) {
			var list = Board(game ?? "", cat).OrderByDescending(e => e.Value).ToList();
			if (list.Count == 0) return "";
			string Lines(IEnumerable<KeyValuePair<string, int>> entries) =>
				string.Join(",", entries.Select(e => Listed(state.Players[e.Key].Name) + "-" + e.Value));
			var index = list.FindIndex(e => e.Key == device);
			var start = Math.Max(0, (index < 0 ? list.Count : index) - 6);
			return Lines(list.Take(ListLength)) + ":" + Lines(list.Skip(start).Take(ListLength)) + ":" + start;
		}
	}

	// Records a round: its shots, prefix (gun,,,level) and seed, served later to opponents in the same mode.
	public string Report(string system, IFormCollection form) {
		string device = form["DeviceID"], prefix = form["MatchPrefix"];
		if (string.IsNullOrEmpty(device)) return "0";
		var mode = Math.Abs(Int(form["GameMode"]));
		lock (state) {
			var player = Get(device);
			player.Name = form["PlayerName"].ToString();
			player.Level = Int(form["Level"]);
			var gun = Int((prefix ?? "").Split(',')[0]);
			if (!player.Guns.Contains(gun)) player.Guns.Add(gun);
			if (mode <= IndoorModes) player.IndoorRounds++;
			else if (mode <= IndoorModes + OutdoorModes) player.OutdoorRounds++;
			state.Rounds.Add(new Round { System = system, Device = device, Mode = mode, Name = player.Name, Level = player.Level,
				Seed = form["RandomSeed"], Prefix = prefix, Actions = form["MatchAction"] });
			Save();
			return "1";
		}
	}

	// Rounds of the asked mode from other devices (only that opponent's when OpponentDatabaseID is not 0), nearest in
	// level first, each "mode,opponent id,escaped name,seed,,,,prefix,,,,actions", joined by eight commas; empty when none.
	public string Retrieve(string system, IFormCollection form) {
		string device = form["DeviceID"];
		int mode = Math.Abs(Int(form["GameMode"])), opponent = Int(form["OpponentDatabaseID"]), level = Int(form["Level"]);
		lock (state) {
			if (!string.IsNullOrEmpty(device)) {
				var player = Get(device);
				player.Level = level;
				player.Wins = Int(form["Wins"]);
				player.Losses = Int(form["Losses"]);
				Save();
			}
			var rounds = state.Rounds.Where(r => r.System == system && r.Mode == mode && r.Device != device
				&& (opponent == 0 || state.Players[r.Device].Id == opponent))
				.OrderBy(_ => random.Next()).OrderBy(r => Math.Abs(r.Level - level)).Take(5);
			return string.Join(",,,,,,,,", rounds.Select(r =>
				r.Mode + "," + state.Players[r.Device].Id + "," + r.Name + "," + r.Seed + ",,,," + r.Prefix + ",,,," + r.Actions));
		}
	}

	// The highest ranked named player: "name~rank~win ratio~accuracy~friends~guns~specialty". The game never tells
	// the server its hits, so accuracy is "--". Null when the server holds no named player.
	public string Featured() {
		lock (state) {
			var star = state.Players.Values.Where(p => p.Name != "").OrderByDescending(p => p.Level).ThenByDescending(p => p.Wins).FirstOrDefault();
			if (star == null) return null;
			var specialty = star.IndoorRounds > star.OutdoorRounds ? "INDOOR" : star.IndoorRounds < star.OutdoorRounds ? "OUTDOOR" : "BALANCED";
			return string.Join("~", WebUtility.UrlDecode(star.Name).Replace("~", ""), star.Level,
				(star.Wins * 1f / Math.Max(star.Losses, 1)).ToString("F2", CultureInfo.InvariantCulture), "--", star.Added.Count, star.Guns.Count, specialty);
		}
	}
}
