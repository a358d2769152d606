// Stand-in server (not the product's server): the state shared by the platform, chat and game
// servers: accounts, tokens, connections, jackpot pools, kept tables, and the `next` result modes.
namespace GameServer;

/// <summary>
/// Holds the server's shared state as static members of World, with Settings as its defaults, and
/// Conn in Wire.cs runs each request handler and close callback under World.Gate. NewAccount
/// numbers accounts from 1001, seeds each with mail, a remittance and a VIP log line, and files it
/// under its id, which lookups match case-insensitively. Init replaces Rng only when Settings.Seed
/// is set, so a seed set after Init does not take effect. AddToPools adds a share of each bet to
/// every pool of a game, and TakePool pays the floored amount and resets that pool to the copy
/// taken at startup. A NextMode entry is used once: TakeMode removes it.
/// </summary>
sealed class Settings
{
    public string Ip = "127.0.0.1";
    public int Platform = 20000, Chat = 20001, Http = 20080;
    public Dictionary<int, int> GamePorts = new Dictionary<int, int> { { 40, 20040 }, { 47, 20047 }, { 49, 20049 }, { 50, 20050 } };
    public string Assets;          // directory served over HTTP (activity JSON and other files)
    public string Marquee;         // file served at /game_client/in_game_marquee.xml
    public int KeepAlive = 10;     // seconds of silence before a keep-alive frame is sent
    public long StartGold = 1000000;
    public int? Seed;
}

sealed class Remit { public int No; public string From, Nick, Time; public double Amount; }

sealed class Account
{
    public string Id, Pw, Nick;
    public long Gold;
    public int Level = 10, Exp = 2500, Vip = 1, VipExp = 300;
    public readonly List<string> Good = new List<string>(), Bad = new List<string>();
    public readonly List<string> Mails = new List<string>();
    public readonly List<Remit> Remits = new List<Remit>();
    public int SignDays; public DateTime SignDate;
    public int GiftNo = 1; public DateTime GiftAt;
    public readonly Dictionary<string, int> Items = new Dictionary<string, int>
    {
        { "4738", 3 }, { "5994", 2 }, { "5993", 1 }, { "3124", 2 }, { "6044", 1 },
    };
    public readonly HashSet<int> VipGiftsTaken = new HashSet<int>();
    public readonly HashSet<string> Serials = new HashSet<string>();
    public bool InviteUsed;
    public readonly List<string> VipLog = new List<string>();
    public bool Fake;
    public int Gid;
    // G50 bonus history: spins since the last bonus, and the gaps between the last bonuses
    public int SinceBonus;
    public readonly List<int> BonusGaps = new List<int> { 12, 30, 7, 45, 21, 16, 9 };

    public string InviteCode => "INV" + (Gid * 7919 % 1000000).ToString("D6");
    public int NextExp => Level * 1000;

    static readonly int[] VipSteps = { 0, 300, 600, 1000, 3000, 8000, 15000, 30000, 50000, 80000, 120000 };

    public void AddPlay(long bet)
    {
        Exp += (int)Math.Max(1, bet / 100);
        while (Exp >= NextExp) { Exp -= NextExp; Level++; }
        VipExp += (int)Math.Max(1, bet / 1000);
        while (Vip < 10 && VipExp >= VipSteps[Vip + 1]) Vip++;
    }

    /// <summary>The tab-separated KEY=VALUE player record: every key the platform and the four games parse.</summary>
    public string Info()
    {
        var kv = new (string, string)[]
        {
            ("ADMIN", "0"), ("BONUS", "0"), ("BPOINT", "0"), ("CLOTHES", "0"), ("CTTP", "0"), ("EXP", Exp.ToString()),
            ("FBLINK", Id.Contains("@FB") ? "1" : "0"), ("FPOINT", "0"), ("GDRING", "0"), ("GGRING", "0"), ("GID", Gid.ToString()),
            ("GIFTGOLD", "0"), ("GOLDENRING", "0"), ("GPOINT", Gold.ToString()), ("ID", Id), ("LEVEL", Level.ToString()),
            ("MODEL", "0"), ("MPOINT", "0"), ("NEXT_EXP", NextExp.ToString()), ("NICKNAME", Nick), ("PPOINT", Gold.ToString()),
            ("RICH", "0"), ("SCOREPOINT", "0"), ("SRICH", "0"), ("TICKET", "0"), ("TPOINT", Gold.ToString()),
            ("VIP", (Vip * 30).ToString()), ("VIPEXP", VipExp.ToString()), ("VIPLV", Vip.ToString()),
        };
        return string.Join("\t", kv.Select(p => p.Item1 + "=" + p.Item2));
    }

    public string ItemString() => string.Join(",", Items.Select(p => p.Key + "#" + p.Value));
}

