// Stand-in for the Unity ARKit plugin: UnityARVideo, the camera component that draws the device camera feed (nothing here).
namespace UnityEngine.XR.iOS
{
    public class UnityARVideo : MonoBehaviour
    {
        public Material m_ClearMaterial;
    }
}
