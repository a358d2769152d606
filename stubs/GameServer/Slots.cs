// Stand-in server (not the product's server): what the four game servers (40, 47, 49, 50) share:
// token login, player info and items, the table list, enter / auto-pick / password / kept table,
// leave table, jackpot pool pushes, system messages, and pay-line evaluation.
using System.Net.Sockets;

namespace GameServer;

abstract class GameConn : Conn
{
    public Account Acc;
    public int Table = -1;
    int pendingTable = -1;
    bool jackpotSaid;

    protected GameConn(Socket s, byte[] key) : base(s, new Cipher(key)) { }

    public abstract int Game { get; }
    /// <summary>Tables the client holds (_data[120]; G50 shows 90).</summary>
    protected virtual int TableCount => 120;
    /// <summary>Tables per 1014 list: 60 for a server page of two 30-table client pages, 30 for G50.</summary>
    protected virtual int TablesPerList => 60;
    protected int Sid => Acc?.Gid ?? 0;

    public override string Tag => "[g" + Game + "#" + Id + (Acc != null ? " " + Acc.Id : "") + (Table >= 0 ? " t" + Table : "") + "]";

    protected abstract void Spin(Req r);
    /// <summary>Link-bonus pool push(es) in the layout of this game.</summary>
    public virtual void PushPools() => Send(new Msg(1020).D(Math.Floor(World.Pools[Game][0])));
    /// <summary>Someone-won-the-jackpot notice (1021 for 40/49/50; 47 uses 1023).</summary>
    protected virtual int SomeoneGotJpCmd => 1021;
    protected virtual void OnEntered() { }
    protected virtual bool Other(int cmd, Req r) => false;

    protected override void Handle(int cmd, Req r)
    {
        switch (cmd)
        {
            case 2: case 5: Send(new Msg(1009).S("")); return;          // ping: 1009 is parsed and ignored
            case 1001: Login(r.S()); return;
            case 1002: return;                                           // loading position: no reply
        }
        if (Acc == null) return;
        switch (cmd)
        {
            case 1009: r.I(); SendList(r.I()); break;
            case 1010: r.I(); Enter(r.I(-1), r.S()); break;
            case 1015: Confirm(r.I(), r.I(), r.I(-1)); break;
            case 1011: Exit(r.I()); r.S(); r.I(); r.I(); break;         // then the password and the keep items: read for the log
            case 1012: Spin(r); break;
            default: Other(cmd, r); break;
        }
    }

    protected override void Closed() => World.Games.Remove(this);

    void Login(string token)
    {
        if (!World.Tokens.TryGetValue(token, out Acc))
        {
            string id = "GUEST" + Id;                                     // unknown token: a guest account
            Acc = World.Accounts.TryGetValue(id, out var g) ? g : World.NewAccount(id, "");
        }
        if (!World.Games.Contains(this)) World.Games.Add(this);
        Send(new Msg(1000).S(token));
        Send(new Msg(1012).I(0).I(Sid).S(Acc.Info()));
        Send(new Msg(1005).I(Sid).S(ItemString()));
        Send(new Msg(1008).I(Sid).S(Acc.Id).S(""));
        PushPools();
    }

    string ItemString() => "3124#" + Acc.Items.GetValueOrDefault("3124") + ",6044#" + Acc.Items.GetValueOrDefault("6044");

    // ---- tables -----------------------------------------------------------------------------------
    // Table rules (table numbers are 0-based): t % 10 == 7 is taken by another player (Ret 0),
    // t % 10 == 3 has the password 1234 (Ret -1 without it), t % 30 == 29 is full (Ret -2);
    // a table another connection sits at or keeps is taken too.

    static readonly string[] Npc = { "小明", "阿美", "大雄", "幸運星", "夜貓子" };
    static readonly int[] VipKeepMinutes = { 3, 30, 45, 60, 90, 120, 150, 180, 240, 300, 360 };

    static bool Full(int t) => t % 30 == 29;
    static bool Locked(int t) => t % 10 == 3;

    Kept MyKept()
    {
        var d = World.KeptTables[Game];
        if (d.TryGetValue(Acc.Id, out var k) && k.Until <= DateTime.UtcNow) { d.Remove(Acc.Id); k = null; }
        return k;
    }

