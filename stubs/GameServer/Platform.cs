// Stand-in server (not the product's server): the platform server (game type 0) that src/Network.cs
// talks to: login, player data, lobby requests, game launch (1007 -> 1005), chat address, keep-alive.
using System.Net.Sockets;

namespace GameServer;

sealed class PlatformConn : Conn
{
    public Account Acc;
    public string ChatToken;

    public PlatformConn(Socket s) : base(s, new Cipher(new byte[8])) { }

    public override string Tag => "[platform#" + Id + (Acc != null ? " " + Acc.Id : "") + "]";

    static readonly int[] GiftItems = { 0, 500, 1000, 2000, 3000, 5000, 10000 };
    static readonly int[] Games = { 40, 47, 49, 50 };

    static int SignGift(int day) => day % 7 == 0 ? 1000 * day : 900 + 100 * day;

    protected override void Handle(int cmd, Req r)
    {
        if (cmd == 1001 || cmd == 1054) { Login(r); return; }
        if (cmd == 5) { Send(new Msg(1018)); return; }
        if (Acc == null) return;                          // everything else needs a login
        switch (cmd)
        {
            case 1000: Sub(r.I(), r.S()); break;
            case 1007: Launch(r.I(), r.I()); break;
            case 1008: FriendList(r.I(), r.I()); break;
            case 1010: r.I(); SendInfo(); Send(new Msg(1028).I(0).I(Acc.Mails.Count)); break;
            case 1014: PrivateMessage(r.S(), r.S()); break;
            case 1016: ModifyFriend(r.B(), r.B(), r.S()); break;
            case 1017: Search(r.B(), r.S()); break;
            case 1022: Serial(r.S()); break;
            case 1029: RemitAnswer(r.I(), r.I()); break;
            case 1030: ReadMail(); break;
            case 1035: Event(r.I(), r.I(), r.S()); break;
            case 1050: r.I(); Send(new Msg(1057).I(0)); break;
            case 1051: EditForm(r.S(), r.S()); break;
            case 1059: VipGiftState(r.I(), r.I()); break;
            case 1060: Send(new Msg(1065).I(Math.Min(3, Acc.VipLog.Count)).S(string.Join("#", Acc.VipLog.TakeLast(3)))); break;
            default: break;                              // unknown request: logged only
        }
    }

    protected override void Closed() => World.Platform.Remove(this);

    public void SendInfo() => Send(new Msg(1025).S(Acc.Info()));

    void SystemMessage(string title, string text) => Send(new Msg(1017).S("系統訊息").S(title).S(text));

    // ---- login -------------------------------------------------------------------------------------

    void Login(Req r)
    {
        string uid = r.S(), pw = r.S(); r.S(); r.S(); r.S();
        // Refused: the account "baduser" and the password "badpass" (-1 wrong account/password);
        // the account "dupuser" (-2 already logged in). Any other account is accepted (created on first use).
        if (uid.Length == 0 || uid.Equals("baduser", StringComparison.OrdinalIgnoreCase) || pw == "badpass")
        { Send(new Msg(1001).I(-1).I(0)); return; }
        if (uid.Equals("dupuser", StringComparison.OrdinalIgnoreCase)) { Send(new Msg(1001).I(-2).I(0)); return; }

        var a = World.Accounts.TryGetValue(uid, out var f) ? f : World.NewAccount(uid, pw);
        foreach (var old in World.Platform.Where(p => p.Acc == a && p != this).ToList())
        { Log.Line(old.Tag + " replaced by a new login"); old.Close(); }
        Acc = a;
        if (!World.Platform.Contains(this)) World.Platform.Add(this);

        // Daily sign-in: the first login of a day signs in (flag 0 = show today's reward).
        string flag = "1";
        if (a.SignDate.Date != DateTime.Today)
        {
            a.SignDays = a.SignDays % 28 + 1;
            a.SignDate = DateTime.Today;
            a.Gold += SignGift(a.SignDays);
            flag = "0";
        }
        if (a.GiftAt == default) a.GiftAt = DateTime.UtcNow;

        // What the lobby needs before the login reply (player data, friend sets, mail count, items,
        // sign-in flag and data, chat address), then the reply itself.
        SendInfo();
        SendFriendSets();
        Send(new Msg(1028).I(0).I(a.Mails.Count));
        Send(new Msg(1051).S(a.ItemString()));
        Send(new Msg(1000).I(1).S(flag));
        SendSignData();
        ChatToken = World.NewToken(a, "C");
        Send(new Msg(1064).S(World.Set.Ip).I(World.Set.Chat).S(ChatToken));
        Send(new Msg(1001).I(0).I(0));
        foreach (var m in a.Remits)
            Send(new Msg(1027).I(m.No).S(m.From).S(m.Nick).D(m.Amount).S(m.Time));
    }

