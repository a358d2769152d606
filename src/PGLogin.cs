/*
 * The Login scene's form, on the GameObject named "Login" (P_GameCtrl and FB_Manager find it by
 * that name). Start begins the table load and version check and creates the Facebook and Google
 * managers, so that their Start has run before a login button is pressed. checkLogin validates
 * the typed account and password and writes them into PlatformData, where P_GameCtrl.Login reads
 * them. A Facebook, Google or partner login ends in P_GameCtrl.ThirdPartyLogin.
 */
using UnityEngine;
using UnityEngine.UI;

public class PGLogin : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key of the account saved after a successful account login.
    /// </summary>
    private const string ACCOUNT_KEY = "ACCOUNT";

    public InputField accountInput;
    public InputField passwordInput;
    public Button loginBtn;
    public Button partnerLoginBtn;
    public Button fbLoginBtn;
    public Button googleLoginBtn;

    void Awake()
    {
        loginBtn.onClick.AddListener(onClickLogin);
        partnerLoginBtn.onClick.AddListener(onClickPartnerLogin);
        fbLoginBtn.onClick.AddListener(onClickFBLogin);
        googleLoginBtn.onClick.AddListener(onClickGoogleLogin);
    }

    void Start()
    {
        accountInput.text = PlayerPrefs.GetString(ACCOUNT_KEY, string.Empty);

        // 讀取資料表並檢查版本號
        P_GameCtrl.instance.StartCoroutine(P_GameCtrl.instance.CheckVersion());

        // 先建立FB與Google，登入前要先初始化
        FB_Manager fb = FB_Manager.inst;
        Google_Manager google = Google_Manager.inst;
    }

    /// <summary>
    /// 檢查表單輸入合法性，合法時寫入PlatformData的帳號密碼
    /// </summary>
    public bool checkLogin()
    {
        if (accountInput.text == string.Empty) {
            P_GameCtrl.instance.setMessageBox("請輸入帳號。");
            return false;
        }
        if (passwordInput.text == string.Empty) {
            P_GameCtrl.instance.setMessageBox("請輸入密碼。");
            return false;
        }

        PlatformData.instance.playerAccount = accountInput.text;
        PlatformData.instance.playerPassword = passwordInput.text;
        return true;
    }

    /// <summary>
    /// 登入成功儲存為本地帳號
    /// </summary>
    public void save_account()
    {
        PlayerPrefs.SetString(ACCOUNT_KEY, accountInput.text);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// FB_Manager的登入結果：1 成功，-1 失敗
    /// </summary>
    public void FB_CallBack(FBCallBackData _data)
    {
        if (_data.result != 1) {
            P_GameCtrl.instance.setMessageBox("Facebook 登入失敗。");
            return;
        }
        thirdPartyLogin(_data.account, _data.password);
    }

    void onGoogleLogin(GoogleLoginData _data)
    {
        if (!_data.result) {
            P_GameCtrl.instance.setMessageBox("Google 登入失敗。");
            return;
        }
        thirdPartyLogin(_data.account, _data.password);
    }

    void thirdPartyLogin(string _account, string _password)
    {
        PlatformData.instance.playerAccount = _account;
        PlatformData.instance.playerPassword = _password;
        P_GameCtrl.instance.ThirdPartyLogin();
    }

    void onClickLogin()
    {
        P_GameCtrl.instance.Login();
    }

    void onClickPartnerLogin()
    {
        if (checkLogin()) {
            P_GameCtrl.instance.ThirdPartyLogin();
        }
    }

    void onClickFBLogin()
    {
        FB_Manager.inst.FB_Init();
    }

    void onClickGoogleLogin()
    {
        Google_Manager.inst.login(onGoogleLogin);
    }
}
