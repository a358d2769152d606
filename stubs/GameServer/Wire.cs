// Stand-in server (not the product's server): its own small codec for the wire format and cipher that
// src/GenericDataParser.cs and src/GenericEncryptor.cs read, and one connection object per client socket.
using System.Net.Sockets;
using System.Text;

namespace GameServer;

static class Big5
{
    public static readonly Encoding Enc;
    static Big5()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Enc = Encoding.GetEncoding(950);
    }
}

/// <summary>Keyed byte substitution: T = identity shuffled by the key; encrypt b -> T[b], decrypt by the inverse.</summary>
sealed class Cipher
{
    readonly byte[] enc = new byte[256], dec = new byte[256];

    public Cipher(byte[] key)
    {
        var t = new byte[256];
        for (int i = 0; i < 256; i++) t[i] = (byte)i;
        if (key.Length > 0)
        {
            int j = 0;
            for (int i = 0; i < 256; i++)
            {
                j = (j + t[i] + key[i % key.Length]) & 0xFF;
                (t[i], t[j]) = (t[j], t[i]);
            }
        }
        for (int i = 0; i < 256; i++) { enc[i] = t[i]; dec[t[i]] = (byte)i; }
    }

    public void Encrypt(byte[] b, int n) { for (int i = 0; i < n; i++) b[i] = enc[b[i]]; }
    public void Decrypt(byte[] b, int n) { for (int i = 0; i < n; i++) b[i] = dec[b[i]]; }

    public static byte[] Seq(int n) { var k = new byte[n]; for (int i = 0; i < n; i++) k[i] = (byte)i; return k; }
}

/// <summary>One server-to-client frame; the body is written field by field in the client's table order.</summary>
sealed class Msg
{
    public readonly int Cmd;
    readonly MemoryStream body = new MemoryStream();
    readonly List<string> parts = new List<string>();

    public Msg(int cmd) { Cmd = cmd; }

    void Put(int v) => body.Write(BitConverter.GetBytes(v));

    /// <summary>IntType: int32.</summary>
    public Msg I(long v) { Put((int)v); parts.Add(v.ToString()); return this; }
    /// <summary>StringType: int32 byte length + code page 950 bytes.</summary>
    public Msg S(string s)
    {
        s ??= "";
        var b = Big5.Enc.GetBytes(s);
        Put(b.Length); body.Write(b);
        parts.Add("\"" + Short(s) + "\"");
        return this;
    }
    /// <summary>DoubleType: 8-byte IEEE.</summary>
    public Msg D(double v) { body.Write(BitConverter.GetBytes(v)); parts.Add(v.ToString("0.##")); return this; }
    /// <summary>ArrayType: int32 element count + one unsigned byte each.</summary>
    public Msg A(IList<int> v)
    {
        Put(v.Count);
        foreach (var x in v) body.WriteByte((byte)x);
        parts.Add("A" + List(v));
        return this;
    }
    /// <summary>IntArrayType: int32 byte length + int32 each.</summary>
    public Msg IA(IList<int> v)
    {
        Put(v.Count * 4);
        foreach (var x in v) Put(x);
        parts.Add("IA" + List(v));
        return this;
    }
    /// <summary>ByteType: one unsigned byte.</summary>
    public Msg B(int v) { body.WriteByte((byte)v); parts.Add("b" + v); return this; }

    public byte[] Frame(int sn)
    {
        var b = body.ToArray();
        var f = new byte[19 + b.Length];
        f[0] = (byte)'G'; f[1] = (byte)'F'; f[2] = 1;
        BitConverter.GetBytes(0).CopyTo(f, 3);
        BitConverter.GetBytes(sn).CopyTo(f, 7);
        BitConverter.GetBytes(f.Length).CopyTo(f, 11);
        BitConverter.GetBytes(Cmd).CopyTo(f, 15);
        b.CopyTo(f, 19);
        return f;
    }

    public override string ToString() => "[" + string.Join(", ", parts) + "]";

    public static string Short(string s)
    {
        s = s.Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "");
        return s.Length > 60 ? s.Substring(0, 57) + "...(" + s.Length + ")" : s;
    }

    static string List(IList<int> v)
    {
        if (v.Count <= 20) return "(" + string.Join(",", v) + ")";
        return "(" + v.Count + ": " + string.Join(",", v.Take(15)) + ",...)";
    }
}

/// <summary>
/// A client-to-server body. The client packs fields by runtime type with no table, so each handler
/// reads them in the order the client's sender adds them. Missing fields read as defaults.
/// </summary>
sealed class Req
{
    readonly byte[] b;
    int p = 19;
    readonly List<string> seen = new List<string>();

