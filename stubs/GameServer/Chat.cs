// Stand-in server (not the product's server): the chat server (game type -1) that src/ChatNetwork.cs
// talks to: token login, lobby messages and whispers relayed between connected clients, friends.
using System.Net.Sockets;

namespace GameServer;

sealed class ChatConn : Conn
{
    public Account Acc;

    public ChatConn(Socket s) : base(s, new Cipher(new byte[0])) { }

    public override string Tag => "[chat#" + Id + (Acc != null ? " " + Acc.Nick : "") + "]";

    protected override void Handle(int cmd, Req r)
    {
        switch (cmd)
        {
            case 2:                                            // ping: 1001 is parsed and ignored by the client
                Send(new Msg(1001).I(0));
                break;
            case 1000:                                         // login with the token from platform 1064
                string token = r.S();
                World.Tokens.TryGetValue(token, out Acc);
                if (Acc == null) { Send(new Msg(1001).I(-1)); break; }
                if (!World.Chat.Contains(this)) World.Chat.Add(this);
                Send(new Msg(1001).I(0));
                break;
            case 1003:                                         // lobby message to everyone
                if (Acc == null) break;
                string msg = r.S();
                foreach (var c in World.Chat.Where(c => c.Open && c.Acc != null).ToList())
                    c.Send(new Msg(1002).S(Acc.Nick).S(msg).I(Acc.Vip));
                break;
            case 1005:                                         // whisper [listener, text] -> [speaker, listener, text] to both
                if (Acc == null) break;
                string to = r.S(), text = r.S();
                var t = World.ChatOf(to);
                if (t == null) { Send(new Msg(1000).I(0).I(Id)); break; }
                var w = new Msg(1004).S(Acc.Nick).S(to).S(text);
                t.Send(w);
                if (t != this) Send(new Msg(1004).S(Acc.Nick).S(to).S(text));
                break;
            case 1006:                                         // friend names "nick,online#..."
                if (Acc == null) break;
                var names = Acc.Good.Select(id => World.Find(id)).Where(a => a != null)
                    .Select(a => a.Nick + "," + (World.ChatOf(a.Nick) != null ? "1" : "0"));
                Send(new Msg(1005).S(string.Join("#", names)));
                break;
            case 1009:                                         // add a friend by nickname
                if (Acc == null) break;
                r.B(); r.B();
                var f = World.Find(r.S());
                if (f == null || f == Acc) { Send(new Msg(1006).I(0).S("查無此玩家")); break; }
                if (!Acc.Good.Contains(f.Id)) Acc.Good.Add(f.Id);
                Acc.Bad.Remove(f.Id);
                Send(new Msg(1006).I(0).S("已加入好友：" + f.Nick));
                World.PlatformOf(Acc)?.Send(new Msg(1019).S(string.Join("#", Acc.Good)).S(string.Join("#", Acc.Bad)));
                break;
        }
    }

    protected override void Closed() => World.Chat.Remove(this);
}
