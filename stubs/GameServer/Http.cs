// Stand-in server (not the product's server): the HTTP side on 127.0.0.1: the partner sign-in look-up
// at ServerModel.thirdLoginURL (FB_Manager, Google_Manager), the ranking at ServerModel.rankingURL,
// the in-game marquee XML, a blank profile picture at /graph/ID/picture and any other file under
// the assets directory (e.g. /ingame/activity).
using System.Net;
using System.Text;

namespace GameServer;

static class Http
{
    public static void Run(int port)
    {
        var l = new HttpListener();
        l.Prefixes.Add("http://" + World.Set.Ip + ":" + port + "/");
        if (World.Set.Ip == "127.0.0.1") l.Prefixes.Add("http://localhost:" + port + "/");
        l.Start();
        Log.Line("[http] listening on " + World.Set.Ip + ":" + port);
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = l.GetContext(); } catch (Exception e) { Log.Line("[http] " + e.Message); continue; }
            ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
        }
    }

    static void Serve(HttpListenerContext ctx)
    {
        var q = ctx.Request.QueryString;
        string path = "/" + string.Join("/", ctx.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries));
        int status = 200;
        string type = "text/plain; charset=utf-8";
        byte[] body;
        lock (World.Gate)
        {
            if (q["thirdType"] != null) body = Text(ThirdLogin(q["thirdType"], q["userId"]));
            else if (q["RankType"] != null) body = Text(q["RankType"] == "1" ? GameRank(q["UserID"]) : Rank(q["UserID"]));
            else if (path.EndsWith("/in_game_marquee.xml") && File.Exists(World.Set.Marquee))
            { body = File.ReadAllBytes(World.Set.Marquee); type = "text/xml; charset=utf-8"; }
            else if (AssetFile(path) is string f) { body = File.ReadAllBytes(f); type = Mime(f); }
            else if (path.StartsWith("/graph/") && path.EndsWith("/picture")) { body = Blank; type = "image/png"; }
            else { status = 404; body = Text("not found"); }
        }
        Log.Line("[http] " + ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " -> " + status + " "
                 + (type.StartsWith("text/plain") ? Msg.Short(Encoding.UTF8.GetString(body)) : body.Length + " bytes"));
        try
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body);
            ctx.Response.Close();
        }
        catch (Exception e) { Log.Line("[http] write failed: " + e.Message); }
    }

    static byte[] Text(string s) => Encoding.UTF8.GetBytes(s);

    /// <summary>A blank 1x1 PNG: the profile picture at ServerModel.graphURL + "/ID/picture".</summary>
    static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");

    /// <summary>"1,domain,account,password" for any non-empty user id (the SDK stand-ins' test user); "0" otherwise.</summary>
    static string ThirdLogin(string thirdType, string userId)
    {
        if (string.IsNullOrEmpty(userId)) return "0";
        string domain = thirdType.StartsWith("GOOGLE", StringComparison.OrdinalIgnoreCase) ? "GOOGLE" : "FB";
        return "1," + domain + "," + userId + "," + userId + "pw";
    }

    static List<Account> Ranked() => World.Accounts.Values.OrderByDescending(a => a.Gold).ToList();

    /// <summary>RankType=0: "0:rank,id,name,score#...:selfRank", 25 rows (the lobby pages 10 at a time).</summary>
    static string Rank(string userId)
    {
        var list = Ranked();
        var rows = new List<string>();
        for (int i = 0; i < 25; i++)
        {
            if (i < list.Count) rows.Add((i + 1) + "," + list[i].Id + "," + list[i].Nick + "," + list[i].Gold);
            else rows.Add((i + 1) + ",NPC" + i + ",路人" + i + "," + (100000 - i * 1000));
        }
        int self = list.FindIndex(a => a.Id.Equals(userId ?? "", StringComparison.OrdinalIgnoreCase));
        return "0:" + string.Join("#", rows) + ":" + (self >= 0 && self < 25 ? self + 1 : -1);
    }

    /// <summary>RankType=1: two game events (10 rows, 4 rows), in the JSON shape P_Lobby.analysisGameRank reads.</summary>
    static string GameRank(string userId)
    {
        var list = Ranked();
        var sb = new StringBuilder("{");
        foreach (var (no, name, n) in new[] { (1, "本週拉霸王", 10), (2, "新手挑戰賽", 4) })
        {
            int self = list.FindIndex(a => a.Id.Equals(userId ?? "", StringComparison.OrdinalIgnoreCase));
            sb.Append((no > 1 ? "," : "") + "\"" + no + "\":{\"EVENTNAME\":\"" + name + "\",\"USERRANK\":\"" + (self >= 0 && self < n ? self + 1 : -1) + "\",\"DATA\":{");
            for (int i = 0; i < n; i++)
            {
                var a = i < list.Count ? list[i] : null;
                if (i > 0) sb.Append(',');
                sb.Append("\"" + (i + 1) + "\":{\"ID\":\"" + (a?.Id ?? "NPC" + i) + "\",\"NICKNAME\":\"" + (a?.Nick ?? "路人" + i)
                          + "\",\"GPOINT\":\"" + (a?.Gold ?? 1000) + "\",\"REWARD\":\"" + (i < 3 ? 10000 - i * 3000 : 0) + "\"}");
            }
            sb.Append("}}");
        }
        return sb.Append("}").ToString();
    }

    static string AssetFile(string path)
    {
        if (string.IsNullOrEmpty(World.Set.Assets) || path.Contains("..")) return null;
        string f = Path.Combine(World.Set.Assets, path.TrimStart('/'));
        return File.Exists(f) ? f : null;
    }

    static string Mime(string f) => Path.GetExtension(f).ToLowerInvariant() switch
    {
        ".xml" => "text/xml; charset=utf-8",
        ".png" => "image/png",
        ".jpg" => "image/jpeg",
        ".json" or "" => "application/json; charset=utf-8",
        _ => "application/octet-stream",
    };
}
