// Stand-in server (not the product's server): game server 40, the root SH game (src/SHNetWork.cs,
// src/Control.cs). 5 reels x 3 rows, 50 lines (SHModel.DoSetWinLine), symbols 0-3 low, 4-7 high,
// 8 wild, 9 jackpot, 10 bonus. Spin 1012 [50, lineBet] -> 1024 [A BarNo 15, A LineSymbols 50,
// A LineCount 50, IA LineWin 50, D win, D balance, I mode]; mode 6-8 jackpot, 10 bonus pick (+1025),
// 11 lucky wheel (+1026), 12 free spins (+6 x 1027).
using System.Net.Sockets;

namespace GameServer;

sealed class Game40 : GameConn
{
    public Game40(Socket s) : base(s, Cipher.Seq(16)) { }
    public override int Game => 40;

    public static readonly string[] Modes =
    {
        "normal   no feature",
        "jp1 jp2 jp3   jackpot, modes 6/7/8 (5/6/7 jackpot symbols)",
        "pick     bonus pick, mode 10 (bonus symbols on reels 2-4; 1025 pays 8 x total bet)",
        "wheel    lucky wheel, mode 11 (1026 wheel stops)",
        "free     free spins, mode 12 (6 x 1027 with the moving wild reel)",
        "free0    free spins that win nothing (a reel of bonus symbols blocks every line)",
        "wheelmore  lucky wheel that stops on MORE and spins again",
        "wheelline  lucky wheel whose reels also pay the top line",
        "bigwin   reels 1-3 all one high symbol (every line wins)",
        "lose     no line win",
        "small    a line win under 8 x the total bet",
        "grid:a,b,...  these 15 cells (row-major, top row first), lines paid as drawn",
        "(numbers 0, 6, 7, 8, 10, 11, 12 work too)",
    };

    // rows per reel of the 50 lines, SHModel.DoSetWinLine order (digit 0 = top row)
    static readonly int[][] L = Lines.FromRows(
        "1111100000222220121021012100011222100122221001210110121011102111201010212121101111211002002202202220200021202110201020202020202102201201021002120210010122110101121210101221200200121220000112220100022222000120121021001211210211210010122221220010021201");

    // pay x line bet for 3/4/5 of a kind; 9 and 10 do not pay on lines
    static readonly int[][] Pay =
    {
        P(5, 15, 50), P(5, 15, 50), P(8, 20, 75), P(8, 20, 75),
        P(10, 40, 150), P(15, 50, 200), P(20, 75, 300), P(25, 100, 500), P(50, 200, 1000),
    };
    static int[] P(int a, int b, int c) => new[] { 0, 0, 0, a, b, c };

    // lucky wheel tables of src/Storage.cs
    static readonly int[] Reward = { 10, 1, 3, 6, 2, 3, 8, 1, 3, 6, 2, 3 };
    static readonly int[] Multi1 = { -1, 2, 3, 1, -1, 2, 3, 1 };
    static readonly int[] Multi2 = { 12, 2, 6, 4, 10, 2, 8, 4 };

    static int Mode(string m) => m switch
    {
        "jp1" or "6" => 6, "jp2" or "7" => 7, "jp3" or "8" => 8,
        "pick" or "10" => 10, "wheel" or "11" => 11, "free" or "12" => 12, "free0" => 102, "wheelmore" => 103, "wheelline" => 106,
        "bigwin" => 100, "lose" => 101, "normal" or "0" => 0, "small" => 104,
        _ when Grid(m) != null => 105,
        _ => -1,
    };

    public static bool Valid(string m) => Mode(m) >= 0;

    static int[] Grid(string m)
    {
        if (!m.StartsWith("grid:")) return null;
        var v = m.Substring(5).Split(',').Select(x => int.TryParse(x, out int n) && n >= 0 && n <= 10 ? n : -1).ToArray();
        return v.Length == 15 && v.All(n => n >= 0) ? v : null;
    }

