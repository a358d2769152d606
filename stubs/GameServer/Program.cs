// Stand-in server (not the product's server): a plain stand-in, on 127.0.0.1, for the servers the
// client in src/ talks to, which cannot be had: the platform server (game type 0, src/Network.cs),
// the chat server (-1, src/ChatNetwork.cs), the game servers 40 (src/SHNetWork.cs), 47
// (src/STRIPPER/Network.cs), 49 (the S2C table of src/G49/SPNetwork.cs) and 50
// (src/G50/G50Network.cs), and the HTTP sign-in look-up / ranking / marquee. Wire format and cipher:
// those that src/GenericConnector.cs, GenericDataParser.cs and GenericEncryptor.cs read, written here
// with its own small codec (Wire.cs).
//
// Usage:  dotnet run --project stubs/GameServer [-- options]
//   --ip 127.0.0.1   --platform 20000   --chat 20001   --http 20080
//   --g40 20040   --g47 20047   --g49 20049   --g50 20050
//   --assets DIR     files served over HTTP (default: the repo's assets/ when found)
//   --marquee FILE   served at /game_client/in_game_marquee.xml (default: ASSETS/game_client/in_game_marquee.xml)
//   --keepalive S    seconds of silence on a link before a keep-alive frame (default 10)
//   --gold N         starting balance of a new account (default 1000000)
//   --seed N         fixed random seed
// Standard input:
//   next GAME MODE   the next spin of GAME (40, 47, 49, 50) ends in MODE (`help` lists the modes);
//                    the server answers "next spin of game GAME: MODE" when it has taken it
//   msg TEXT         a system message to every game client (1001) and platform client (1017)
//   level ID LV [VIP] sets an account's level (and VIP level) and sends it the player data, unless
//                    it is in a game (the lobby's refresh on the way back carries it)
//   drop GAME        closes every link of that game (the client's disconnect notice)
//   status           connections and balances
//   help
// Accounts: any account logs in (created on first use) except "baduser" or the password "badpass"
// (login result -1) and "dupuser" (-2). Tables: see Slots.cs (t%10==7 taken, t%10==3 password 1234,
// t%30==29 full). Every frame received and sent is logged as one line: id and fields.
using System.Net;
using System.Net.Sockets;

namespace GameServer;

static class Program
{
    static readonly Dictionary<int, (string[] help, Func<string, bool> valid)> GameModes = new()
    {
        { 40, (Game40.Modes, Game40.Valid) },
        { 47, (Game47.Modes, Game47.Valid) },
        { 49, (Game49.Modes, Game49.Valid) },
        { 50, (Game50.Modes, Game50.Valid) },
    };