    void SendSignData()
    {
        var days = new string[28];
        for (int i = 0; i < 28; i++) days[i] = i < Acc.SignDays ? (i + 1).ToString() : "0";
        Send(new Msg(1000).I(2).S(string.Join("$", days)));
    }

    void SendFriendSets() => Send(new Msg(1019).S(string.Join("#", Acc.Good)).S(string.Join("#", Acc.Bad)));

    // ---- 1000 sub-commands -------------------------------------------------------------------------

    void Sub(int sub, string arg)
    {
        switch (sub)
        {
            case 10033:   // jackpot figures, one per game tile
                foreach (int g in Games)
                    Send(new Msg(1037).I(g).I(0).S(((long)World.Pools[g].Max()).ToString()));
                break;
            case 21000:   // in-app cash list (nothing was ever bought: the first-buy offer)
                Send(new Msg(1000).I(21000).S("{\"Data\":[{\"PRODUCTID\":\"coin_100k\",\"FIRSTBUY\":1,\"NAME\":\"100,000 金幣\",\"PRICE\":\"NT$30\"},{\"PRODUCTID\":\"coin_500k\",\"FIRSTBUY\":0,\"NAME\":\"500,000 金幣\",\"PRICE\":\"NT$150\"}]}"));
                break;
            case 21001:   // a purchase report: the billing stand-in answers unpaid
                Send(new Msg(1000).I(21001).S("0"));
                break;
            case 10010:   // own invite code
                Send(new Msg(1000).I(10010).S(Acc.InviteCode));
                break;
            case 10009:   // enter an invite code: 1 ok, 0 invalid, -1 already entered, -3 own code
                string res;
                if (arg == Acc.InviteCode) res = "-3";
                else if (Acc.InviteUsed) res = "-1";
                else if (arg.Length < 4) res = "0";
                else { res = "1"; Acc.InviteUsed = true; Acc.Gold += 10000; }
                Send(new Msg(1000).I(10009).S(res + ",10000"));
                if (res == "1") SendInfo();
                break;
        }
    }

    // ---- game launch -------------------------------------------------------------------------------

    void Launch(int gameNo, int area)
    {
        if (!World.Set.GamePorts.TryGetValue(gameNo, out int port))
        { SystemMessage("遊戲", "遊戲維護中。"); return; }
        string token = World.NewToken(Acc, "G");
        Send(new Msg(1005).I(gameNo).S(World.Set.Ip).I(port).S(token).B(0));
    }

    // ---- friends, search, messages -----------------------------------------------------------------

    void FriendList(int channel, int page)
    {
        var list = channel == 3 ? Acc.Bad : Acc.Good;
        const int per = 17;
        int total = list.Count, pages = Math.Max(1, (total + per - 1) / per);
        page = Math.Clamp(page, 0, pages - 1);
        var rows = list.Skip(page * per).Take(per).Select(id =>
        {
            var f = World.Find(id);
            return (World.PlatformOf(f) != null ? "1" : "0") + "\t" + id + "\t" + (f?.Nick ?? id);
        });
        Send(new Msg(1011).I(channel).I(total).I(page).I(pages).S(string.Join("\n", rows)));
    }

    void Search(int type, string text)
    {
        var f = World.Find(text.Trim());
        if (f == null) { SystemMessage("搜尋", "查無此玩家。"); return; }
        Send(new Msg(1011).I(0).I(1).I(0).I(1).S((World.PlatformOf(f) != null ? "1" : "0") + "\t" + f.Id + "\t" + f.Nick));
    }

    void ModifyFriend(int add, int good, string who)
    {
        var f = World.Find(who);
        string id = f?.Id ?? who;
        if (id.Length == 0 || id == Acc.Id) { SendFriendSets(); return; }
        var list = good == 1 ? Acc.Good : Acc.Bad;
        var other = good == 1 ? Acc.Bad : Acc.Good;
        if (add == 1) { if (!list.Contains(id)) list.Add(id); other.Remove(id); }
        else list.Remove(id);
        SendFriendSets();
    }

    public void PrivateMessage(string toId, string text)
    {
        var t = World.Find(toId);
        if (t == null) { SystemMessage("留言", "查無此玩家。"); return; }
        var pc = World.PlatformOf(t);
        if (pc != null) pc.Send(new Msg(1017).S(Acc.Id).S(Acc.Nick).S(text));
        else t.Mails.Add(Acc.Nick + "：" + text);
    }

