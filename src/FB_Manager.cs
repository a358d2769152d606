/*
 * Drives Facebook sign-in and sharing through a lazily created singleton that persists across
 * scenes. FB_Init initializes the SDK, then either reuses an existing session or asks for read
 * permissions. Once logged in, it fetches the friend list through the Graph API and exchanges the
 * user id and token with the game server. The outcome goes to the login screen through one shared
 * FBCallBackData. showMessage stores the text and image to share, logs in first if needed and
 * re-enters itself after a successful login, then posts a feed share whose completion fires the
 * one-shot feedCB.
 */
using UnityEngine;
using Facebook.Unity;
using System.Net;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Random = UnityEngine.Random;


public class FB_Manager : MonoBehaviour {
    private static FB_Manager _instance;
    [HideInInspector]
    public string uid;
    private string token;
    public bool isFBLogin;
    PGLogin pgLogin;
    /// <summary>
    /// Reused for every report to the login screen: result -1 on failure, or 1 with account and
    /// password filled on success.
    /// </summary>
    FBCallBackData fb_data = new FBCallBackData();
    private List<FBFriendData> fbfriendList = new List<FBFriendData>();
    /// <summary>
    /// Held so that the login callback in IsLoggedIn can replay a share requested before login.
    /// </summary>
    private string sharedContent;
    private string sharedImg;
    public delegate void fbFeebCB();
    public delegate void fbLoginCB(string v,string img);
    private static FacebookDelegate<IAppRequestResult> uz;
    public FB_Manager.fbFeebCB feedCB;


