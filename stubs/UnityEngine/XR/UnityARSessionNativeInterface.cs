// Stand-in for the Unity ARKit plugin: UnityARSessionNativeInterface; there is no AR device, so the session never tracks, finds nothing and raises no event.
using System.Collections.Generic;

namespace UnityEngine.XR.iOS
{
    public class UnityARSessionNativeInterface
    {
        public delegate void ARFrameUpdate(UnityARCamera camera);
        public delegate void ARAnchorAdded(ARPlaneAnchor anchorData);
        public delegate void ARAnchorUpdated(ARPlaneAnchor anchorData);
        public delegate void ARAnchorRemoved(ARPlaneAnchor anchorData);

#pragma warning disable 67
        public static event ARFrameUpdate ARFrameUpdatedEvent;
        public static event ARAnchorAdded ARAnchorAddedEvent;
        public static event ARAnchorUpdated ARAnchorUpdatedEvent;
        public static event ARAnchorRemoved ARAnchorRemovedEvent;
#pragma warning restore 67

        private static UnityARSessionNativeInterface s_Session;

        public static UnityARSessionNativeInterface GetARSessionNativeInterface()
        {
            return s_Session ?? (s_Session = new UnityARSessionNativeInterface());
        }

        /// <summary>
        /// Running the session does nothing in this stub, unlike the plugin, which starts ARKit and
        /// then raises the frame and anchor events; here those events are never raised.
        /// </summary>
        public void RunWithConfigAndOptions(ARKitWorldTrackingSessionConfiguration config, UnityARSessionRunOption runOptions)
        {
        }

        public void Pause()
        {
        }

        public void RemoveUserAnchor(string anchorIdentifier)
        {
        }

        public void SetCameraClipPlanes(float nearZ, float farZ)
        {
        }

        public Matrix4x4 GetCameraPose()
        {
            return Matrix4x4.identity;
        }

        public Matrix4x4 GetCameraProjection()
        {
            return Matrix4x4.identity;
        }

        /// <summary>
        /// Always an empty list in this stub, so no hit test ever finds a plane.
        /// </summary>
        public List<ARHitTestResult> HitTest(ARPoint point, ARHitTestResultType types)
        {
            return new List<ARHitTestResult>();
        }
    }
}
