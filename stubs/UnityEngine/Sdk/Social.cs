// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): only what
// src/ calls. Social.Active is the platform a plugin activates (GooglePlayGames' Activate sets it);
// until then it is null, so Social.localUser needs PlayGamesPlatform.Activate() first.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { void Authenticate(Action<bool> callback); }
    public interface ISocialPlatform { ILocalUser localUser { get; } }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}
