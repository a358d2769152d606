// Network core: the frame format, framing of the received stream, and dispatch by game type,
// through GenericDataPacker, GenericDataParser and GenericConnector against a loopback socket
// standing in for a game server. (Every game test takes the cipher and GameNet paths.)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using T = GenericDataParser.dataTypeSequence;

/// <summary>
/// Exercises the client's network layer against a loopback TcpListener that the OS gives a free
/// port. Frames built by GenericDataPacker are written to the accepted socket and then either read
/// back through GenericConnector's handler table or decoded directly by GenericDataParser. Replies
/// from the client are checked at the byte level through Read. The constructor resets the engine
/// and builds a Network object with ServerModel and GameNet. Dispose stops the listener and resets
/// the engine again, so each test gets a fresh scene and port.
/// </summary>
public class NetTests : IDisposable
{
    /// <summary>
    /// Command 1000 carries one string field. A handler receives it at index 1 of the decoded
    /// table, with the command itself at index 0.
    /// </summary>
    static readonly Dictionary<int, ArrayList> tokenTable = new Dictionary<int, ArrayList>
    {
        { 1000, new ArrayList { T.StringType } }
    };

    /// <summary>
    /// Port 0 lets the OS choose the port, and Port reads it back after Start.
    /// </summary>
    readonly TcpListener server = new TcpListener(IPAddress.Loopback, 0);

    public NetTests()
    {
        Engine.Reset();
        Engine.Build(() =>
        {
            GameObject network = new GameObject("Network");
            network.AddComponent<ServerModel>();                // the code page strings use
            network.AddComponent<GameNet>();                    // its watchdog restarts on each package
        });
        server.Start();
    }

    public void Dispose()
    {
        server.Stop();
        Engine.Reset();
    }

    string Port { get { return ((IPEndPoint)server.LocalEndpoint).Port.ToString(); } }

    static byte[] Pack(int cmd, params object[] values)
    {
        // A frame with no fields comes out 19 bytes long, with its command as a 32-bit int at
        // offset 15, as the tests below check.
        return new GenericDataPacker(19).PackingPackage(cmd, new ArrayList(values));
    }

    static byte[] Read(Socket s, int n)
    {
        byte[] buf = new byte[n];
        // A receive that waits more than five seconds throws, so a missing frame fails the test
        // instead of hanging it. The loop covers reads that return fewer bytes than asked.
        s.ReceiveTimeout = 5000;
        for (int got = 0; got < n; )
            got += s.Receive(buf, got, n - got, SocketFlags.None);
        return buf;
    }

    [Fact]
    public void ConnectorFramesASplitFrameAndTwoFramesInOneRead()
    {
        GenericConnector c = new GenericConnector("127.0.0.1", 0, 10, 40);
        c.setCommandPop(40);
        c.setCommandTables(tokenTable);
        List<string> got = new List<string>();
        c.commandPop[1000] = d => got.Add((string)d[1]);
        c.Connect("127.0.0.1", Port);
        Socket game = server.AcceptSocket();
        // The deliveries below start only after isNotConnected has cleared.
        Assert.True(SpinWait.SpinUntil(() => !c.isNotConnected, 5000));

        byte[] a = Pack(1000, "A"), b = Pack(1000, "BB"), d3 = Pack(1000, "CCC");
        Deliver(c, game, a.Take(7).ToArray());          // the read ends inside the header
        // Only seven of the 19 header bytes are buffered, so nothing is decoded yet. The next
        // delivery completes the frame and "A" comes out.
        Assert.Empty(got);
        Deliver(c, game, a.Skip(7).ToArray());
        Assert.Equal(new[] { "A" }, got);
        Deliver(c, game, b.Concat(d3).ToArray());       // one frame handled per call
        Assert.Equal(new[] { "A", "BB" }, got);
        // A further Set_Package with no new bytes drains the frame left over from the combined
        // read.
        c.Set_Package();
        Assert.Equal(new[] { "A", "BB", "CCC" }, got);

        c.C2S_Command(1009, null);                       // a null list still sends the header
        Assert.Equal(1009, BitConverter.ToInt32(Read(game, 19), 15));

        c.Quit();
        c.Quit();
        new GenericConnector().Quit();                   // never connected, as the finalizer meets it
    }

    static void Deliver(GenericConnector c, Socket game, byte[] bytes)
    {
        game.Send(bytes);
        // Waits until the whole send is readable, so one Receive_GameData takes all of it and the
        // split points above are the ones the connector meets.
        Assert.True(SpinWait.SpinUntil(() => c.conn.socket.Available >= bytes.Length, 5000));
        c.Receive_GameData();
        c.Set_Package();
    }

    [Fact]
    public void PackedFrameOfEachFieldTypeReadsBack()
    {
        GenericDataParser parser = new GenericDataParser();
        parser.setCommandTable(new Dictionary<int, ArrayList>
        {
            { 1024, new ArrayList { T.IntType, T.StringType, T.DoubleType, T.ByteType, T.ByteType, T.IntArrayType } },
            { 1018, new ArrayList() }
        });
        List<byte> stream = new List<byte>(Pack(1024, -1, "拉霸 ok", 1234.5, (char)1, (byte)200, new[] { 7, -8 }));
        stream.AddRange(Pack(1018));

        Hashtable h = parser.S2C_Command(stream);
        // The char and the byte both go out under ByteType and read back as ints, 1 and 200. The
        // Chinese text in the string checks a round trip outside ASCII.
        Assert.Equal(new object[] { 1024, -1, "拉霸 ok", 1234.5, 1, 200 }, Enumerable.Range(0, 6).Select(k => h[k]));
        Assert.Equal(new[] { 7, -8 }, (int[])h[6]);
        // S2C_Command removes the decoded frame from the list, leaving only the 19 bytes of the
        // empty 1018 frame for the next call.
        Assert.Equal(19, stream.Count);
        Assert.Equal(1018, parser.S2C_Command(stream)[0]);
    }

    [Theory]
    [InlineData(40, "SH_", typeof(SHConnectorEnums.eS2c))]
    [InlineData(49, "SP_", typeof(SPConnectorEnums.eS2c))]
    [InlineData(50, "G50_", typeof(G50ConnectorEnums.eS2c))]
    public void SetCommandPopRoutesEachCommandToItsGamesHandler(int gameType, string prefix, Type names)
    {
        GenericConnector c = new GenericConnector("127.0.0.1", 0, 10, 0);
        c.setCommandPop(gameType);
        foreach (KeyValuePair<int, func> pop in c.commandPop)
        {
            // Each handler's method name is the game's prefix plus the name of its key in that
            // game's eS2c enum, with any _Inner ignored on both sides.
            Assert.StartsWith(prefix, pop.Value.Method.Name);
            Assert.Equal(Enum.GetName(names, pop.Key).Replace("_Inner", ""), pop.Value.Method.Name.Substring(prefix.Length).Replace("_Inner", ""));
        }
    }
}
