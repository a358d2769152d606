// Stand-in server (not the product's server): game server 49, G49 (src/G49, the S2C table of
// G49/SPNetwork.cs: the small-valued arrays as ArrayType, LineWin as IntArrayType). 5 reels x 4 rows, 40 lines
// (SPGameDefine.lineSite), symbols 0-3 low, 4-7 high, 8 wild (reel 3 only: it turns reel 3 wild and
// brings two re-spins), 9 jackpot (reels 3-5), 10 feature (reels 1, 3, 5). Spin 1012 [40, lineBet]
// -> 1024 [A BarNo 60 = 3 layers x 20 (255 = no layer), A LineSymbols 120, A LineCount 120,
// IA LineWin 120, D win, D balance, I mode]; 3 jackpots -> 1021 with the player's id; 3 features ->
// one of 1025 (instant prize), 1026 (5 free spins), 1027 (card list).
using System.Net.Sockets;

namespace GameServer;

sealed class Game49 : GameConn
{
    public Game49(Socket s) : base(s, Cipher.Seq(8)) { }
    public override int Game => 49;

    public static readonly string[] Modes =
    {
        "normal    no feature",
        "wild      a wild on reel 3: reel 3 wild, re-spins with reels 3-4 and 2-4 wild (3 layers)",
        "jackpot   jackpot symbols on reels 3-5 (1021 with the pool)",
        "bonus1    feature, instant prize (1025, 8 x total bet)",
        "bonus2    feature, 5 free spins with reel 3 wild (1026)",
        "bonus3    feature, card pick (1027)",
        "bonus     feature of a random type",
        "bigwin    reels 1-3 all one high symbol",
        "listen    two feature scatters (reels 1 and 3): anticipation on reel 5, no feature",
        "lose      no line win",
    };

    static readonly int[][] L =
    {
        new[] { 0, 1, 2, 3, 4 }, new[] { 5, 6, 7, 8, 9 }, new[] { 10, 11, 12, 13, 14 }, new[] { 15, 16, 17, 18, 19 },
        new[] { 0, 6, 12, 8, 4 }, new[] { 5, 11, 17, 13, 9 }, new[] { 10, 6, 2, 8, 14 }, new[] { 15, 11, 7, 13, 19 },
        new[] { 0, 6, 7, 8, 4 }, new[] { 5, 1, 2, 3, 9 }, new[] { 10, 16, 17, 18, 14 }, new[] { 15, 11, 12, 13, 19 },
        new[] { 0, 1, 7, 3, 4 }, new[] { 5, 6, 2, 8, 9 }, new[] { 10, 11, 17, 13, 14 }, new[] { 15, 16, 12, 18, 19 },
        new[] { 0, 1, 2, 8, 14 }, new[] { 5, 6, 12, 18, 19 }, new[] { 10, 11, 7, 3, 4 }, new[] { 15, 16, 17, 13, 9 },
        new[] { 0, 6, 12, 18, 19 }, new[] { 5, 1, 2, 8, 9 }, new[] { 10, 16, 17, 13, 14 }, new[] { 15, 11, 7, 3, 4 },
        new[] { 0, 6, 2, 3, 4 }, new[] { 5, 1, 7, 8, 9 }, new[] { 10, 16, 12, 13, 14 }, new[] { 15, 11, 17, 18, 19 },
        new[] { 0, 1, 7, 13, 19 }, new[] { 5, 6, 2, 3, 9 }, new[] { 10, 11, 17, 18, 14 }, new[] { 15, 16, 12, 8, 4 },
        new[] { 0, 6, 7, 13, 14 }, new[] { 5, 1, 2, 3, 4 }, new[] { 10, 16, 17, 18, 19 }, new[] { 15, 11, 12, 8, 9 },
        new[] { 0, 6, 2, 8, 4 }, new[] { 5, 1, 7, 3, 9 }, new[] { 10, 16, 12, 18, 14 }, new[] { 15, 11, 17, 13, 19 },
    };

    static readonly int[][] Pay =
    {
        P(5, 10, 25), P(5, 10, 25), P(4, 8, 20), P(4, 8, 20),
        P(10, 30, 100), P(12, 40, 150), P(15, 50, 200), P(20, 75, 300), P(30, 100, 500),
    };
    static int[] P(int a, int b, int c) => new[] { 0, 0, 0, a, b, c };

    static readonly string[] Names = { "normal", "wild", "jackpot", "bonus1", "bonus2", "bonus3", "bonus", "bigwin", "listen", "lose" };
    public static bool Valid(string m) => Names.Contains(m);

    /// <summary>One spin layer: 20 cells and its 40 line results.</summary>
    sealed class Layer
    {
        public int[] Cells;
        public (int[] syms, int[] counts, int[] wins, long total) R;
    }