    /// <summary>
    /// Created on first access as a new GameObject and kept across scene loads.
    /// </summary>
    public static FB_Manager inst{
        get {
            if (_instance == null)
            {
                _instance = new GameObject("_FBManager_").AddComponent<FB_Manager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// pgLogin is looked up only in the login state, and both the failure path and the server-reply
    /// path report through it.
    /// </summary>
    void Start() {
        if (P_GameCtrl.instance.state == P_GameCtrl.PlatformState.inLogin)
        {
            pgLogin = GameObject.Find("Login").GetComponent<PGLogin>();
        }
    }
    public void FB_Init() {
        if (FB.IsInitialized)
        {
            InitCallback();
        }
        else {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
    }
    void InitCallback()
    {
        Debug.Log("FB Init done.");
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB Logged In");
            AccessToken access_token = AccessToken.CurrentAccessToken;
            uid = access_token.UserId;
            token = access_token.TokenString;
            GetUserData();
            getFBFriend();
            isFBLogin = true;
        }else
            FBLogin();
    }
    /// <summary>
    /// Pauses game time while the SDK hides the game and restores normal speed when it is shown
    /// again.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
			Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
    void FBLogin() {
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }
    /// <summary>
    /// Any result that leaves no session, such as a cancel or an error, reports -1 to the login
    /// screen.
    /// </summary>
    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            Debug.Log("FB login worked !");
            AccessToken access_token = AccessToken.CurrentAccessToken;
            Debug.Log(access_token.UserId);
            uid = access_token.UserId;
            token = access_token.TokenString;
            getFBFriend();
            GetUserData();
            isFBLogin = true;
        }
        else
        {
            fb_data.result = -1;
            pgLogin.FB_CallBack(fb_data);
            Debug.Log("User cancelled login");
        }
    }
    /// <summary>
    /// Sends the user id and token to the server's third-party login endpoint with a blocking GET
    /// that reads the whole reply before going on.
    /// </summary>
    void GetUserData() {
        string url = ServerModel.inst.thirdLoginURL + "thirdType=FBE" + "&userId=" + uid + "&token=" + token;
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = "GET";
        string responseString;
        try
        {
            using (WebResponse myWebResponse = request.GetResponse())
            using (StreamReader reader = new StreamReader(myWebResponse.GetResponseStream()))
            {
                responseString = reader.ReadToEnd();
            }
        }
        catch (Exception e)
        {
            Debug.Log("FB user data request failed: " + e.Message);
            fb_data.result = -1;
            pgLogin.FB_CallBack(fb_data);
            return;
        }
        // The reply is comma separated and field 0 must be "1" for success; for example "1,x,y,z"
        // yields account "y@x" and password "z". Anything else reports -1.
        string[] responseArray = responseString.Split(',');
        if (responseArray[0] != "1")
        {
            fb_data.result =-1;
            pgLogin.FB_CallBack(fb_data);
        }
        else {
            fb_data.result = 1;
            fb_data.account = responseArray[2] + "@" + responseArray[1];
            fb_data.password = responseArray[3];
            pgLogin.FB_CallBack(fb_data);
        }
    }
    public void InviteFriend() {
        if (FB.IsLoggedIn)
        {
            FB.AppRequest("Come play this great game!", null, null, null, null, null, "一起玩吧", delegate (IAppRequestResult result)
            {
                Debug.Log("Come play this great game  _____" + result.RawResult);
            });
        }
    }
    public void getFBFriend() {
        if (FB.IsLoggedIn) {
            FB.API("me/friends?fields=installed,name,id,picture", HttpMethod.GET, APICallback);
        }
    }
    /// <summary>
    /// Each entry of the data array supplies id, name and picture.data.url for an FBFriendData,
    /// which is appended to the entries already held.
    /// </summary>
    private void APICallback(IGraphResult result)
    {
        if (result.ResultDictionary != null)
        {
            List<object> productIds = new  List<object>();
            productIds = (List<object>)result.ResultDictionary["data"];
            Debug.Log( productIds.Count);
            for (int i = 0; i < productIds.Count; i++)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)productIds[i];
                fbfriendList.Add(new FBFriendData((string)dict["id"], (string)dict["name"], (string)((Dictionary<string, object>)((Dictionary<string, object>)dict["picture"])["data"])["url"]));
            }
        }
    }
    /// <summary>
    /// Returns the session state at the time of the call. Without a session it starts a login,
    /// initializing the SDK first if needed. Only if that login succeeds does it call cb with the
    /// stored share content and image.
    /// </summary>
    public bool IsLoggedIn(fbLoginCB cb)
    {
        if (!FB.IsLoggedIn)
        {
            
            if (FB.IsInitialized)
            {
                List<string> publish_permissions = new List<string>() { "public_profile", "email", "user_friends" };
                FB.LogInWithReadPermissions(publish_permissions, (ILoginResult result) =>
                {
                    if (FB.IsLoggedIn)
                    {
                        cb(this.sharedContent, this.sharedImg);
                    }
                });
            }
            else
            {
                FB.Init(() =>
                {
                    List<string> publish_permissions = new List<string>() { "public_profile", "email", "user_friends" };
                    FB.LogInWithReadPermissions(publish_permissions, (ILoginResult result) =>
                    {
                        if (FB.IsLoggedIn)
                        {
                            cb(this.sharedContent, this.sharedImg);
                        }
                    });
                }, OnHideUnity);
            }
        }
        return FB.IsLoggedIn;
    }
    public List<FBFriendData> getFBFriendList() {
        return fbfriendList;
    }
    public void showMessage(string _value, string _imagePath)
    {
        Debug.Log("showMessage !!!!  "+FB.IsLoggedIn);
        sharedContent = _value;
        sharedImg = _imagePath;
        // Passing itself as the callback means the share is retried with the same values once
        // login succeeds.
        if(!IsLoggedIn(showMessage))
            return;
        // _value holds a title and a description separated by '|': part 0 becomes the link name
        // and part 1 the description.
        FB.FeedShare(
        toId: string.Empty,
        link: new System.Uri("http://web.paradise-game.example/game/"),
        linkName: _value.Split('|')[0],
        linkCaption: "黃金樂園",
        linkDescription: _value.Split('|')[1],
        picture: new System.Uri(_imagePath),
        mediaSource: string.Empty,
        callback: FeedCallback
    );
    
    }
    /// <summary>
    /// Runs for every share result, and clearing feedCB makes it fire at most once per assignment.
    /// </summary>
    void FeedCallback(IShareResult result)
    {
        if(feedCB!=null)
        {
            feedCB();
            feedCB = null;
        }
    }

}
public struct FBFriendData{
    public string id;
    public string name;
    public string url;
    public FBFriendData(string _id,string _name,string _url) {
        Debug.Log("id "+_id+" name : "+_name + " url "+_url);
        // Ids get an @FB suffix, so "123" becomes "123@FB".
        id = _id + "@FB";
        name = _name;
        url = _url;
    }
	
}