    public Req(byte[] frame) { b = frame; }

    public int Left => b.Length - p;

    public int I(int def = 0)
    {
        if (Left < 4) return def;
        int v = BitConverter.ToInt32(b, p); p += 4; seen.Add(v.ToString()); return v;
    }

    public int B(int def = 0)
    {
        if (Left < 1) return def;
        int v = b[p++]; seen.Add("b" + v); return v;
    }

    public string S(string def = "")
    {
        if (Left < 4) return def;
        int n = BitConverter.ToInt32(b, p);
        if (n < 0 || n > Left - 4) return def;
        string s = Big5.Enc.GetString(b, p + 4, n);
        p += 4 + n; seen.Add("\"" + Msg.Short(s) + "\""); return s;
    }

    /// <summary>Reads the rest as ints (for bodies whose length varies between client versions).</summary>
    public List<int> Ints()
    {
        var l = new List<int>();
        while (Left >= 4) l.Add(I());
        return l;
    }

    public override string ToString() => "[" + string.Join(", ", seen) + (Left > 0 ? ", +" + Left + " bytes" : "") + "]";
}

/// <summary>One client socket: decrypts the stream, cuts frames, runs the handler under the world lock.</summary>
abstract class Conn
{
    static int nextId;
    public readonly int Id = Interlocked.Increment(ref nextId);
    readonly Socket sock;
    readonly Cipher cipher;
    readonly object sendLock = new object();
    int sn;
    List<string> pending;        // reply log lines held back while the request line is not yet printed
    public DateTime LastSent = DateTime.UtcNow;
    public bool Open = true;

    protected Conn(Socket s, Cipher c) { sock = s; cipher = c; }

    public abstract string Tag { get; }
    protected abstract void Handle(int cmd, Req r);
    protected virtual void Closed() { }

    public void Send(Msg m)
    {
        if (!Open) return;
        var f = m.Frame(++sn);
        cipher.Encrypt(f, f.Length);
        try
        {
            lock (sendLock) sock.Send(f);
        }
        catch (Exception e) { Log.Line(Tag + " send failed: " + e.Message); Close(); return; }
        LastSent = DateTime.UtcNow;
        string line = Tag + " -> " + m.Cmd + " " + m;
        if (pending != null) pending.Add(line); else Log.Line(line);
    }

    public void Close()
    {
        Open = false;
        try { sock.Shutdown(SocketShutdown.Both); } catch { }
        try { sock.Close(); } catch { }
    }

    public void Run()
    {
        var buf = new byte[65536];
        var stream = new List<byte>();
        try
        {
            while (Open)
            {
                int n = sock.Receive(buf);
                if (n <= 0) break;
                cipher.Decrypt(buf, n);
                for (int i = 0; i < n; i++) stream.Add(buf[i]);
                while (stream.Count >= 19)
                {
                    if (stream[0] != 'G' || stream[1] != 'F')
                    {
                        int k = 1;
                        while (k < stream.Count - 1 && !(stream[k] == 'G' && stream[k + 1] == 'F')) k++;
                        Log.Line(Tag + " skipped " + k + " bytes without a GF header");
                        stream.RemoveRange(0, k);
                        continue;
                    }
                    int len = BitConverter.ToInt32(stream.GetRange(11, 4).ToArray(), 0);
                    if (len < 19 || len > 1 << 20) { Log.Line(Tag + " bad frame length " + len); stream.RemoveRange(0, 2); continue; }
                    if (stream.Count < len) break;
                    var frame = stream.GetRange(0, len).ToArray();
                    stream.RemoveRange(0, len);
                    int cmd = BitConverter.ToInt32(frame, 15);
                    var req = new Req(frame);
                    lock (World.Gate)
                    {
                        pending = new List<string>();
                        try { Handle(cmd, req); }
                        catch (Exception e) { pending.Add(Tag + " handler error on " + cmd + ": " + e); }
                        var held = pending; pending = null;
                        Log.Line(Tag + " <- " + cmd + " " + req);
                        foreach (var l in held) Log.Line(l);
                    }
                }
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
        Open = false;
        lock (World.Gate)
        {
            Log.Line(Tag + " closed");
            try { Closed(); } catch (Exception e) { Log.Line(Tag + " close error: " + e.Message); }
        }
        try { sock.Close(); } catch { }
    }
}

static class Log
{
    static readonly object gate = new object();
    public static void Line(string s)
    {
        lock (gate) Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + s);
    }
}