sealed class Kept { public int Table; public DateTime Until; }

static class World
{
    public static readonly object Gate = new object();
    public static Settings Set = new Settings();
    public static Random Rng = new Random();

    public static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
    public static readonly Dictionary<string, Account> Tokens = new Dictionary<string, Account>();
    public static readonly List<PlatformConn> Platform = new List<PlatformConn>();
    public static readonly List<ChatConn> Chat = new List<ChatConn>();
    public static readonly List<GameConn> Games = new List<GameConn>();
    /// <summary>Jackpot pools per game (47 has three).</summary>
    public static readonly Dictionary<int, double[]> Pools = new Dictionary<int, double[]>
    {
        { 40, new double[] { 5000000 } }, { 47, new double[] { 1000000, 5000000, 20000000 } },
        { 49, new double[] { 3000000 } }, { 50, new double[] { 8000000 } },
    };
    public static readonly Dictionary<int, double[]> PoolBase = Pools.ToDictionary(p => p.Key, p => (double[])p.Value.Clone());
    /// <summary>Kept (reserved) tables: game -> account id -> table.</summary>
    public static readonly Dictionary<int, Dictionary<string, Kept>> KeptTables = new Dictionary<int, Dictionary<string, Kept>>
    {
        { 40, new Dictionary<string, Kept>() }, { 47, new Dictionary<string, Kept>() },
        { 49, new Dictionary<string, Kept>() }, { 50, new Dictionary<string, Kept>() },
    };
    /// <summary>Result mode for the next spin of a game, set by a `next GAME MODE` line.</summary>
    public static readonly Dictionary<int, string> NextMode = new Dictionary<int, string>();
    static int gidSeq = 1000;

    public static void Init()
    {
        if (Set.Seed.HasValue) Rng = new Random(Set.Seed.Value);
        foreach (var (id, nick, gold) in new[]
        {
            ("TS000002", "小明", 2500000L), ("TS000003", "阿美", 880000L), ("TS000004", "大雄", 4200000L),
            ("GM001", "客服小幫手", 9900000L), ("TS000005", "幸運星", 1300000L), ("TS000006", "夜貓子", 640000L),
        })
        {
            var a = NewAccount(id, "x");
            a.Nick = nick; a.Gold = gold; a.Fake = true; a.Level = 20 + a.Gid % 30;
        }
    }

    public static Account NewAccount(string id, string pw)
    {
        var a = new Account { Id = id, Pw = pw, Gold = Set.StartGold, Gid = ++gidSeq };
        string tail = id.Split('@')[0];
        a.Nick = "玩家" + (tail.Length > 6 ? tail.Substring(tail.Length - 6) : tail);
        a.Mails.Add("歡迎來到遊戲平台！祝您遊戲愉快。");
        a.Mails.Add("新手禮包已發送，請至遊戲中查看。");
        a.Remits.Add(new Remit { No = 1, From = "GM001", Nick = "客服小幫手", Amount = 5000, Time = DateTime.Now.ToString("yyyy/MM/dd HH:mm") });
        a.VipLog.Add(DateTime.Now.ToString("yyyy/MM/dd") + " VIP經驗+300,300");
        Accounts[id] = a;
        return a;
    }

    public static Account Find(string idOrNick)
    {
        if (string.IsNullOrEmpty(idOrNick)) return null;
        if (Accounts.TryGetValue(idOrNick, out var a)) return a;
        return Accounts.Values.FirstOrDefault(x => x.Nick == idOrNick);
    }

    public static string NewToken(Account a, string prefix)
    {
        string t;
        do t = prefix + Rng.Next(0x10000000, int.MaxValue).ToString("X8"); while (Tokens.ContainsKey(t));
        Tokens[t] = a;
        return t;
    }

    public static PlatformConn PlatformOf(Account a) => Platform.FirstOrDefault(p => p.Acc == a && p.Open);
    public static ChatConn ChatOf(string nick) => Chat.FirstOrDefault(c => c.Acc != null && c.Acc.Nick == nick && c.Open);

    /// <summary>Takes the result mode queued for the next spin of a game (null: random).</summary>
    public static string TakeMode(int game)
    {
        if (!NextMode.TryGetValue(game, out var m)) return null;
        NextMode.Remove(game);
        return m;
    }

    public static void AddToPools(int game, long bet)
    {
        var p = Pools[game];
        for (int i = 0; i < p.Length; i++) p[i] += Math.Max(1, bet / (100 * (i + 1)));
    }

    public static double TakePool(int game, int k)
    {
        double v = Math.Floor(Pools[game][k]);
        Pools[game][k] = PoolBase[game][k];
        return v;
    }

    public static int R(int n) => Rng.Next(n);
    public static bool Chance(double p) => Rng.NextDouble() < p;
}
