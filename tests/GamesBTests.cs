using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

public class GamesBTests
{
    // The casts of GenericConnector's game-49 handlers (setSPCommandPop), field by field.
    static readonly Dictionary<int, Type[]> spHandlerCasts = new Dictionary<int, Type[]>
    {
        { 1000, new[] { typeof(string) } },
        { 1001, new[] { typeof(string) } },
        { 1005, new[] { typeof(int), typeof(string) } },
        { 1008, new[] { typeof(int), typeof(string), typeof(string) } },
        { 1009, new[] { typeof(string) } },
        { 1012, new[] { typeof(int), typeof(int), typeof(string) } },
        { 1013, new[] { typeof(int), typeof(string) } },
        { 1014, new[] { typeof(int), typeof(string) } },
        { 1016, new[] { typeof(int), typeof(int), typeof(int) } },
        { 1018, new[] { typeof(int), typeof(int), typeof(int) } },
        { 1020, new[] { typeof(double) } },
        { 1021, new[] { typeof(int), typeof(int), typeof(string), typeof(string), typeof(int), typeof(double) } },
        { 1024, new[] { typeof(int[]), typeof(int[]), typeof(int[]), typeof(int[]), typeof(double), typeof(double), typeof(int) } },
        { 1025, new[] { typeof(double), typeof(double) } },
        { 1026, new[] { typeof(int[]), typeof(int[]), typeof(int[]), typeof(int[]), typeof(double), typeof(double) } },
        { 1027, new[] { typeof(int[]), typeof(double), typeof(double) } },
        { 1029, new[] { typeof(int), typeof(int), typeof(int), typeof(int) } },
    };

    static Dictionary<int, ArrayList> SPTable()
    {
        Engine.Reset();
        new GameObject("ServerModel").AddComponent<ServerModel>();
        var net = new GameObject("SPNetwork").AddComponent<G49.SPNetwork>();
        return (Dictionary<int, ArrayList>)typeof(G49.SPNetwork)
            .GetField("spCommandTable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(net);
    }

    // One frame as PROTOCOL.md gives it: 19-byte header, then the fields back to back.
    static List<byte> Frame(int cmd, ArrayList types, object[] values)
    {
        var body = new MemoryStream();
        var w = new BinaryWriter(body);
        for (int i = 0; i < types.Count; i++)
        {
            switch ((GenericDataParser.dataTypeSequence)types[i])
            {
                case GenericDataParser.dataTypeSequence.IntType: w.Write((int)values[i]); break;
                case GenericDataParser.dataTypeSequence.DoubleType: w.Write((double)values[i]); break;
                case GenericDataParser.dataTypeSequence.StringType:
                    byte[] s = Encoding.GetEncoding(950).GetBytes((string)values[i]);
                    w.Write(s.Length); w.Write(s); break;
                case GenericDataParser.dataTypeSequence.ArrayType:
                    int[] a = (int[])values[i];
                    w.Write(a.Length); foreach (int v in a) w.Write((byte)v); break;
                case GenericDataParser.dataTypeSequence.IntArrayType:
                    int[] n = (int[])values[i];
                    w.Write(n.Length * 4); foreach (int v in n) w.Write(v); break;
            }
        }
        var frame = new MemoryStream();
        var h = new BinaryWriter(frame);
        h.Write((byte)'G'); h.Write((byte)'F'); h.Write((byte)1); h.Write(0); h.Write(0);
        h.Write(19 + (int)body.Length); h.Write(cmd); h.Write(body.ToArray());
        return new List<byte>(frame.ToArray());
    }

    [Fact]
    public void SpinResultFrameParsesToTheTypesAndValuesTheHandlerReads()
    {
        var table = SPTable();
        int[] barNo = new int[60], lineCount = new int[120], lineWin = new int[120];
        for (int i = 0; i < 20; i++) barNo[i] = i % 11;
        for (int i = 20; i < 60; i++) barNo[i] = 255;           // unused re-spin layers
        lineCount[5] = 3; lineWin[5] = 12000;                    // line wins exceed a byte
        var parser = new GenericDataParser();
        parser.setCommandTable(table);

        Hashtable d = parser.S2C_Command(Frame(1024, table[1024],
            new object[] { barNo, new int[120], lineCount, lineWin, 12000.0, 88000.0, 0 }));

        // the casts of GenericConnector.SP_S2C_RunBAR_Inner
        Assert.Equal(barNo, (int[])d[1]);
        Assert.Equal(lineCount, (int[])d[3]);
        Assert.Equal(lineWin, (int[])d[4]);
        Assert.Equal(12000.0, (double)d[5]);
        Assert.Equal(88000.0, (double)d[6]);
        Assert.Equal(0, (int)d[7]);
    }

    [Fact]
    public void EveryGame49FrameParsesToTheTypesItsHandlerCasts()
    {
        var table = SPTable();
        var parser = new GenericDataParser();
        parser.setCommandTable(table);
        Assert.Equal(new SortedSet<int>(spHandlerCasts.Keys), new SortedSet<int>(table.Keys));
        foreach (var cmd in spHandlerCasts)
        {
            Type[] casts = cmd.Value;
            Assert.Equal(casts.Length, table[cmd.Key].Count);
            var values = new object[casts.Length];
            for (int i = 0; i < casts.Length; i++)
                values[i] = casts[i] == typeof(int) ? 7 : casts[i] == typeof(double) ? 1.5
                          : casts[i] == typeof(string) ? "台" : (object)new[] { 1, 2, 3 };

            Hashtable d = parser.S2C_Command(Frame(cmd.Key, table[cmd.Key], values));

            for (int i = 0; i < casts.Length; i++)
                Assert.IsType(casts[i], d[i + 1]);
        }
    }
}
