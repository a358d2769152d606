/*
 * FB_Manager's login result for PGLogin.FB_CallBack: result 1 with the platform account and
 * password from the sign-in look-up, or -1 when the login failed or was cancelled.
 */
public class FBCallBackData
{
    public int result;
    public string account = string.Empty;
    public string password = string.Empty;
}
