// Stand-in for Unity Ads: Advertisement; no ad network here, so nothing is ever ready and no ad is shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return false; }
        }

        public static bool isInitialized
        {
            get { return false; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("Advertisement stand-in: no ad network, not initialized (" + gameId + ")");
        }

        public static bool IsReady(string placementId)
        {
            return false;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement stand-in: no ad shown for " + placementId);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(ShowResult.Failed);
        }
    }
}
