// Stand-in for the Google Play Games plugin for Unity: activating the platform makes it Social's; its local user, this device's player, signs in at once.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        readonly LocalPlayer m_User = new LocalPlayer();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return m_User; } }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(true); }

        // The device's account: its id is made from the device's identifier, so each start signs in as the same player.
        sealed class LocalPlayer : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
            public void Authenticate(Action<bool, string> callback) { authenticated = true; if (callback != null) callback(true, null); }
            public bool authenticated { get; private set; }
            public string id { get { return authenticated ? "g" + SystemInfo.deviceUniqueIdentifier.Substring(0, 20) : ""; } }
            public string userName { get { return authenticated ? "Player" : ""; } }
            public IUserProfile[] friends { get { return new IUserProfile[0]; } }
            public bool underage { get { return false; } }
            public bool isFriend { get { return false; } }
            public UserState state { get { return authenticated ? UserState.Online : UserState.Offline; } }
            public Texture2D image { get { return null; } }
        }
    }
}
