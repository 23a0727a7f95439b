using UnityEngine;

namespace GeneraNeuron
{
    public static class PlatformExtensions
    {
        /// <summary>The platform the game runs on, as the backend's requests name it.</summary>
        public static string GetPlatform(this GameObject _gameObject)
        {
            return Application.platform.ToString();
        }
    }
}
