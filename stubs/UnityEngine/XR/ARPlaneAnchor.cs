// Stand-in for the Unity ARKit plugin: ARPlaneAnchor, a plane the session found (none is ever found here).
namespace UnityEngine.XR.iOS
{
    public struct ARPlaneAnchor
    {
        public string identifier;
        public Matrix4x4 transform;
        public Vector3 center;
        public Vector3 extent;
    }
}
