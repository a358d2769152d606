// Stand-in server (not the product's server): game server 50, G50 (src/G50/G50Network.cs, Control.cs,
// G50MainGame.cs). A 6 x 6 board of bears (pos = row * 6 + col; 0-4 colours, 5 wild, 6 bonus). A line
// is 3 or more of one colour (wild joins) in a row, column or diagonal; lines burst, every bear ages a
// step (a bear that lived 3 steps bursts too), burst cells are refilled, and this cascades while lines
// form. Spin 1012 [lineBet] -> 1029 history, 1024 [D win, D balance, I bonus step, I spins since the
// last bonus, S NewSymbol, S WinSymbol]; a bonus (3 bonus bears on the board at step >= 1) ->
// 1021 (jackpot, when the bonus collects all 5 colours) and 1025 [D win, D balance, I jackpot round,
// S NewSymbol, S WinSymbol]. Race page 1017 -> 1030.
using System.Net.Sockets;
using System.Text;

namespace GameServer;

sealed class Game50 : GameConn
{
    public Game50(Socket s) : base(s, Encoding.UTF8.GetBytes("ENCRYPT_CODE_PLACEHOLDER")) { }
    public override int Game => 50;
    protected override int TableCount => 90;
    protected override int TablesPerList => 30;
    protected override int SomeConfirmCmd => 1027;

    public static readonly string[] Modes =
    {
        "normal    lines by chance, no bonus",
        "cascade   at least two cascade steps",
        "bonus     bonus game (3 bonus bears; entered at step 1), no jackpot",
        "jackpot   bonus game that collects all 5 colours (1021 jackpot)",
        "bigwin    a cascade worth 8 to 19 x the bet (Big Win; a row of 6 of one colour)",
        "megawin   a cascade worth 20 x the bet or more (Mega Win)",
        "lose      no line",
    };

    static readonly string[] Names = { "normal", "cascade", "bonus", "jackpot", "bigwin", "megawin", "lose" };
    public static bool Valid(string m) => Names.Contains(m);

    const int Empty = -1, Wild = 5, Bonus = 6;
    /// <summary>
    /// Odds x total bet for a line of colour c and length 3, 4, 5, 6 (for the pay table
    /// G50MainGameDefine.OddsTable[c * 4 + length - 3]).
    /// </summary>
    public static readonly double[] Odds =
    {
        0.2, 0.5, 1.5, 5,   0.3, 0.8, 2, 6,   0.5, 1, 3, 8,   0.8, 1.5, 4, 10,   1, 2, 5, 15,
    };
    static readonly (int dr, int dc)[] Dirs = { (0, 1), (1, 0), (1, 1), (1, -1) };   // pos steps 1, 6, 7, 5

    protected override void OnEntered() => SendHistory();

    void SendHistory() => Send(new Msg(1029).I(Acc.SinceBonus).IA(Acc.BonusGaps.ToArray()));

    protected override bool Other(int cmd, Req r)
    {
        if (cmd != 1017) return false;
        Send(new Msg(1030).S(World.NewToken(Acc, "W")));                // race page token
        return true;
    }

    /// <summary>One cascade step: its points and its lines as (position, refill colour) cells.</summary>
    sealed class Step { public int Point; public List<List<(int pos, int type)>> Lines; }

    protected override void Spin(Req r)
    {
        long tb = Math.Max(1, LineBet(r));
        string mode = World.TakeMode(50);
        if (mode == null)
        {
            double x = World.Rng.NextDouble();
            mode = x < 0.01 ? "jackpot" : x < 0.03 ? "bonus" : "normal";
        }

        var board = new int[36];
        var age = new int[36];
        List<Step> steps; Dictionary<int, string> refills; int bonusStep; string first;
        int tries = 0;
        while (true)
        {
            Fill(board, mode);
            for (int i = 0; i < 36; i++) age[i] = 1;
            first = BoardString(board, Enumerable.Range(0, 36));
            (steps, refills, bonusStep) = Cascade(board, age, mode, tb);
            bool ok = mode switch
            {
                "lose" => steps.Count == 0,
                "cascade" => steps.Count >= 2,
                "bigwin" => steps.Count >= 2 && steps.Sum(s => (long)s.Point) / tb is >= 8 and < 20,
                "megawin" => steps.Count >= 2 && steps.Sum(s => (long)s.Point) >= 20 * tb,
                "bonus" or "jackpot" => bonusStep > 0,
                _ => bonusStep == 0,
            };
            if (ok || ++tries > 300) break;
        }

        long win = steps.Sum(s => (long)s.Point);
        var news = new List<string> { "0=" + first };
        news.AddRange(refills.OrderBy(k => k.Key).Select(k => k.Key + "=" + k.Value));
        string winSymbol = string.Join("#", steps.Select((s, i) => i + "=" + s.Point + "=" + string.Join(";", s.Lines.Select(l => string.Join("/", l.Select(c => c.pos + "," + c.type))))));

        long before = Acc.Gold;
        Book(tb, win);
        if (bonusStep > 0) { Acc.BonusGaps.Insert(0, Acc.SinceBonus + 1); Acc.BonusGaps.RemoveAt(Acc.BonusGaps.Count - 1); Acc.SinceBonus = 0; }
        else Acc.SinceBonus++;
        SendHistory();
        Send(new Msg(1024).D(win).D(Acc.Gold).I(bonusStep).I(Acc.SinceBonus).S(string.Join("#", news)).S(winSymbol));

        if (bonusStep > 0)
        {
            var (bonusNew, bonusWin, bonusPoint, jpRound) = BonusGame(tb, mode == "jackpot" ? 5 : mode == "bonus" ? 1 + World.R(4) : 1 + World.R(5), mode == "jackpot");
            double jp = 0;
            if (jpRound > 0) { jp = World.TakePool(50, 0); JackpotNotice(0, jp); }    // 1021 before the bonus reaches the jackpot round
            Acc.Gold += bonusPoint + (long)jp;
            Send(new Msg(1025).D(bonusPoint).D(Acc.Gold).I(jpRound).S(bonusNew).S(bonusWin));
        }
        Finish(tb, Acc.Gold - before + tb);
    }

