// Stand-in for Unity Ads: ShowResult, how showing an ad ended.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
