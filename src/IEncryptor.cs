/*
 * The cipher a connector applies to the whole byte stream: Encrypt on each packed frame before
 * sending, Decrypt on each received chunk before framing (Chat* for the chat link). Each call
 * returns exactly length bytes.
 */
public interface IEncryptor
{
    byte[] Encrypt(byte[] data, int length);
    byte[] Decrypt(byte[] data, int length);
    byte[] ChatEncrypt(byte[] data, int length);
    byte[] ChatDecrypt(byte[] data, int length);
}
