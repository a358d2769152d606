/*
 * Signs in through Google Play Games and turns the signed-in player id into a game-server account.
 * Start configures and activates the Play Games platform, which login relies on. login
 * authenticates, queries the server's third-party login endpoint and hands a GoogleLoginData to
 * the caller.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Net;
using System.IO;

/// <summary>
/// The defaults describe a failed login: result false and empty strings.
/// </summary>
public class GoogleLoginData {
    public bool result;
    public string account;
    public string password;
    public GoogleLoginData() {
        result = false;
        account = "";
        password = "";
    }
}

public class Google_Manager : MonoBehaviour {
    private static Google_Manager _instance;
    public static Google_Manager inst{
        get {
            if (_instance == null)
            {
                _instance = new GameObject("_GoogleMgr_").AddComponent<Google_Manager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }
	// Use this for initialization
	void Start () {
        //初始化Google服務
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
           .RequireGooglePlus().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.DebugLogEnabled = true;
	}
    public void login(System.Action<GoogleLoginData> callback) {
        Social.localUser.Authenticate((bool success) =>
         {
             GoogleLoginData data = new GoogleLoginData();
             if (success)
             {
                 // The cast holds only once Start has activated Play Games as the Social platform.
                 string url = ServerModel.inst.thirdLoginURL + "thirdType=GOOGLEE" + "&userId=" + ((PlayGamesLocalUser)Social.localUser).id;
                 HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                 request.Method = "GET";
                 string responseString;
                 // The GET blocks until the full reply is read.
                 using (WebResponse myWebResponse = request.GetResponse())
                 using (StreamReader reader = new StreamReader(myWebResponse.GetResponseStream()))
                 {
                     responseString = reader.ReadToEnd();
                 }
                 // Same reply format as the Facebook path: "1" in field 0 means success, the
                 // account is fields 2 and 1 joined by '@', and the password is field 3.
                 string[] responseArray = responseString.Split(',');
                 if (responseArray[0] != "1")
                 {
                     data.result = false;
                 }
                 else
                 {
                     data.result = true;
                     data.account = responseArray[2] + "@" + responseArray[1];
                     data.password = responseArray[3];
                 }
                 callback(data);
             }
             else
             {
                 data.result = false;
                 callback(data);
             }
         });
    }
}
