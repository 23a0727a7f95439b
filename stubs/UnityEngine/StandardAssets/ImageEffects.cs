// Stand-in for Unity Standard Assets: the camera image effects the game switches on and off (nothing is drawn).
namespace UnityStandardAssets.ImageEffects
{
    public enum AAMode
    {
        SSAA
    }

    public class Antialiasing : UnityEngine.MonoBehaviour
    {
        public AAMode mode = AAMode.SSAA;
    }

    public class Bloom : UnityEngine.MonoBehaviour
    {
    }

    public class BloomOptimized : UnityEngine.MonoBehaviour
    {
    }

    public class BlurOptimized : UnityEngine.MonoBehaviour
    {
    }

    public class ScreenSpaceAmbientOcclusion : UnityEngine.MonoBehaviour
    {
    }
}
