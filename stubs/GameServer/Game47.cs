// Stand-in server (not the product's server): game server 47, STRIPPER (src/STRIPPER/Network.cs,
// Control.cs). 5 reels x 3 rows, 100 lines (Model.DoSetWinLine), symbols 0-3 high, 4-7 low, 8 wild,
// 9 jackpot (reels 3-5), 10 bonus (reels 1, 3, 5). Spin 1012 [100, lineBet] -> 1026 [A BarNo 15,
// A LineSymbols 100, A LineCount 100, IA LineWin 100, D win, D balance, I mode]. Modes (as src/STRIPPER's
// WinModeDef and Control read them): 0 none, 10 Super Spin (+5 x 1027), 20-22 jackpot 1-3
// (+1031 [k, amount]), 30 + mask Wild Burst (reel 5 wild, mask bits = reels 1-4 wild). Pools 1020-1022.
using System.Net.Sockets;

namespace GameServer;

sealed class Game47 : GameConn
{
    public Game47(Socket s) : base(s, Cipher.Seq(8)) { }
    public override int Game => 47;
    protected override int SomeoneGotJpCmd => 1023;

    public static readonly string[] Modes =
    {
        "normal      no feature",
        "superspin   Super Spin, mode 10 (bonus on reels 1, 3, 5; 5 x 1027 free spins)",
        "jp1 jp2 jp3 jackpot 1-3, modes 20/21/22 (jackpot on reels 3-5; 1031 with the pool)",
        "jpline      jackpot 1 whose reels also pay the top line",
        "wildburst   Wild Burst, mode 30 + mask (reel 5 all wild, a random set of reels 1-4 wild)",
        "bigwin      reels 1-3 all one high symbol",
        "lose        no line win",
        "smallwin    a line win below 8 x the bet (the win-line carousel)",
        "(numbers 0, 10, 20, 21, 22, 30..45 work too)",
    };

    static readonly int[][] L = Lines.FromRows(
        "11111000002222201210210121000112221001222210012101101210111021112010102121211011112110020022022022202000212021102010202020202021022012010212021202100101221101011212101012212001220020012001122201000222220001201210210012112102112100101222212200100212010102122221111122000002222111100000122220111020001122212111211000002221211100000222211111220200020222111010001022210110220010122202111202001102212111000002122201110202011202211110020012022200110211011202210022002000102202110100012122121112120100020221");

    static readonly int[][] Pay =
    {
        P(25, 100, 500), P(20, 80, 400), P(15, 60, 250), P(10, 40, 200),
        P(5, 15, 50), P(4, 12, 40), P(3, 10, 30), P(2, 8, 25), P(50, 250, 1000),
    };
    static int[] P(int a, int b, int c) => new[] { 0, 0, 0, a, b, c };

    static int Mode(string m)
    {
        switch (m)
        {
            case "normal": return 0;
            case "superspin": return 10;
            case "jp1": return 20;
            case "jp2": return 21;
            case "jp3": return 22;
            case "jpline": return 103;
            case "wildburst": return 30;
            case "bigwin": return 100;
            case "lose": return 101;
            case "smallwin": return 102;
        }
        return int.TryParse(m, out int n) && (n == 0 || n == 10 || (n >= 20 && n <= 22) || (n >= 30 && n <= 45)) ? n : -1;
    }

    public static bool Valid(string m) => Mode(m) >= 0;

    public override void PushPools()
    {
        var p = World.Pools[47];
        for (int k = 0; k < 3; k++) Send(new Msg(1020 + k).D(Math.Floor(p[k])));
    }

