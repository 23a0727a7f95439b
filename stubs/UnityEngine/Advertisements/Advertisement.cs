// Stand-in for Unity Ads: Advertisement, as on a device whose ad network has an ad to show: once initialized an ad is ready, and an ad shown is a blank one, watched to its end.
using System;
using System.Collections;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Advertisement stand-in: initialized (" + gameId + "), an ad is ready");
        }

        /// <summary>An ad is ready once the network is initialized; before that none is.</summary>
        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        /// <summary>Plays a blank ad: on the next frame it is over, watched to its end.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement stand-in: a blank ad shown for " + placementId);
            AdPlayer player = new GameObject("Advertisement").AddComponent<AdPlayer>();
            player.StartCoroutine(Play(player, showOptions));
        }

        static IEnumerator Play(AdPlayer _player, ShowOptions _options)
        {
            yield return null;
            Debug.Log("Advertisement stand-in: the ad was watched to its end");
            Object.Destroy(_player.gameObject);
            if (_options != null && _options.resultCallback != null)
                _options.resultCallback(ShowResult.Finished);
        }

        sealed class AdPlayer : MonoBehaviour
        {
        }
    }
}
