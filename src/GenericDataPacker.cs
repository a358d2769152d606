/*
 * Packs a client frame the way GenericDataParser reads a server frame: the 19-byte header
 * ('G','F', version, CRC, sequence number, total length with the header, command id), then each
 * value by its runtime type: int 4 bytes, string int32 byte length and code page bytes, char and
 * byte 1 byte, double 8 bytes, int[] int32 byte length and the ints. Little-endian. An empty list
 * gives the header alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class GenericDataPacker : IDataPacker
{
    private const byte version = 1;

    private int headerLength;
    private int package_num = 0;

    public GenericDataPacker(int _headerLength)
    {
        headerLength = _headerLength;
    }

    public byte[] PackingPackage(int cmmd_num, ArrayList parameters)
    {
        List<byte> body = new List<byte>();
        foreach (object value in parameters)
        {
            if (value is int)
            {
                body.AddRange(BitConverter.GetBytes((int)value));
            }
            else if (value is string)
            {
                byte[] str = Encoding.GetEncoding(ServerModel.inst.codepage).GetBytes((string)value);
                body.AddRange(BitConverter.GetBytes(str.Length));
                body.AddRange(str);
            }
            else if (value is char)
            {
                body.Add((byte)(char)value);
            }
            else if (value is byte)
            {
                body.Add((byte)value);
            }
            else if (value is double)
            {
                body.AddRange(BitConverter.GetBytes((double)value));
            }
            else if (value is int[])
            {
                int[] ints = (int[])value;
                body.AddRange(BitConverter.GetBytes(ints.Length * 4));
                foreach (int i in ints)
                    body.AddRange(BitConverter.GetBytes(i));
            }
            else
            {
                Debuger.Log("unknow data type=" + value);
            }
        }

        List<byte> package = new List<byte>(headerLength + body.Count);
        package.Add((byte)'G');
        package.Add((byte)'F');
        package.Add(version);
        package.AddRange(BitConverter.GetBytes(0));                         // CRC
        package.AddRange(BitConverter.GetBytes(++package_num));             // SN
        package.AddRange(BitConverter.GetBytes(headerLength + body.Count)); // size_DATA
        package.AddRange(BitConverter.GetBytes(cmmd_num));                  // CMD_num
        package.AddRange(body);
        return package.ToArray();
    }
}