    protected override void Spin(Req r)
    {
        long lineBet = LineBet(r), tb = lineBet * 100;
        int mode = Mode(World.TakeMode(47) ?? "");
        if (mode < 0)
        {
            double x = World.Rng.NextDouble();
            mode = x < 0.01 ? Pick(20, 21, 22) : x < 0.03 ? 10 : x < 0.05 ? 30 : 0;
        }
        if (mode == 30) mode = 30 + World.R(16);
        int[] grid;
        (int[] syms, int[] counts, int[] wins, long total) res;
        int tries = 0;
        do { grid = Draw(mode); res = Lines.All(grid, L, 8, Pay, lineBet); }
        while ((mode == 101 && res.total > 0 || mode == 102 && (res.total == 0 || res.total >= 8 * tb)) && ++tries < 500);
        if (mode == 103) mode = 20;
        int wireMode = mode >= 100 ? 0 : mode;

        double jp = mode >= 20 && mode <= 22 ? World.TakePool(47, mode - 20) : 0;
        long win = res.total + (long)jp;                     // 1031 then takes the jackpot out of the shown line win
        long before = Acc.Gold;
        Book(tb, win);
        Send(new Msg(1026).A(grid).A(res.syms).A(res.counts).IA(res.wins).D(win).D(Acc.Gold).I(wireMode));
        if (jp > 0)
        {
            Send(new Msg(1031).I(mode - 20).D(jp));
            JackpotNotice(mode - 20, jp);
        }
        if (mode == 10)
        {
            for (int i = 0; i < 5; i++)
            {
                var g = FreeGrid();
                var fr = Lines.All(g, L, 8, Pay, lineBet);
                Acc.Gold += fr.total;
                Send(new Msg(1027).A(g).A(fr.syms).A(fr.counts).IA(fr.wins).D(fr.total).D(Acc.Gold).I(0));
            }
        }
        Finish(tb, Acc.Gold - before + tb);
    }

    // Reel strips of src/STRIPPER/symbolFuc.cs: bonus on reels 1, 3, 5; jackpot on reels 3, 4, 5.
    static bool BonusReel(int reel) => reel == 0 || reel == 2 || reel == 4;
    static bool JpReel(int reel) => reel >= 2;

    static int[] Draw(int mode)
    {
        var g = new int[15];
        for (int i = 0; i < 15; i++)
        {
            int reel = i % 5;
            double x = World.Rng.NextDouble();
            g[i] = x < 0.04 && BonusReel(reel) ? 10 : x > 0.96 && JpReel(reel) ? 9 : World.R(8);
        }
        // no trigger by chance: never a bonus on all of reels 1, 3, 5 nor a jackpot on all of reels 3-5
        if (new[] { 0, 2, 4 }.All(reel => Has(g, reel, 10))) Clear(g, 4, 10);
        if (new[] { 2, 3, 4 }.All(reel => Has(g, reel, 9))) Clear(g, 4, 9);
        if (mode == 10)
        {
            for (int reel = 2; reel < 5; reel++) Clear(g, reel, 9);
            foreach (int reel in new[] { 0, 2, 4 }) if (!Has(g, reel, 10)) g[World.R(3) * 5 + reel] = 10;
        }
        else if (mode >= 20 && mode <= 22 || mode == 103)
        {
            Clear(g, 4, 10);
            if (mode == 103) g[0] = g[1] = g[2] = 0;                      // the top line pays
            for (int reel = 2; reel < 5; reel++) if (!Has(g, reel, 9)) g[(mode == 103 ? 1 + World.R(2) : World.R(3)) * 5 + reel] = 9;
        }
        else if (mode >= 30 && mode <= 45)
        {
            int mask = mode - 30;
            for (int reel = 0; reel < 5; reel++)
                if (reel == 4 || (mask & (1 << reel)) != 0)
                    for (int row = 0; row < 3; row++) g[row * 5 + reel] = 8;
        }
        else if (mode == 100)
        {
            int s = World.R(4);
            for (int i = 0; i < 15; i++) if (i % 5 <= 2) g[i] = s;
        }
        return g;
    }

    /// <summary>
    /// A Super Spin result: reels 1-2 one high symbol (the 2-wide giant), reels 3-5 one shared column
    /// whose wild rows follow the client's repeating [8,8,8,x,x] strip.
    /// </summary>
    static int[] FreeGrid()
    {
        var g = new int[15];
        int h = World.R(4);
        string[] windows = { "WWW", "WWx", "Wxx", "xxW", "xWW" };
        string w = windows[World.R(windows.Length)];
        for (int row = 0; row < 3; row++)
        {
            g[row * 5] = g[row * 5 + 1] = h;
            int c = w[row] == 'W' ? 8 : World.R(8);
            g[row * 5 + 2] = g[row * 5 + 3] = g[row * 5 + 4] = c;
        }
        return g;
    }

    static bool Has(int[] g, int reel, int sym) => g[reel] == sym || g[5 + reel] == sym || g[10 + reel] == sym;
    static void Clear(int[] g, int reel, int sym) { for (int row = 0; row < 3; row++) if (g[row * 5 + reel] == sym) g[row * 5 + reel] = World.R(8); }
}