    // ---- mail and remittance -----------------------------------------------------------------------

    void ReadMail()
    {
        if (Acc.Mails.Count == 0) { Send(new Msg(1028).I(0).I(0)); return; }
        string m = Acc.Mails[0];
        Acc.Mails.RemoveAt(0);
        Send(new Msg(1028).I(0).I(Acc.Mails.Count));
        Send(new Msg(1029).I(0).I(0).S(m).S(""));
    }

    void RemitAnswer(int no, int accept)
    {
        var m = Acc.Remits.FirstOrDefault(x => x.No == no);
        if (m == null) return;
        Acc.Remits.Remove(m);
        if (accept == 1) Acc.Gold += (long)m.Amount;
        SendInfo();
    }

    // ---- events: sign-in 200001, gift 200002, cat pot 200003, VIP gifts 200004 ---------------------

    static long catPot = 250000;

    void Event(int no, int comm, string option)
    {
        switch (no)
        {
            case 200001:
                SendSignData();
                break;
            case 200002:
                if (comm == 1 && int.TryParse(option, out int g) && g == Acc.GiftNo && Acc.GiftNo <= 6 && DateTime.UtcNow >= Acc.GiftAt)
                {
                    Acc.Gold += GiftItems[g];
                    Acc.GiftNo++;
                    Acc.GiftAt = DateTime.UtcNow.AddSeconds(30 * Acc.GiftNo);
                    SendGift();                            // the client asks for its data (1010) when it takes the coins
                }
                else SendGift();
                break;
            case 200003:
                if (comm == 99) { Send(new Msg(1000).I(328).S(catPot + "$0")); break; }
                Pray(comm);
                break;
            case 200004:
                int idx = comm - 10;                       // gifts 11..20 -> VIP levels 1..10
                if (idx >= 1 && idx <= 10 && idx <= Acc.Vip && Acc.VipGiftsTaken.Add(idx))
                {
                    Acc.Gold += 1000L * idx;
                    Acc.VipLog.Add(DateTime.Now.ToString("yyyy/MM/dd") + " VIP禮物" + idx + "," + 1000 * idx);
                    SendInfo();
                }
                Send(new Msg(1063).I(200004).I(3000 + comm).I(1));
                break;
        }
    }

    void SendGift()
    {
        if (Acc.GiftNo > 6) { Send(new Msg(1000).I(3).S("0$0")); return; }
        int secs = (int)Math.Max(0, Math.Ceiling((Acc.GiftAt - DateTime.UtcNow).TotalSeconds));
        Send(new Msg(1000).I(3).S(Acc.GiftNo + "$" + secs));
    }

    void Pray(int type)
    {
        string item = type switch { 1 => "4738", 2 => "5994", _ => "5993" };
        if (!Acc.Items.TryGetValue(item, out int n) || n <= 0) { Send(new Msg(1000).I(325).S("-2")); return; }
        if (catPot < 1000) { Send(new Msg(1000).I(325).S("-1")); return; }
        Acc.Items[item] = n - 1;
        int level = 1 + World.R(5);                           // 1 大吉 .. 5 末吉
        long money = catPot * (6 - level) * Math.Min(type, 3) / 100;
        catPot -= money;
        Acc.Gold += money;
        Send(new Msg(1000).I(325).S("1^" + level + "$" + money));
        Send(new Msg(1000).I(328).S(catPot + "$0"));
        Send(new Msg(1051).S(Acc.ItemString()));
        SendInfo();
    }

    void VipGiftState(int eventNo, int item)
    {
        int idx = item - 3010;
        int flag = idx >= 1 && idx <= Acc.Vip && !Acc.VipGiftsTaken.Contains(idx) ? 0 : 1;
        Send(new Msg(1063).I(eventNo).I(item).I(flag));
    }

    // ---- serial, profile edit ----------------------------------------------------------------------

    void Serial(string code)
    {
        if (code.Length != 20 || code.StartsWith("BAD", StringComparison.OrdinalIgnoreCase) || !Acc.Serials.Add(code))
        { SystemMessage("序號領獎", "序號錯誤或已使用。"); return; }
        Acc.Gold += 10000;
        Send(new Msg(1000).I(203).S("10000"));
        SendInfo();
    }

    void EditForm(string nick, string pw)
    {
        nick = new string(nick.Where(ch => ch != '\t' && ch != '=' && ch != ' ' && ch != '#' && ch != ',' && ch != '"').ToArray());
        if (nick.Length > 0 && World.Accounts.Values.All(x => x == Acc || x.Nick != nick)) Acc.Nick = nick;
        if (pw.Length > 0) Acc.Pw = pw;
        SendInfo();
    }
}
