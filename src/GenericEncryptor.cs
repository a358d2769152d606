/*
 * The connectors' cipher: a keyed byte substitution over the whole stream, headers included.
 * The table is T[i] = i, then for i in 0..255: j = (j + T[i] + key[i % key.Length]) & 0xFF,
 * swap T[i] and T[j]. Encrypt maps b to T[b], Decrypt by the inverse table. Each byte stands
 * alone, so how TCP splits the stream never matters. The key is the subclass's encryptCode, set
 * in its constructor after this one has run, so it is read on every call. An empty key leaves
 * the bytes as they are. The chat link uses the same cipher.
 */
public class GenericEncryptor : IEncryptor
{
    protected byte[] encryptCode;

    public byte[] Encrypt(byte[] data, int length)
    {
        return Substitute(data, length, false);
    }

    public byte[] Decrypt(byte[] data, int length)
    {
        return Substitute(data, length, true);
    }

    public byte[] ChatEncrypt(byte[] data, int length)
    {
        return Encrypt(data, length);
    }

    public byte[] ChatDecrypt(byte[] data, int length)
    {
        return Decrypt(data, length);
    }

    private byte[] Substitute(byte[] data, int length, bool inverse)
    {
        byte[] table = SubstitutionTable(inverse);
        byte[] result = new byte[length];
        for (int i = 0; i < length; i++)
        {
            result[i] = table[data[i]];
        }
        return result;
    }

    private byte[] SubstitutionTable(bool inverse)
    {
        byte[] table = new byte[256];
        for (int i = 0; i < 256; i++)
        {
            table[i] = (byte)i;
        }
        if (encryptCode != null && encryptCode.Length > 0)
        {
            int j = 0;
            for (int i = 0; i < 256; i++)
            {
                j = (j + table[i] + encryptCode[i % encryptCode.Length]) & 0xFF;
                byte swap = table[i];
                table[i] = table[j];
                table[j] = swap;
            }
        }
        if (!inverse)
        {
            return table;
        }
        byte[] inverseTable = new byte[256];
        for (int i = 0; i < 256; i++)
        {
            inverseTable[table[i]] = (byte)i;
        }
        return inverseTable;
    }
}
