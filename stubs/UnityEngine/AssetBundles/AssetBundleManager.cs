// Stand-in for the AssetBundleManager sample: AssetBundleManager; offline, no bundle is ever loaded.
namespace AssetBundles
{
    public class AssetBundleManager : UnityEngine.MonoBehaviour
    {
    }
}