    protected override void Spin(Req r)
    {
        long lineBet = LineBet(r), tb = lineBet * 50;
        string asked = World.TakeMode(40) ?? "";
        int mode = Mode(asked);
        if (mode < 0)
        {
            double x = World.Rng.NextDouble();
            mode = x < 0.01 ? Pick(6, 7, 8) : x < 0.03 ? 10 : x < 0.05 ? 11 : x < 0.07 ? 12 : 0;
        }
        int[] grid;
        (int[] syms, int[] counts, int[] wins, long total) res;
        int tries = 0;
        do { grid = mode == 105 ? Grid(asked) : Draw(mode); res = Lines.All(grid, L, 8, Pay, lineBet); }
        while ((mode == 101 && res.total > 0 || mode == 104 && (res.total == 0 || res.total >= 8 * tb)) && ++tries < 500);
        int wireMode = mode == 102 ? 12 : mode == 103 || mode == 106 ? 11 : mode >= 100 ? 0 : mode;

        double jp = 0;
        if (mode >= 6 && mode <= 8) jp = World.TakePool(40, 0);
        long win = res.total + (long)jp;
        Book(tb, win);
        long before = Acc.Gold - win + tb;
        // Jackpot modes carry the jackpot in WinPoint (the client shows it as the jackpot win).
        Send(new Msg(1024).A(grid).A(res.syms).A(res.counts).IA(res.wins).D(win).D(Acc.Gold).I(wireMode));

        if (mode == 10)
        {
            long w = 8 * tb;
            Acc.Gold += w;
            Send(new Msg(1025).D(w).D(Acc.Gold));
        }
        else if (wireMode == 11)
        {
            int r0 = World.R(12), m0 = mode == 103 ? 4 * World.R(2) : World.R(8);
            string stops;
            long w;
            if (Multi1[m0] == -1)
            {
                int r1 = World.R(12), m1 = World.R(8);
                stops = r0 + "," + m0 + "#" + r1 + "," + m1 + "#";
                w = (Reward[r0] + Reward[r1]) * Multi2[m1] * tb;
            }
            else { stops = r0 + "," + m0 + "#"; w = Reward[r0] * Multi1[m0] * tb; }
            Acc.Gold += w;
            Send(new Msg(1026).S(stops).D(w).D(Acc.Gold));
        }
        else if (wireMode == 12)
        {
            // spin i has reel 4-i all wild (i = 0..4), spin 5 reels 0 and 1 (src/ReelRotate.cs DoFreeSpinFire);
            // the other cells are high-pay symbols, as the client's free-spin strips (symbolFuc.AnticipationSymbol)
            for (int i = 0; i < 6; i++)
            {
                var g = Enumerable.Range(0, 15).Select(_ => 4 + World.R(4)).ToArray();
                var wild = i < 5 ? new[] { 4 - i } : new[] { 0, 1 };
                foreach (int reel in wild)
                    for (int row = 0; row < 3; row++) g[row * 5 + reel] = 8;
                if (mode == 102)
                    for (int row = 0; row < 3; row++) g[row * 5 + (wild.Contains(1) ? 2 : 1)] = 10;
                var fr = Lines.All(g, L, 8, Pay, lineBet);
                Acc.Gold += fr.total;
                Send(new Msg(1027).A(g).A(fr.syms).A(fr.counts).IA(fr.wins).D(fr.total).D(Acc.Gold).I(0));
            }
        }
        if (jp > 0) JackpotNotice(0, jp);
        Finish(tb, Acc.Gold - before + tb);
    }

    /// <summary>
    /// 15 cells, row-major, top row first. Random draws never show bonus symbols on all of reels
    /// 2-4 nor more than two jackpot symbols, so features come only with their mode.
    /// </summary>
    static int[] Draw(int mode)
    {
        var g = new int[15];
        for (int i = 0; i < 15; i++)
        {
            double x = World.Rng.NextDouble();
            g[i] = x < 0.04 ? 8 : x < 0.06 ? 9 : (x < 0.09 && i % 5 >= 1 && i % 5 <= 3) ? 10 : World.R(8);
        }
        bool feature = mode == 10 || mode == 11 || mode == 12 || mode >= 102;
        // no bonus trigger unless a feature mode
        if (!feature && Enumerable.Range(1, 3).All(reel => Col(g, reel).Contains(10)))
            for (int row = 0; row < 3; row++) if (g[row * 5 + 3] == 10) g[row * 5 + 3] = World.R(8);
        // at most two jackpot symbols unless a jackpot mode
        int jpSeen = 0;
        for (int i = 0; i < 15; i++) if (g[i] == 9 && ++jpSeen > 2) g[i] = World.R(8);
        if (feature)
        {
            for (int i = 0; i < 15; i++) if (g[i] == 9 || g[i] == 10) g[i] = World.R(8);
            for (int reel = 1; reel <= 3; reel++) g[(mode == 106 ? 1 + World.R(2) : World.R(3)) * 5 + reel] = 10;
            if (mode == 106) g[0] = g[1] = g[2] = 4;                      // the top line pays
        }
        else if (mode >= 6 && mode <= 8)
        {
            for (int i = 0; i < 15; i++) if (g[i] == 9 || g[i] == 10) g[i] = World.R(8);
            var cells = new List<int>();
            for (int reel = 0; reel < 5; reel++) cells.Add(World.R(3) * 5 + reel);
            var rest = Enumerable.Range(0, 15).Except(cells).OrderBy(_ => World.Rng.Next()).Take(mode - 6);
            foreach (int c in cells.Concat(rest)) g[c] = 9;
        }
        else if (mode == 100)
        {
            int s = 4 + World.R(4);
            for (int i = 0; i < 15; i++) if (i % 5 <= 2) g[i] = s;
        }
        return g;
    }

    static int[] Col(int[] g, int reel) => new[] { g[reel], g[5 + reel], g[10 + reel] };
}
