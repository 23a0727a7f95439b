// Stand-in for the Unity ARKit plugin: the tracking states, options and hit-test types of an AR session.
namespace UnityEngine.XR.iOS
{
    public enum ARTrackingState
    {
        ARTrackingStateNotAvailable,
        ARTrackingStateLimited,
        ARTrackingStateNormal
    }

    public enum ARTrackingStateReason
    {
        ARTrackingStateReasonInitializing,
        ARTrackingStateReasonExcessiveMotion,
        ARTrackingStateReasonInsufficientFeatures
    }

    public enum UnityARAlignment
    {
        UnityARAlignmentGravity
    }

    /// <summary>
    /// Only None is defined here, unlike the plugin, which also offers horizontal plane detection.
    /// </summary>
    public enum UnityARPlaneDetection
    {
        None
    }

    /// <summary>
    /// No run option is defined here, unlike the plugin, which offers resetting tracking and
    /// removing anchors.
    /// </summary>
    public enum UnityARSessionRunOption
    {
    }

    public enum ARHitTestResultType
    {
        ARHitTestResultTypeExistingPlaneUsingExtent
    }

    public struct ARPoint
    {
        public double x;
        public double y;
    }

    public struct ARHitTestResult
    {
        public string anchorIdentifier;
        public Matrix4x4 worldTransform;
    }

    public struct ARKitWorldTrackingSessionConfiguration
    {
        public UnityARAlignment alignment;
        public UnityARPlaneDetection planeDetection;
        public bool getPointCloudData;
        public bool enableLightEstimation;

        public ARKitWorldTrackingSessionConfiguration(UnityARAlignment alignment, UnityARPlaneDetection planeDetection, bool getPointCloudData, bool enableLightEstimation)
        {
            this.alignment = alignment;
            this.planeDetection = planeDetection;
            this.getPointCloudData = getPointCloudData;
            this.enableLightEstimation = enableLightEstimation;
        }
    }
}