    static int Main(string[] args)
    {
        var s = World.Set;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string k = args[i].TrimStart('-'), v = args[i + 1];
            switch (k)
            {
                case "ip": s.Ip = v; break;
                case "platform": s.Platform = int.Parse(v); break;
                case "chat": s.Chat = int.Parse(v); break;
                case "http": s.Http = int.Parse(v); break;
                case "g40": case "g47": case "g49": case "g50": s.GamePorts[int.Parse(k.Substring(1))] = int.Parse(v); break;
                case "assets": s.Assets = v; break;
                case "marquee": s.Marquee = v; break;
                case "keepalive": s.KeepAlive = int.Parse(v); break;
                case "gold": s.StartGold = long.Parse(v); break;
                case "seed": s.Seed = int.Parse(v); break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        s.Assets ??= FindAssets();
        s.Marquee ??= s.Assets != null ? Path.Combine(s.Assets, "game_client", "in_game_marquee.xml") : null;
        World.Init();

        Listen(s.Platform, "platform", so => new PlatformConn(so));
        Listen(s.Chat, "chat", so => new ChatConn(so));
        Listen(s.GamePorts[40], "game 40", so => new Game40(so));
        Listen(s.GamePorts[47], "game 47", so => new Game47(so));
        Listen(s.GamePorts[49], "game 49", so => new Game49(so));
        Listen(s.GamePorts[50], "game 50", so => new Game50(so));
        new Thread(() => Http.Run(s.Http)) { IsBackground = true }.Start();
        new Thread(KeepAlive) { IsBackground = true }.Start();
        Log.Line("assets " + (s.Assets ?? "(none)") + ", marquee " + (s.Marquee ?? "(none)") + "; type `help` for commands");

        string line;
        while ((line = Console.ReadLine()) != null) Command(line.Trim());
        Thread.Sleep(Timeout.Infinite);                                  // stdin closed: keep serving
        return 0;
    }

    static void Listen(int port, string name, Func<Socket, Conn> make)
    {
        var l = new TcpListener(IPAddress.Parse(World.Set.Ip), port);
        l.Start();
        Log.Line("[" + name + "] listening on " + World.Set.Ip + ":" + port);
        new Thread(() =>
        {
            while (true)
            {
                var so = l.AcceptSocket();
                so.NoDelay = true;
                so.SendTimeout = 5000;                                   // a client that stops reading cannot stall the others
                var c = make(so);
                Log.Line(c.Tag + " connected from " + so.RemoteEndPoint);
                new Thread(c.Run) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>A frame on every link that was silent for KeepAlive seconds (the client's watchdog closes it after 45 s).</summary>
    static void KeepAlive()
    {
        while (true)
        {
            Thread.Sleep(1000);
            lock (World.Gate)
            {
                var due = DateTime.UtcNow.AddSeconds(-World.Set.KeepAlive);
                foreach (var p in World.Platform.Where(c => c.Open && c.LastSent < due).ToList()) p.Send(new Msg(1018));
                foreach (var c in World.Chat.Where(c => c.Open && c.LastSent < due).ToList()) c.Send(new Msg(1001).I(0));
                foreach (var g in World.Games.Where(c => c.Open && c.LastSent < due).ToList()) g.PushPools();
            }
        }
    }

    static void Command(string line)
    {
        var w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        lock (World.Gate)
        {
            switch (w[0].ToLowerInvariant())
            {
                case "next":
                    if (w.Length < 3 || !int.TryParse(w[1], out int g) || !GameModes.ContainsKey(g) || !GameModes[g].valid(w[2].ToLowerInvariant()))
                    { Console.WriteLine("usage: next GAME MODE (see help)"); break; }
                    World.NextMode[g] = w[2].ToLowerInvariant();
                    Log.Line("next spin of game " + g + ": " + w[2]);
                    break;
                case "msg":
                    string text = line.Substring(3).Trim();
                    foreach (var c in World.Games.Where(c => c.Open).ToList()) c.Send(new Msg(1001).S(text));
                    foreach (var p in World.Platform.Where(c => c.Open).ToList()) p.Send(new Msg(1017).S("系統訊息").S("公告").S(text));
                    break;
                case "level":                                                // level ACCOUNT LEVEL [VIP]
                    var a = w.Length > 2 ? World.Find(w[1]) : null;
                    var lv = a != null ? w[2].Split(' ') : null;
                    if (a == null || !int.TryParse(lv[0], out a.Level) || (lv.Length > 1 && !int.TryParse(lv[1], out a.Vip)))
                    { Console.WriteLine("usage: level ACCOUNT LEVEL [VIP]"); break; }
                    if (!World.Games.Any(c => c.Open && c.Acc == a)) World.PlatformOf(a)?.SendInfo();
                    break;
                case "drop":                                             // closes the links of a game (the client sees a disconnect)
                    foreach (var c in World.Games.Where(c => c.Open && w.Length > 1 && c.Game.ToString() == w[1]).ToList()) c.Close();
                    break;
                case "status":
                    foreach (var p in World.Platform) Console.WriteLine(p.Tag + " gold " + p.Acc?.Gold);
                    foreach (var c in World.Chat) Console.WriteLine(c.Tag);
                    foreach (var c in World.Games) Console.WriteLine(c.Tag + " gold " + c.Acc?.Gold);
                    Console.WriteLine("pools " + string.Join(", ", World.Pools.Select(p => p.Key + ":" + string.Join("/", p.Value.Select(v => (long)v)))));
                    break;
                case "help":
                    Console.WriteLine("next GAME MODE | msg TEXT | level ACCOUNT LEVEL [VIP] | drop GAME | status | help");
                    foreach (var kv in GameModes)
                    {
                        Console.WriteLine("modes of game " + kv.Key + ":");
                        foreach (var h in kv.Value.help) Console.WriteLine("  " + h);
                    }
                    break;
                default:
                    Console.WriteLine("unknown command (help lists them)");
                    break;
            }
        }
    }

    /// <summary>The repo's assets/ directory: walk up from the working and program directories.</summary>
    static string FindAssets()
    {
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "assets")) && Directory.Exists(Path.Combine(d.FullName, "src")))
                    return Path.Combine(d.FullName, "assets");
        }
        return null;
    }
}
