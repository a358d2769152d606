/// <summary>
/// Sets the inherited encryptCode to the UTF-8 bytes of one fixed string.
/// </summary>
public class G50Encryptor : GenericEncryptor
{
    public G50Encryptor()
    {
        encryptCode = System.Text.Encoding.UTF8.GetBytes("ENCRYPT_CODE_PLACEHOLDER");
    }
}