    // ---- main board -------------------------------------------------------------------------------

    static void Fill(int[] b, string mode)
    {
        for (int i = 0; i < 36; i++) b[i] = Empty;
        bool special = mode == "normal" || mode == "cascade";
        for (int i = 0; i < 36; i++)
        {
            if (special && World.Chance(0.03)) { b[i] = Wild; if (Runs(b).Count == 0) continue; }
            if (mode == "normal" && World.Chance(0.02)) { b[i] = Bonus; continue; }
            b[i] = Safe(b, i);
        }
        if (mode == "bonus" || mode == "jackpot")
            foreach (int p in Enumerable.Range(0, 36).Where(p => b[p] != Wild).OrderBy(_ => World.Rng.Next()).Take(3)) b[p] = Bonus;
        bool inject = mode switch { "lose" => false, "normal" => World.Chance(0.45), _ => true };
        bool big = mode == "bigwin" || mode == "megawin";
        if (inject) InjectLine(b, big ? 6 : 3 + World.R(3), big);
    }

    /// <summary>Writes a line of one colour over random cells (length 3-6; a full row for bigwin).</summary>
    static void InjectLine(int[] b, int len, bool row)
    {
        for (int tries = 0; tries < 100; tries++)
        {
            var (dr, dc) = row ? (0, 1) : Dirs[World.R(4)];
            int r0 = World.R(6), c0 = World.R(6);
            int r1 = r0 + dr * (len - 1), c1 = c0 + dc * (len - 1);
            if (r1 < 0 || r1 > 5 || c1 < 0 || c1 > 5) continue;
            int color = World.R(5);
            var cells = Enumerable.Range(0, len).Select(k => (r0 + dr * k) * 6 + c0 + dc * k).ToList();
            if (cells.Any(p => b[p] == Bonus)) continue;
            foreach (int p in cells) b[p] = color;
            return;
        }
    }

    /// <summary>A colour that does not complete a line through cell p.</summary>
    static int Safe(int[] b, int p)
    {
        var order = Enumerable.Range(0, 5).OrderBy(_ => World.Rng.Next()).ToList();
        foreach (int c in order)
        {
            b[p] = c;
            if (!RunsThrough(b, p)) return c;
        }
        return order[0];
    }

    static bool In(int r, int c) => r >= 0 && r < 6 && c >= 0 && c < 6;

    static bool RunsThrough(int[] b, int p)
    {
        int t = b[p];
        foreach (var (dr, dc) in Dirs)
        {
            int n = 1;
            for (int s = -1; s <= 1; s += 2)
            {
                int r = p / 6 + dr * s, c = p % 6 + dc * s;
                while (In(r, c) && (b[r * 6 + c] == t || b[r * 6 + c] == Wild)) { n++; r += dr * s; c += dc * s; }
            }
            if (n >= 3) return true;
        }
        return false;
    }

    /// <summary>
    /// Every line on the board: a colour cell (not preceded by that colour, wilds skipped) and the
    /// run of that colour or wild after it, length 3 or more; listed so the last cell is the colour.
    /// </summary>
    static List<(int color, List<int> cells)> Runs(int[] b)
    {
        var res = new List<(int, List<int>)>();
        foreach (var (dr, dc) in Dirs)
            for (int p = 0; p < 36; p++)
            {
                int t = b[p];
                if (t < 0 || t > 4) continue;
                int r = p / 6 - dr, c = p % 6 - dc;
                while (In(r, c) && b[r * 6 + c] == Wild) { r -= dr; c -= dc; }
                if (In(r, c) && b[r * 6 + c] == t) continue;               // not the start of this run
                var cells = new List<int> { p };
                r = p / 6 + dr; c = p % 6 + dc;
                while (In(r, c) && (b[r * 6 + c] == t || b[r * 6 + c] == Wild)) { cells.Add(r * 6 + c); r += dr; c += dc; }
                if (cells.Count < 3) continue;
                if (b[cells[^1]] == Wild) cells.Reverse();
                res.Add((t, cells));
            }
        return res;
    }

