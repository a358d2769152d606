/*
 * Supplies the byte key that GenericEncryptor works with by setting its inherited encryptCode
 * array on construction.
 */
using UnityEngine;

public class SPEncryptor : GenericEncryptor
{
    public SPEncryptor()
    {
        // placeholder key, supply the real key at build time
        encryptCode = new byte[]
        {
            0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07
        };
    }
}
