// Stand-in for the Unity ARKit plugin: UnityARCamera, the tracking state and light estimate of one AR frame.
namespace UnityEngine.XR.iOS
{
    public struct UnityARLightEstimate
    {
        public float ambientIntensity;
        public float ambientColorTemperature;
    }

    public struct UnityARCamera
    {
        public ARTrackingState trackingState;
        public ARTrackingStateReason trackingReason;
        public UnityARLightEstimate lightEstimation;
    }
}
