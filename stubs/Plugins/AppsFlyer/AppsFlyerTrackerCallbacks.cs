// Stand-in for the AppsFlyer SDK: AppsFlyerTrackerCallbacks, the object the SDK sends its answers to; none comes.
using UnityEngine;

public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
}
