// Stand-in for the Google Play Games plugin for Unity: activating the platform changes nothing, so Social's local user stays signed out.
using UnityEngine;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("Google Play Games (stand-in): activated; no account signs in here");
            return Instance;
        }
    }
}