    /// <summary>Who is at (or keeps) table t: (account id, nickname, keep ms), or null when free.</summary>
    (string id, string nick, long keepMs)? Occupant(int t)
    {
        var c = World.Games.FirstOrDefault(g => g.Game == Game && g.Table == t && g.Open);
        if (c != null) return (c.Acc.Id, c.Acc.Nick, 0);
        foreach (var kv in World.KeptTables[Game])
            if (kv.Value.Table == t && kv.Value.Until > DateTime.UtcNow)
                return (kv.Key, World.Find(kv.Key)?.Nick ?? kv.Key, (long)(kv.Value.Until - DateTime.UtcNow).TotalMilliseconds);
        if (t % 10 == 7) { var n = Npc[t / 10 % Npc.Length]; return ("NPC" + t, n, 0); }
        return null;
    }

    void SendList(int page)
    {
        int pages = (TableCount + TablesPerList - 1) / TablesPerList;
        page = Math.Clamp(page, 0, pages - 1);
        var lines = new List<string> { "TYPE=0", "PAGE=" + page };
        for (int i = 0; i < TablesPerList; i++)
        {
            int t = page * TablesPerList + i;
            var o = t < TableCount ? Occupant(t) : null;
            lines.Add("V1=" + t);
            lines.Add("V2=" + (o?.id ?? ""));
            lines.Add("V3=" + (o?.nick ?? ""));
            lines.Add("V4=" + (Locked(t) ? "1" : ""));
            lines.Add("V5=" + (o?.keepMs ?? 0));
            lines.Add("V6=0"); lines.Add("V7=0"); lines.Add("V8=0");
            lines.Add("V9="); lines.Add("V10="); lines.Add("V11=");
        }
        Send(new Msg(1014).I(0).S(string.Join("\n", lines)));
    }

    int Check(int t, string pw, bool checkPw)
    {
        if (t < 0 || t >= TableCount || Full(t)) return -2;
        var o = Occupant(t);
        if (o != null && o.Value.id != Acc.Id) return 0;
        if (checkPw && Locked(t) && pw != "1234") return -1;
        return 1;
    }

    void Enter(int t, string pw)
    {
        if (t == -1)                                                     // auto-pick: first free table
        {
            t = Enumerable.Range(0, TableCount).FirstOrDefault(x => !Locked(x) && Check(x, "", false) == 1 && Occupant(x) == null, -1);
            if (t < 0) { Send(new Msg(1016).I(0).I(-1).I(-2)); return; }
        }
        int ret = Check(t, pw, true);
        if (ret != 1) { Send(new Msg(1016).I(0).I(t).I(ret)); return; }
        var k = MyKept();
        if (k != null && k.Table != t)
        {
            pendingTable = t;
            Send(new Msg(SomeConfirmCmd).I(0).I(t).I(0).I(k.Table));   // "you keep table K: go to T?"
            return;
        }
        EnterOk(t);
    }

    /// <summary>Keep-or-new prompt id: 1029 (40/47/49), 1027 (50).</summary>
    protected virtual int SomeConfirmCmd => 1029;

    void Confirm(int which, int zero, int t)
    {
        var k = MyKept();
        if (which == 0)                                                  // back to the kept table
        {
            if (k != null) { EnterOk(k.Table); return; }
            int ret0 = Check(t, "", false);
            if (ret0 == 1) EnterOk(t); else Send(new Msg(1016).I(0).I(t).I(ret0));
            return;
        }
        if (t < 0) t = pendingTable;
        if (k != null) World.KeptTables[Game].Remove(Acc.Id);           // the kept table is given up
        int ret = Check(t, "", false);
        if (ret == 1) EnterOk(t); else Send(new Msg(1016).I(0).I(t).I(ret));
    }

    void EnterOk(int t)
    {
        World.KeptTables[Game].Remove(Acc.Id);
        Table = t;
        pendingTable = -1;
        Send(new Msg(1016).I(0).I(t).I(1));
        OnEntered();
    }

    void Exit(int keep)
    {
        int t = Table;
        Table = -1;
        if (keep >= 1 && t >= 0)
            World.KeptTables[Game][Acc.Id] = new Kept { Table = t, Until = DateTime.UtcNow.AddMinutes(VipKeepMinutes[Math.Clamp(Acc.Vip, 0, 10)]) };
        Send(new Msg(1018).I(0).I(t).I(1));
    }

    // ---- money, pools, messages ---------------------------------------------------------------------