    static int LinePoint(int color, int len, long tb) => (int)Math.Min(int.MaxValue, Odds[color * 4 + Math.Min(len, 6) - 3] * tb);

    /// <summary>
    /// Plays the cascade on the board as the client will show it. Returns the steps, the refills of
    /// aged-out bears (NewSymbol keys 3..) and the bonus step (0 = none).
    /// </summary>
    static (List<Step>, Dictionary<int, string>, int) Cascade(int[] b, int[] age, string mode, long tb)
    {
        var steps = new List<Step>();
        var refills = new Dictionary<int, string>();
        int bonusStep = 0;
        for (int round = 0; round < 10; round++)
        {
            var runs = Runs(b);
            if (runs.Count == 0) break;
            if (bonusStep == 0 && round >= 1 && b.Count(x => x == Bonus) >= 3) bonusStep = round;
            var hit = runs.SelectMany(x => x.cells).Distinct().ToList();
            foreach (int p in hit) b[p] = Empty;
            var aged = new List<int>();
            for (int p = 0; p < 36; p++)
                if (b[p] != Empty && ++age[p] > 3) { b[p] = Empty; aged.Add(p); }
            // refill the burst cells: one fresh colour per run, sometimes making a new line
            bool chain = (round == 0 && mode != "normal" && mode != "lose") || (mode == "normal" && World.Chance(0.3));
            foreach (var run in runs)
            {
                int same = World.R(5);
                foreach (int p in run.cells)
                    if (b[p] == Empty) { b[p] = chain && mode != "lose" ? same : Safe(b, p); age[p] = 1; }
                chain = false;
            }
            var lines = runs.Select(x => x.cells.Select(p => (p, b[p])).ToList()).ToList();
            foreach (int p in aged) { b[p] = Safe(b, p); age[p] = 1; }
            if (aged.Count > 0) refills[round + 1] = BoardString(b, aged);
            steps.Add(new Step
            {
                Point = runs.Sum(x => LinePoint(x.color, x.cells.Count, tb)),
                Lines = lines,
            });
        }
        return (steps, refills, bonusStep);
    }

    static string BoardString(int[] b, IEnumerable<int> cells) => string.Join("/", cells.Select(p => p + "," + b[p]));

    // ---- bonus game -------------------------------------------------------------------------------

    /// <summary>
    /// Bonus rounds: each a fresh board with one line of a chosen colour listed last (the client
    /// collects the colour of the last cell); a final board without lines. The jackpot round is the
    /// round where the fifth colour is collected (0 = none).
    /// </summary>
    static (string news, string wins, long point, int jpRound) BonusGame(long tb, int rounds, bool jackpot)
    {
        var colors = jackpot ? Enumerable.Range(0, 5).OrderBy(_ => World.Rng.Next()).ToList()
                             : Enumerable.Range(0, rounds).Select(_ => World.R(5)).ToList();
        if (!jackpot && colors.Distinct().Count() == 5) colors[^1] = colors[0];
        var news = new List<string>(); var wins = new List<string>();
        var got = new HashSet<int>();
        long total = 0; int jpRound = 0;
        var b = new int[36];
        for (int k = 0; k < colors.Count; k++)
        {
            for (int i = 0; i < 36; i++) b[i] = Empty;
            for (int i = 0; i < 36; i++) b[i] = Safe(b, i);
            var (dr, dc) = Dirs[World.R(2)];                              // a row or a column of 3-5
            int len = 3 + World.R(3), start = World.R(6 - len + 1), fixedIx = World.R(6);
            var line = Enumerable.Range(0, len).Select(j => dr == 0 ? fixedIx * 6 + start + j : (start + j) * 6 + fixedIx).ToList();
            foreach (int p in line) b[p] = colors[k];
            var runs = Runs(b);
            var mine = runs.FirstOrDefault(x => x.cells.Contains(line[0]) && x.color == colors[k] && x.cells.Contains(line[^1]));
            if (mine.cells == null) mine = runs.First(x => x.color == colors[k]);
            runs.Remove(mine); runs.Add(mine);                            // the chosen line is listed last
            int point = runs.Sum(x => LinePoint(x.color, x.cells.Count, tb));
            total += point;
            news.Add(k + "=" + BoardString(b, Enumerable.Range(0, 36)));
            wins.Add(k + "=" + point + "=" + string.Join(";", runs.Select(x => string.Join("/", x.cells.Select(p => p + "," + b[p])))));
            got.Add(colors[k]);
            if (got.Count == 5 && jpRound == 0 && k > 0) jpRound = k;
        }
        for (int i = 0; i < 36; i++) b[i] = Empty;
        for (int i = 0; i < 36; i++) b[i] = Safe(b, i);
        news.Add(colors.Count + "=" + BoardString(b, Enumerable.Range(0, 36)));
        return (string.Join("#", news), string.Join("#", wins), total, jpRound);
    }
}