    protected override void Spin(Req r)
    {
        long lineBet = LineBet(r), tb = lineBet * 40;
        string mode = World.TakeMode(49);
        if (mode == null)
        {
            double x = World.Rng.NextDouble();
            mode = x < 0.01 ? "jackpot" : x < 0.04 ? "bonus" : x < 0.12 ? "wild" : "normal";
        }
        if (mode == "bonus") mode = "bonus" + (1 + World.R(3));

        var layers = new List<Layer>();
        int tries = 0;
        do
        {
            layers.Clear();
            layers.Add(Eval(Draw(mode), lineBet));
            if (mode == "wild")
            {
                layers.Add(Eval(Respin(2, 3), lineBet));         // re-spin 1: reels 3-4 wild
                layers.Add(Eval(Respin(2, 3, 1), lineBet));      // re-spin 2: reels 2-4 wild
            }
        }
        while (mode == "lose" && layers[0].R.total > 0 && ++tries < 200);

        long lineWin = layers.Sum(l => l.R.total);
        double jp = mode == "jackpot" ? World.TakePool(49, 0) : 0;
        long before = Acc.Gold;
        Book(tb, lineWin + (long)jp);
        var (bar, syms, counts, wins) = Pack(layers);
        int wireMode = mode == "wild" ? 1 : mode == "jackpot" ? 2 : mode.StartsWith("bonus") ? 3 : 0;
        Send(new Msg(1024).A(bar).A(syms).A(counts).IA(wins).D(lineWin).D(Acc.Gold).I(wireMode));
        if (jp > 0) JackpotNotice(0, jp);

        if (mode == "bonus1")
        {
            long w = 8 * tb;
            Acc.Gold += w;
            Send(new Msg(1025).D(w).D(Acc.Gold));
        }
        else if (mode == "bonus2")
        {
            // five free spins; reel 3 is wild in each (the client opens wild effect 0); some win nothing
            var all = new List<(int[], int[], int[], int[])>();
            long total = 0;
            for (int i = 0; i < 5; i++)
            {
                Layer l = Eval(Respin(2), lineBet);
                total += l.R.total;
                all.Add(Pack(new List<Layer> { l }));
            }
            Acc.Gold += total;
            Send(new Msg(1026).A(all.SelectMany(a => a.Item1).ToArray()).A(all.SelectMany(a => a.Item2).ToArray())
                .A(all.SelectMany(a => a.Item3).ToArray()).IA(all.SelectMany(a => a.Item4).ToArray()).D(total).D(Acc.Gold));
        }
        else if (mode == "bonus3")
        {
            // cards: 1 +2, 2 +3, 3 +5, 4 +10 to the number; 5/6/7 add 1/2/3 to the multiplier; 0 ends
            int picks = 2 + World.R(7);                           // cards opened before the end card (8 = no end card)
            var cards = new int[8];
            int number = 1, multi = 1;
            for (int k = 0; k < 8; k++)
            {
                cards[k] = k == picks ? 0 : 1 + World.R(7);
                if (k < picks)
                    switch (cards[k]) { case 1: number += 2; break; case 2: number += 3; break; case 3: number += 5; break; case 4: number += 10; break; default: multi += cards[k] - 4; break; }
            }
            long w = (long)number * multi * tb;
            Acc.Gold += w;
            Send(new Msg(1027).A(cards).D(w).D(Acc.Gold));
        }
        Finish(tb, Acc.Gold - before + tb);
    }

    Layer Eval(int[] cells, long lineBet) => new Layer { Cells = cells, R = Lines.All(cells, L, 8, Pay, lineBet) };

    /// <summary>Three layers (unused ones as 255) flattened in the client's 20 / 40 per layer order.</summary>
    static (int[] bar, int[] syms, int[] counts, int[] wins) Pack(List<Layer> layers)
    {
        var bar = new List<int>(); var syms = new List<int>(); var counts = new List<int>(); var wins = new List<int>();
        for (int k = 0; k < 3; k++)
        {
            if (k < layers.Count)
            {
                bar.AddRange(layers[k].Cells); syms.AddRange(layers[k].R.syms); counts.AddRange(layers[k].R.counts); wins.AddRange(layers[k].R.wins);
            }
            else
            {
                bar.AddRange(Enumerable.Repeat(255, 20)); syms.AddRange(Enumerable.Repeat(255, 40));
                counts.AddRange(new int[40]); wins.AddRange(new int[40]);
            }
        }
        return (bar.ToArray(), syms.ToArray(), counts.ToArray(), wins.ToArray());
    }

    static int Cell(int row, int reel) => row * 5 + reel;

    /// <summary>Layer 0. Features and the wild come only with their mode.</summary>
    static int[] Draw(string mode)
    {
        var g = new int[20];
        for (int i = 0; i < 20; i++) g[i] = World.R(8);
        bool plain = mode == "normal" || mode == "lose";
        if (plain)
        {
            foreach (int reel in new[] { 0, 2, 4 }) if (World.Chance(0.05)) g[Cell(World.R(4), reel)] = 10;
            foreach (int reel in new[] { 2, 3, 4 }) if (World.Chance(0.05) && !Col(g, reel).Contains(10)) g[Cell(World.R(4), reel)] = 9;
            if (g.Count(x => x == 10) >= 3) Clear(g, 4, 10);
            if (g.Count(x => x == 9) >= 3) Clear(g, 4, 9);
        }
        else if (mode == "wild")
            for (int row = 0; row < 4; row++) g[Cell(row, 2)] = 8;   // the client shows one wild, then turns the reel wild
        else if (mode == "jackpot")
            foreach (int reel in new[] { 2, 3, 4 }) g[Cell(World.R(4), reel)] = 9;
        else if (mode.StartsWith("bonus") || mode == "listen")
            foreach (int reel in mode == "listen" ? new[] { 0, 2 } : new[] { 0, 2, 4 }) g[Cell(World.R(4), reel)] = 10;
        else if (mode == "bigwin")
        {
            int s = 4 + World.R(4);
            for (int i = 0; i < 20; i++) if (i % 5 <= 2) g[i] = s;
        }
        return g;
    }

    /// <summary>A re-spin or free-spin layer: plain symbols with the given reels all wild.</summary>
    static int[] Respin(params int[] wildReels)
    {
        var g = new int[20];
        for (int i = 0; i < 20; i++) g[i] = wildReels.Contains(i % 5) ? 8 : World.R(8);
        return g;
    }

    static int[] Col(int[] g, int reel) => new[] { g[reel], g[5 + reel], g[10 + reel], g[15 + reel] };
    static void Clear(int[] g, int reel, int sym) { for (int row = 0; row < 4; row++) if (g[Cell(row, reel)] == sym) g[Cell(row, reel)] = World.R(8); }
}
