// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service: no network and no dialogs.
// FB.Init and LogInWithReadPermissions sign in a local test user (id "100000000000001", name
// "FB Test User", token "local-test-token") with one friend (id "100000000000002", name
// "FB Test Friend"); API, AppRequest and FeedShare answer from that user. As in the real SDK, every
// callback comes on a later frame, with RawResult JSON and ResultDictionary shaped as the Graph API's.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }

    class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
        /// <summary>
        /// Always false here, as no dialog is shown; the real SDK reports true when the user
        /// dismisses a login or share dialog.
        /// </summary>
        public bool Cancelled { get { return false; } }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get { return RawResult == null ? null : MiniJSON.Json.Deserialize(RawResult) as Dictionary<string, object>; } }
        public AccessToken AccessToken { get { return AccessToken.CurrentAccessToken; } }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; private set; }
        public string TokenString { get; private set; }
        internal AccessToken(string userId, string token) { UserId = userId; TokenString = token; }
    }

    public static class FB
    {
        const string UserId = "100000000000001", UserName = "FB Test User", FriendId = "100000000000002";
        /// <summary>Where the Graph API's pictures are served ("GraphURL/ID/picture"); the start points it at the HTTP stand-in.</summary>
        public static string GraphURL = "http://graph.facebook.com";
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static void Later(Action a) { Engine.Schedule(Time.time, a); }
        static void Answer<T>(FacebookDelegate<T> cb, string raw, string error = null) where T : IResult
        {
            Later(() => { if (cb != null) cb((T)(IResult)new Result { RawResult = raw, Error = error }); });
        }

        /// <summary>
        /// onHideUnity is never called here; the real SDK calls it when its own views hide or show
        /// the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            Later(() => { IsInitialized = true; if (onInitComplete != null) onInitComplete(); });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken(UserId, "local-test-token");
            Answer(callback, "{\"user_id\":\"" + UserId + "\",\"access_token\":\"local-test-token\"}");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            // The query string (fields, limit) and the HTTP method are ignored, so each path gives
            // the same fixed JSON; the Graph API returns the fields asked for.
            string path = query.Split('?')[0].Trim('/');
            if (path == "me/friends")
                Answer(callback, "{\"data\":[{\"installed\":true,\"name\":\"FB Test Friend\",\"id\":\"" + FriendId +
                    "\",\"picture\":{\"data\":{\"is_silhouette\":true,\"url\":\"" + GraphURL + "/" + FriendId + "/picture\"}}}],\"summary\":{\"total_count\":1}}");
            else if (path == "me")
                Answer(callback, "{\"id\":\"" + UserId + "\",\"name\":\"" + UserName + "\"}");
            else
                Answer(callback, null, "the stand-in answers only me and me/friends");
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            Answer(callback, "{\"request\":\"local-request-1\",\"to\":[\"" + FriendId + "\"]}");
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Answer(callback, "{\"postId\":\"" + UserId + "_1\"}");
        }
    }
}