    /// <summary>Books a spin: bet off, win on, experience, pools.</summary>
    protected void Book(long bet, long win)
    {
        if (Acc.Gold < bet) Log.Line(Tag + " balance " + Acc.Gold + " is below the bet " + bet);
        Acc.Gold += win - bet;
        Acc.AddPlay(bet);
        World.AddToPools(Game, bet);
    }

    /// <summary>After the result frames: a win of 20 x the bet or more is announced to the game; the pools are pushed.</summary>
    protected void Finish(long bet, long totalWin)
    {
        if (bet > 0 && totalWin >= 20 * bet && !jackpotSaid)
            Announce("恭喜 " + Acc.Nick + " 在第 " + (Table + 1) + " 台贏得 " + totalWin.ToString("N0") + " 金幣！");
        jackpotSaid = false;
        PushPools();
    }

    /// <summary>A system message (1001) to every client of this game.</summary>
    protected void Announce(string text)
    {
        foreach (var g in World.Games.Where(g => g.Game == Game && g.Open).ToList())
            g.Send(new Msg(1001).S(text));
    }

    /// <summary>Tells every client of this game that this player won jackpot k.</summary>
    protected void JackpotNotice(int k, double amount)
    {
        foreach (var g in World.Games.Where(g => g.Game == Game && g.Open).ToList())
            g.Send(new Msg(SomeoneGotJpCmd).I(0).I(Table).S(Acc.Id).S(Acc.Nick).I(k).D(amount));
        Announce("恭喜 " + Acc.Nick + " 獲得彩金 " + amount.ToString("N0") + " 金幣！");
        jackpotSaid = true;
    }

    /// <summary>Reads [lines, lineBet] or [lineBet]: the line bet is the last int.</summary>
    protected static int LineBet(Req r) { var v = r.Ints(); return v.Count == 0 ? 0 : v[^1]; }

    protected static int Pick(params int[] v) => v[World.R(v.Length)];
}

/// <summary>Pay lines over a row-major grid (position = row * 5 + reel).</summary>
static class Lines
{
    /// <summary>Lines written as one row digit per reel, five per line (the client's SetWinLine tables).</summary>
    public static int[][] FromRows(string digits) =>
        Enumerable.Range(0, digits.Length / 5).Select(l => Enumerable.Range(0, 5).Select(r => (digits[l * 5 + r] - '0') * 5 + r).ToArray()).ToArray();

    /// <summary>
    /// Left-to-right line win: the first non-wild symbol and how many leading cells are it or wild;
    /// a non-paying symbol (scatter) stops the run. Returns (symbol, count, pay) with pay from
    /// pays[symbol][count] (wild pays are under the wild id).
    /// </summary>
    public static (int sym, int n, int pay) Eval(int[] grid, int[] line, int wild, int[][] pays)
    {
        int lead = 0;
        while (lead < line.Length && grid[line[lead]] == wild) lead++;
        int wildPay = lead >= 3 && wild < pays.Length ? pays[wild][Math.Min(lead, 5)] : 0;
        if (lead == line.Length) return (wild, lead, wildPay);
        int s = grid[line[lead]];
        if (s >= pays.Length || pays[s] == null) return wildPay > 0 ? (wild, lead, wildPay) : (255, 0, 0);
        int n = 0;
        while (n < line.Length && (grid[line[n]] == s || grid[line[n]] == wild)) n++;
        int pay = n >= 3 ? pays[s][Math.Min(n, 5)] : 0;
        if (wildPay > pay) return (wild, lead, wildPay);
        return pay > 0 ? (s, n, pay) : (255, 0, 0);
    }

    /// <summary>Evaluates every line: LineSymbols (255 none), LineCount, LineWin (lineBet x pay) and the total.</summary>
    public static (int[] syms, int[] counts, int[] wins, long total) All(int[] grid, int[][] lines, int wild, int[][] pays, long lineBet)
    {
        int n = lines.Length;
        var syms = new int[n]; var counts = new int[n]; var wins = new int[n];
        long total = 0;
        for (int l = 0; l < n; l++)
        {
            var (s, c, p) = Eval(grid, lines[l], wild, pays);
            syms[l] = p > 0 ? s : 255;
            counts[l] = p > 0 ? c : 0;
            long w = p * lineBet;
            wins[l] = (int)Math.Min(int.MaxValue, w);
            total += wins[l];
        }
        return (syms, counts, wins, total);
    }
}
