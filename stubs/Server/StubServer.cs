// Stand-in for the game server (TCP, one JSON object a line) and the resource CDN (HTTP) of the game.
/*
 PROTOCOL. One JSON object a line with "MC" (message code); each answer carries the same MC and "Code": 0 ok, 1 unknown
 account (no login yet), 2 too few diamonds, 3 daily limit reached, 4 bad request, 5 nothing to do (already done, no record,
 no match). After login every message carries "ID" (the account id). Player info (PI): ID, nickName, DiamondNumber,
 HighScore, IsShared, SignInDiamond (today's grant, 0 when signed today), EndlessTopAward (the pending endless top-spot award).
  MC  name              request fields                          answer fields
   1  Login             UID                                     PI (the account is made on its first login)
   2  GetPlayerInfo     -                                       PI
   3  AdFinished        -                                       DiamondNum (AdDiamond per ad, AdLimit a day)
   4  ShareComplete     -                                       DiamondNum (first share only, else Code 5, -1)
   5  BuyStamina        goodsNumber, costNum                    DiamondNumber
   6  UnlockRole        id, costNum, type                       DiamondNumber
   7  UnlockTrail       id, costNum, type                       DiamondNumber
   8  BuyDiamond        goodsID, receipt {"productId","orderId"} DiamondNum (the pack of the server's table)
   9  BuySuccess        goodsNumber (test-mode report)          DiamondNumber (nothing credited: no receipt)
  10  Resurgence        costDiamond                             DiamondNumber
  11  LevelTopOwner     mapType, levelID                        levelID, id, nickName, headIcon, timeCost
  12  UnlockLevel       mapType, levelID, costDiamond           DiamondNumber
  13  LevelSettlement   mapType, levelID, useTime, getStarNum   awardDiamond (>0: took the top spot; credited), DiamondNumber
  14  EndlessSettlement score, distance, coin, diamond          HighScore, awardDiamond (>0: took the top spot; pending); the diamonds credited
                        (a restart sends the diamond alone)
  15  GlobalRanking     -                                       list [{ID, nickName, headIcon, score, rank}]
  16  FriendRanking     -                                       list (every account the server knows)
  17  StartMatching     diamondNum, playerID                    opponentID, nickName, skinID, headIcon, score, stake (on a
                        socket after MatchWaitMs, and not at all when CancelMatching or a new match ended it)
  18  ConfirmMatching   playAD                                  stake, playAD
  19  CancelMatching    -                                       DiamondNumber (stake returned)
  20  PVPSettlement     score                                   win, score, opponentScore, award, DiamondNumber
  21  UploadReplay      mode ("endless"|"level"), key, data      -
  22  DownloadReplay    playerID, mode, key                     data
  23  ClaimTopAward     -                                       DiamondNum (the pending award credited)
  39  SignIn            -                                       DiamondNum (today's grant, recorded)
 CDN: HTTP GET of /path (or of an absolute URL, proxy form) serves cdn/path.
*/
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>The game server and the CDN: accounts kept in memory (and in a file when one is given), every answer computed from them.</summary>
public static class StubServer
{
	/// <summary>One kept account.</summary>
	public class Account
	{
		public string ID, nickName, headIcon = "0", signInDate = "", adDate = "", pvpOpponent;
		public int DiamondNumber, HighScore, skinID = 1, adCount, pendingEndlessAward;
		public bool IsShared, pvpDouble;
		public Dictionary<string, int[]> levels = new();      // "mapType:levelID" -> [useTime, stars]
		public List<string> unlockedLevels = new(), parts = new();
		public Dictionary<string, string> replays = new();    // "endless" or "level:N" -> data
		public int pvpStake, pvpState, pvpOpponentScore, pvpMatch; // pvpState 0 none, 1 matched, 2 confirmed; pvpMatch counts matches
	}

