// Stand-in for the Google Play Games plugin (sign-in service): no network. Activate makes it
// Social.Active; Authenticate always signs in the local test user (id "g-test-user-0001", name
// "Google Test User") and answers on the next frame, as the real sign-in answers later.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public bool requireGooglePlus;
        public class Builder
        {
            bool googlePlus;
            public Builder RequireGooglePlus() { googlePlus = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { requireGooglePlus = googlePlus }; }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public string id { get { return authenticated ? "g-test-user-0001" : ""; } }
        public string userName { get { return authenticated ? "Google Test User" : ""; } }
        public bool authenticated { get; private set; }
        public void Authenticate(Action<bool> callback)
        {
            Engine.Schedule(Time.time, () => { authenticated = true; callback?.Invoke(true); });
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public static bool DebugLogEnabled { get; set; }
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        public ILocalUser localUser { get { return user; } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
        }
        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }
    }
}
