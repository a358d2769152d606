/*
 * Supplies the byte key that GenericEncryptor works with for game 47 (STRIPPER) by setting its
 * inherited encryptCode array on construction.
 */
public class G47Encryptor : GenericEncryptor
{
    public G47Encryptor()
    {
        // placeholder key, supply the real key at build time
        encryptCode = new byte[]
        {
            0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07
        };
    }
}
