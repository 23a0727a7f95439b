// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms; the local user is never signed in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }

    public enum UserState { Online = 0, Offline = 3, Playing = 4 }

    namespace Impl
    {
        public class UserProfile : IUserProfile
        {
            public string userName { get { return ""; } }
            public string id { get { return ""; } }
            public bool isFriend { get { return false; } }
            public UserState state { get { return UserState.Offline; } }
            public Texture2D image { get { return null; } }
        }

        // A sign-in that always fails: no platform account here.
        public class LocalUser : UserProfile, ILocalUser
        {
            public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
            public void Authenticate(Action<bool, string> callback) { if (callback != null) callback(false, "Not available"); }
            public IUserProfile[] friends { get { return new IUserProfile[0]; } }
            public bool authenticated { get { return false; } }
            public bool underage { get { return false; } }
        }
    }

    namespace GameCenter
    {
        public class GameCenterPlatform : ISocialPlatform
        {
            static readonly Impl.LocalUser s_User = new Impl.LocalUser();
            public ILocalUser localUser { get { return s_User; } }
            /// <summary>
            /// This stub sends nothing and always answers false, whereas Unity's Game Center
            /// platform reports the progress to Game Center.
            /// </summary>
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// This stub always uses the Game Center platform, whereas Unity chooses it only on Apple
        /// platforms and otherwise uses its local platform.
        /// </summary>
        static SocialPlatforms.ISocialPlatform s_Active = new SocialPlatforms.GameCenter.GameCenterPlatform();
        public static SocialPlatforms.ISocialPlatform Active { get { return s_Active; } set { s_Active = value; } }
        public static SocialPlatforms.ILocalUser localUser { get { return s_Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { s_Active.ReportProgress(achievementID, progress, callback); }
    }
}