	public const int StartDiamonds = 100, SignInDiamonds = 10, AdDiamond = 5, AdLimit = 20, ShareDiamonds = 20;
	public const int LevelTopAward = 10, EndlessTopAward = 20, MatchWaitMs = 1000;
	/// <summary>Diamond packs: same ids and amounts as Resources/Configs/DiamondStoreConfig.json.</summary>
	public static readonly Dictionary<string, int> Packs = new()
	{
		["diamond_pack_1"] = 60, ["diamond_pack_2"] = 300, ["diamond_pack_3"] = 680, ["diamond_pack_4"] = 1280,
	};
	static readonly string CdnRoot = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "cdn"));
	static readonly object gate = new();
	static Dictionary<string, Account> accounts = new();
	static TcpListener game, cdn;
	static readonly List<TcpClient> clients = new();
	static string dataFile;
	static readonly JsonSerializerOptions jsonOpt = new() { IncludeFields = true };

	public static string Today => DateTime.Now.ToString("yyyy-MM-dd");

	public static void Start(int port = 47010, int httpPort = 47011) => Start(port, httpPort, null);

	public static void Start(int port, int httpPort, string accountsFile)
	{
		Stop();
		lock (gate)
		{
			dataFile = accountsFile;
			accounts = dataFile != null && File.Exists(dataFile)
				? JsonSerializer.Deserialize<Dictionary<string, Account>>(File.ReadAllText(dataFile), jsonOpt) ?? new() : new();
		}
		(game = new TcpListener(IPAddress.Loopback, port)).Start();
		(cdn = new TcpListener(IPAddress.Loopback, httpPort)).Start();
		Listen(game, ServeGame);
		Listen(cdn, ServeHttp);
		Console.Error.WriteLine($"stub server: game on 127.0.0.1:{port}, cdn on http://127.0.0.1:{httpPort} ({CdnRoot})");
	}

	public static void Stop()
	{
		game?.Stop(); cdn?.Stop();
		game = cdn = null;
		lock (clients) { foreach (var c in clients) c.Close(); clients.Clear(); }
	}

	/// <summary>A copy of an account as kept (tests read it).</summary>
	public static Account GetAccount(string id)
	{
		lock (gate) return accounts.TryGetValue(id, out var a) ? JsonSerializer.Deserialize<Account>(JsonSerializer.Serialize(a, jsonOpt), jsonOpt) : null;
	}

	/// <summary>Changes a kept account (tests give top spots, diamonds...).</summary>
	public static void EditAccount(string id, Action<Account> edit)
	{
		lock (gate) { edit(GetOrMake(id)); Save(); }
	}

	/// <summary>Accepts connections on a background thread, serving each on its own.</summary>
	static void Listen(TcpListener l, Action<TcpClient> serve) => new Thread(() =>
	{
		while (true)
		{
			TcpClient c;
			try { c = l.AcceptTcpClient(); } catch { return; }
			lock (clients) clients.Add(c);
			new Thread(() =>
			{
				try { serve(c); } catch (Exception) { }
				finally { lock (clients) clients.Remove(c); c.Close(); }
			}) { IsBackground = true }.Start();
		}
	}) { IsBackground = true }.Start();

	// ---------------------------------------------------------------- game protocol
	static void ServeGame(TcpClient c)
	{
		var reader = new StreamReader(c.GetStream(), new UTF8Encoding(false));
		var writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
		string line;
		while ((line = reader.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			JsonObject m = null, answer;
			try { answer = Handle(m = JsonNode.Parse(line).AsObject()); }
			catch (Exception e) { answer = new JsonObject { ["MC"] = -1, ["Code"] = 4, ["error"] = e.Message }; }
			if (Int(answer, "MC") == 17 && Int(answer, "Code") == 0) AnswerMatchLater(writer, Str(m, "ID"), answer);
			else lock (writer) writer.WriteLine(answer.ToJsonString());
		}
	}

	/// <summary>Sends a match after the matching wait, unless the account's match has ended (cancelled) or changed since.</summary>
	static void AnswerMatchLater(StreamWriter writer, string id, JsonObject answer)
	{
		int match;
		lock (gate) match = accounts[id].pvpMatch;
		Task.Delay(MatchWaitMs).ContinueWith(_ =>
		{
			lock (gate)
				if (accounts[id].pvpState != 1 || accounts[id].pvpMatch != match) return;
			try { lock (writer) writer.WriteLine(answer.ToJsonString()); }
			catch (Exception e) when (e is IOException || e is ObjectDisposedException) { } // the game has gone
		});
	}

	/// <summary>Answers one message (thread-safe; also usable without a socket).</summary>
	public static JsonObject Handle(JsonObject m)
	{
		int mc = Int(m, "MC");
		var r = new JsonObject { ["MC"] = mc, ["Code"] = 0 };
		lock (gate)
		{
			Account a;
			if (mc == 1)
			{
				string uid = Str(m, "UID");
				if (string.IsNullOrEmpty(uid)) return Fail(r, 4);
				a = GetOrMake(uid);
			}
			else if (!accounts.TryGetValue(Str(m, "ID") ?? "", out a)) return Fail(r, 1);
			Answer(mc, m, a, r);
			Save();
		}
		return r;
	}

	static Account GetOrMake(string id)
	{
		if (!accounts.TryGetValue(id, out var a))
			accounts[id] = a = new Account { ID = id, nickName = "Runner_" + id, DiamondNumber = StartDiamonds };
		return a;
	}

	static void Save()
	{
		if (dataFile != null) File.WriteAllText(dataFile, JsonSerializer.Serialize(accounts, jsonOpt));
	}

	static JsonObject Fail(JsonObject r, int code) { r["Code"] = code; return r; }

	/// <summary>Takes cost diamonds, or fails with Code 2 and the account's diamonds.</summary>
	static bool Pay(Account a, int cost, JsonObject r)
	{
		if (cost < 0 || cost > a.DiamondNumber) { Fail(r, 2); r["DiamondNumber"] = a.DiamondNumber; return false; }
		a.DiamondNumber -= cost;
		return true;
	}

	static void Answer(int mc, JsonObject m, Account a, JsonObject r)
	{
		switch (mc)
		{
			case 1: case 2: PlayerInfo(a, r); break;
			case 3:
				if (a.adDate != Today) { a.adDate = Today; a.adCount = 0; }
				if (a.adCount >= AdLimit) { Fail(r, 3); r["DiamondNum"] = 0; break; }
				a.adCount++; a.DiamondNumber += AdDiamond; r["DiamondNum"] = AdDiamond; break;
			case 4:
				if (a.IsShared) { Fail(r, 5); r["DiamondNum"] = -1; break; }
				a.IsShared = true; a.DiamondNumber += ShareDiamonds; r["DiamondNum"] = ShareDiamonds; break;
			case 5:
				if (Int(m, "goodsNumber") <= 0) { Fail(r, 4); break; }
				if (Pay(a, Int(m, "costNum"), r)) r["DiamondNumber"] = a.DiamondNumber;
				break;
			case 6: case 7:
				Buy(a.parts, (mc == 6 ? "RoleSkin:" : "TrailEffect:") + Int(m, "id"), Int(m, "costNum"), a, r); break;
			case 8: BuyDiamond(m, a, r); break;
			case 9: r["DiamondNumber"] = a.DiamondNumber; break;
			case 10:
				if (Pay(a, Int(m, "costDiamond"), r)) r["DiamondNumber"] = a.DiamondNumber;
				break;
			case 11:
			{
				string key = LevelKey(m);
				var top = TopOfLevel(key);
				if (top == null) { Fail(r, 5); break; }
				r["levelID"] = Int(m, "levelID"); r["id"] = top.ID; r["nickName"] = top.nickName;
				r["headIcon"] = top.headIcon; r["timeCost"] = top.levels[key][0]; break;
			}
			case 12: Buy(a.unlockedLevels, LevelKey(m), Int(m, "costDiamond"), a, r); break;
			case 13: LevelSettlement(m, a, r); break;
			case 14:
			{
				var before = TopOfEndless();
				a.HighScore = Math.Max(a.HighScore, Int(m, "score"));
				a.DiamondNumber += Math.Max(0, Int(m, "diamond")); // the run's diamonds, as the client credits them
				int award = TopOfEndless() == a && before != a ? EndlessTopAward : 0;
				a.pendingEndlessAward += award;
				r["HighScore"] = a.HighScore; r["awardDiamond"] = award; break;
			}
			case 15: case 16: r["list"] = Ranking(mc == 15); break;
			case 17: StartMatching(m, a, r); break;
			case 18:
				if (a.pvpState != 1) { Fail(r, 5); break; }
				a.pvpState = 2; a.pvpDouble = Bool(m, "playAD");
				r["stake"] = a.pvpStake; r["playAD"] = a.pvpDouble; break;
			case 19:
				if (a.pvpState == 0) { Fail(r, 5); r["DiamondNumber"] = a.DiamondNumber; break; }
				a.DiamondNumber += a.pvpStake; a.pvpStake = 0; a.pvpState = 0;
				r["DiamondNumber"] = a.DiamondNumber; break;
			case 20:
			{
				if (a.pvpState == 0) { Fail(r, 5); break; }
				int score = Int(m, "score");
				bool win = score > a.pvpOpponentScore;
				int award = win ? a.pvpStake * 2 * (a.pvpDouble ? 2 : 1) : 0;
				a.DiamondNumber += award;
				r["win"] = win; r["score"] = score; r["opponentScore"] = a.pvpOpponentScore;
				r["opponentID"] = a.pvpOpponent; r["award"] = award; r["stake"] = a.pvpStake;
				a.pvpStake = 0; a.pvpState = 0; a.pvpDouble = false;
				r["DiamondNumber"] = a.DiamondNumber; break;
			}
			case 21:
			{
				string mode = Str(m, "mode"), data = Str(m, "data");
				if (data == null || (mode != "endless" && mode != "level")) { Fail(r, 4); break; }
				a.replays[ReplayKey(m)] = data; break;
			}
			case 22:
				if (!accounts.TryGetValue(Str(m, "playerID") ?? "", out var p) || !p.replays.TryGetValue(ReplayKey(m), out var replay)) { Fail(r, 5); break; }
				r["playerID"] = p.ID; r["mode"] = Str(m, "mode"); r["key"] = Int(m, "key"); r["data"] = replay; break;
			case 23:
			{
				int award = a.pendingEndlessAward;
				if (award == 0) { Fail(r, 5); r["DiamondNum"] = 0; break; }
				a.DiamondNumber += award; a.pendingEndlessAward = 0;
				r["DiamondNum"] = award; r["DiamondNumber"] = a.DiamondNumber; break;
			}
			case 39:
				if (a.signInDate == Today) { Fail(r, 5); r["DiamondNum"] = 0; break; }
				a.signInDate = Today; a.DiamondNumber += SignInDiamonds;
				r["DiamondNum"] = SignInDiamonds; r["DiamondNumber"] = a.DiamondNumber; break;
			default: Fail(r, 4); break;
		}
	}

	/// <summary>Adds item to the owned list for cost diamonds (Code 5 when owned).</summary>
	static void Buy(List<string> owned, string item, int cost, Account a, JsonObject r)
	{
		if (owned.Contains(item)) { Fail(r, 5); return; }
		if (!Pay(a, cost, r)) return;
		owned.Add(item); r["DiamondNumber"] = a.DiamondNumber;
	}

	static void PlayerInfo(Account a, JsonObject r)
	{
		r["ID"] = a.ID; r["nickName"] = a.nickName;
		r["DiamondNumber"] = a.DiamondNumber; r["HighScore"] = a.HighScore; r["IsShared"] = a.IsShared;
		r["SignInDiamond"] = a.signInDate == Today ? 0 : SignInDiamonds;
		r["EndlessTopAward"] = a.pendingEndlessAward;
	}

	static string LevelKey(JsonObject m) => (Str(m, "mapType") ?? "TraditionalForest") + ":" + Int(m, "levelID");

	static string ReplayKey(JsonObject m) => Str(m, "mode") == "endless" ? "endless" : "level:" + Int(m, "key");

	/// <summary>Better result: more stars, then less time.</summary>
	static bool Better(int[] x, int[] y) => y == null || x[1] > y[1] || (x[1] == y[1] && x[0] < y[0]);

	static Account TopOfLevel(string key)
	{
		Account top = null;
		foreach (var a in accounts.Values)
			if (a.levels.TryGetValue(key, out var rec) && (top == null || Better(rec, top.levels[key]))) top = a;
		return top;
	}

	static Account TopOfEndless() => accounts.Values.Where(a => a.HighScore > 0).OrderByDescending(a => a.HighScore).FirstOrDefault();

	static void LevelSettlement(JsonObject m, Account a, JsonObject r)
	{
		string key = LevelKey(m);
		int[] rec = { Int(m, "useTime"), Math.Clamp(Int(m, "getStarNum"), 0, 3) };
		var before = TopOfLevel(key);
		a.levels.TryGetValue(key, out var old);
		bool record = Better(rec, old);
		if (record) a.levels[key] = rec;
		int award = record && TopOfLevel(key) == a && before != a ? LevelTopAward : 0;
		a.DiamondNumber += award;
		r["record"] = record; r["awardDiamond"] = award; r["DiamondNumber"] = a.DiamondNumber;
	}

	static JsonArray Ranking(bool global)
	{
		int rank = 0;
		return new JsonArray(accounts.Values.Where(a => !global || a.HighScore > 0).OrderByDescending(a => a.HighScore).ThenBy(a => a.ID).Take(50)
			.Select(a => (JsonNode)new JsonObject { ["ID"] = a.ID, ["nickName"] = a.nickName, ["headIcon"] = a.headIcon, ["score"] = a.HighScore, ["rank"] = ++rank }).ToArray());
	}

	/// <summary>Takes the stake and pairs the account with the nearest score, or a generated opponent.</summary>
	static void StartMatching(JsonObject m, Account a, JsonObject r)
	{
		int stake = Int(m, "diamondNum");
		if (a.pvpState != 0) { a.DiamondNumber += a.pvpStake; a.pvpState = 0; a.pvpStake = 0; }
		if (stake < 0) { Fail(r, 4); return; }
		if (!Pay(a, stake, r)) return;
		a.skinID = Int(m, "playerID");
		var o = accounts.Values.Where(x => x != a).OrderBy(x => Math.Abs(x.HighScore - a.HighScore)).ThenBy(x => x.ID).FirstOrDefault();
		var rnd = new Random(a.ID.GetHashCode() ^ Environment.TickCount);
		if (o != null)
		{
			a.pvpOpponent = o.ID; a.pvpOpponentScore = o.HighScore > 0 ? o.HighScore : 300 + rnd.Next(700);
			r["nickName"] = o.nickName; r["skinID"] = o.skinID; r["headIcon"] = o.headIcon;
		}
		else
		{
			int n = rnd.Next(1000, 9999);
			a.pvpOpponent = "bot" + n;
			a.pvpOpponentScore = Math.Max(300, a.HighScore) * (80 + rnd.Next(41)) / 100;
			r["nickName"] = "Runner_bot" + n; r["skinID"] = a.skinID; r["headIcon"] = "0";
		}
		a.pvpStake = stake; a.pvpState = 1; a.pvpMatch++;
		r["opponentID"] = a.pvpOpponent; r["score"] = a.pvpOpponentScore; r["stake"] = stake;
		r["DiamondNumber"] = a.DiamondNumber;
	}

	/// <summary>Credits a pack when the receipt names the goods bought.</summary>
	static void BuyDiamond(JsonObject m, Account a, JsonObject r)
	{
		string goods = Str(m, "goodsID"), productId = null;
		try { productId = JsonNode.Parse(Str(m, "receipt") ?? "")?["productId"]?.GetValue<string>(); } catch { }
		if (goods == null || productId != goods || !Packs.TryGetValue(goods, out int amount)) { Fail(r, 4); r["DiamondNum"] = 0; return; }
		a.DiamondNumber += amount;
		r["DiamondNum"] = amount; r["DiamondNumber"] = a.DiamondNumber;
	}

	static int Int(JsonObject m, string k) => m[k]?.GetValueKind() switch
	{
		JsonValueKind.String => int.TryParse(m[k].GetValue<string>(), out int v) ? v : 0,
		JsonValueKind.Number => (int)double.Parse(m[k].ToJsonString(), System.Globalization.CultureInfo.InvariantCulture),
		JsonValueKind.True => 1,
		_ => 0,
	};

	static bool Bool(JsonObject m, string k) => Int(m, k) != 0;

	static string Str(JsonObject m, string k) => m[k] == null ? null : m[k].GetValueKind() == JsonValueKind.String ? m[k].GetValue<string>() : m[k].ToJsonString();

	// ---------------------------------------------------------------- CDN
	static void ServeHttp(TcpClient c)
	{
		var stream = c.GetStream();
		var reader = new StreamReader(stream, Encoding.ASCII);
		string requestLine = reader.ReadLine();
		while (!string.IsNullOrEmpty(reader.ReadLine())) { }
		if (requestLine == null) return;
		var parts = requestLine.Split(' ');
		string target = parts.Length > 1 ? parts[1] : "/";
		if (Uri.TryCreate(target, UriKind.Absolute, out var abs) && abs.Scheme.StartsWith("http")) target = abs.AbsolutePath;
		string file = Path.GetFullPath(Path.Combine(CdnRoot, Uri.UnescapeDataString(target.Split('?')[0]).TrimStart('/')));
		bool found = file.StartsWith(CdnRoot) && File.Exists(file) && parts[0] is "GET" or "HEAD";
		byte[] body = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("not found");
		stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {(found ? "200 OK" : "404 Not Found")}\r\nContent-Length: {body.Length}\r\n"
			+ "Content-Type: application/octet-stream\r\nConnection: close\r\n\r\n"));
		if (parts[0] != "HEAD") stream.Write(body);
		stream.Flush();
	}

	// ---------------------------------------------------------------- program
	/// <summary>Usage: Server [port [httpPort]]; env GAME_SERVER_PORT, GAME_CDN_PORT, GAME_SERVER_DATA (accounts file, default accounts.json beside it).</summary>
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var p) ? p : 47010;
		int http = args.Length > 1 ? int.Parse(args[1]) : int.TryParse(Environment.GetEnvironmentVariable("GAME_CDN_PORT"), out var h) ? h : 47011;
		string data = Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "accounts.json");
		Start(port, http, data);
		Console.Error.WriteLine("accounts kept in " + data + "; Ctrl+C stops");
		Thread.Sleep(Timeout.Infinite);
	}
}
