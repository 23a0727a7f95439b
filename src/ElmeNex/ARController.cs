/*
 * Drives an ARKit session in Unity: it creates and starts the native session, copies the device
 * camera pose and projection each frame onto a tracking-data camera and a content camera, and
 * turns single touches into hit tests against detected planes. A hit stores a world position in
 * lastHitPosition. That position is then applied in one of two ways, both multiplied by
 * ScaleFactor: contentAnchor moves to it, or the content camera's parent moves the opposite way.
 * Native anchor events keep generatedPlanes, a map from anchor identifier to spawned ARPlane, in
 * step with detected planes. Update and touch hit tests do nothing until StartARSession has run,
 * and StopARSession undoes the camera, transform and light changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.XR.iOS;

namespace ElmeNex
{
    public partial class ARController : MonoBehaviour
    {
        #region Public Static Vars
        /// <summary>
        /// Raised after every hit-test attempt, including misses; the bool says whether exactly one
        /// hit was found and the transform passed is always contentAnchor.
        /// </summary>
        public static event Action<bool, Transform> OnTouchHit;
        public static event Action OnSessionStops;
        #endregion


        #region Settings

        /// <summary>Camera that renders the device's video and tracking.</summary>
        public Camera trackingDataCamera;
        /// <summary>Camera that renders the AR content over the video.</summary>
        public Camera contentCamera;
        /// <summary>
        /// Scaled by ScaleFactor and, in camera-moving mode, offset opposite to the hit point;
        /// SetupCameras overwrites this with the content camera's actual parent.
        /// </summary>
        public Transform arContentCameraParent;
        /// <summary>Where the AR content is placed.</summary>
        public Transform contentAnchor;
        public Light directionalLight;
        public ARPlane planeTemplate;
        public Material drawARVideoMaterial;
        public LayerMask trackingDataCameraCullingMask;
        public LayerMask contentCameraCullingMask;
        public Camera[] camerasToDisableWhenARStarts = new Camera[0];
        public bool getLightEstimation;
        /// <summary>The content moves to the first plane found without a touch.</summary>
        public bool moveAutoWhenFirstPlaneIsFound;

        /// <summary>
        /// Keyed by the native anchor identifier, so the add, update and remove events and the hit
        /// results can all find the same ARPlane.
        /// </summary>
        private readonly Dictionary<string, ARPlane> generatedPlanes = new Dictionary<string, ARPlane>();
        /// <summary>
        /// Unscaled world position of the last accepted hit or auto-placed first plane; it is kept
        /// so a later scale change can reapply it.
        /// </summary>
        private Vector3 lastHitPosition;
        private bool moveCameraToHitPosition;
        private bool touchControlsEnabled;
        private bool showPlanes;
        /// <summary>
        /// Light values saved at session start, because frame updates with light estimation
        /// overwrite them, and restored at stop.
        /// </summary>
        private float originalLightIntensity;
        private float originalLightTemperature;

        #endregion

        #region Public Vars

        public bool IsARSessionCreated { get; private set; } = false;
        /// <summary>
        /// Does the device support ARKit ? (compatible device & iOS version)
        /// </summary>
        /// <returns><c>true</c>, if supported was ised, <c>false</c> otherwise.</returns>
        public static bool IsSupported()
        {
            return false;
        }
        public bool IsARSessionActive { get; private set; } = false;
        public UnityARSessionNativeInterface ActiveARSession { get; private set; }
        public float ScaleFactor { get; private set; }
        public ARTrackingState TrackingState { get; private set; }
        public ARTrackingStateReason TrackingStateReason { get; private set; }
        public ARPlane SelectedPlane { get; private set; } = null;

        #endregion

        #region Public Func

        /// <summary>
        /// Start the AR Kit session (detection of planes + track head)
        /// </summary>
        public void StartARSession(bool _moveCameraToHitPosition = false, float _initialScaleFactor = 1f)
        {
            // Calling start twice is a no-op, so the saved light values are not replaced by
            // already-estimated ones.
            if (IsARSessionActive)
                return;

            moveCameraToHitPosition = _moveCameraToHitPosition;

            // The native interface is fetched once and reused across stop and start cycles.
            if (!IsARSessionCreated)
                CreateARSession();

            // Must follow CreateARSession because SetupCameras passes clip planes to
            // ActiveARSession. It must also precede ModifyScaleFactor, which scales the
            // arContentCameraParent that SetupCameras reassigns.
            SetupCameras(trackingDataCamera, contentCamera);
            ModifyScaleFactor(_initialScaleFactor);

            if (directionalLight != null)
            {
                originalLightIntensity = directionalLight.intensity;
                originalLightTemperature = directionalLight.colorTemperature;
            }

            touchControlsEnabled = true;
            IsARSessionActive = true;
            showPlanes = true;
        }
        private void CreateARSession()
        {
            ActiveARSession = UnityARSessionNativeInterface.GetARSessionNativeInterface();
            IsARSessionCreated = true;
        }
        /// <summary>
        /// Stop the AR Kit session
        /// </summary>
        public void StopARSession()
        {
            // Stopping when not active returns at once, which also avoids calling Pause on a
            // session that may never have been created.
            if (!IsARSessionActive)
                return;
            IsARSessionActive = false;
            ScaleFactor = 1f;
            ActiveARSession.Pause();
            TrackingState = ARTrackingState.ARTrackingStateNotAvailable;
            TrackingStateReason = ARTrackingStateReason.ARTrackingStateReasonInitializing;
            ToggleARCameras(false);
            // The parent's scale, position and rotation are reset, along with the anchor below, so
            // a later start begins from the scene's original layout.
            arContentCameraParent.transform.localScale = Vector3.one;
            arContentCameraParent.transform.localPosition = Vector3.zero;
            arContentCameraParent.transform.localRotation = Quaternion.identity;
            lastHitPosition = Vector3.zero;
            SelectedPlane = null;

            contentAnchor.transform.localPosition = Vector3.zero;
            contentAnchor.transform.localRotation = Quaternion.identity;

            // Removing the video component lets SetupCameras add a fresh one with
            // drawARVideoMaterial on the next start.
            UnityARVideo _unityARVideo = trackingDataCamera.GetComponent<UnityARVideo>();
            if (_unityARVideo != null)
                Destroy(_unityARVideo);

            if (directionalLight != null)
            {
                directionalLight.intensity = originalLightIntensity;
                directionalLight.colorTemperature = originalLightTemperature;
            }

            // Each tracked plane identifier is handed to the session's RemoveUserAnchor before
            // subscribers are told the session stopped.
            foreach (KeyValuePair<string, ARPlane> _pair in generatedPlanes)
                ActiveARSession.RemoveUserAnchor(_pair.Key);
            OnSessionStops?.Invoke();
        }

        public void StopDetectingPlanesAndPoints()
        {
            // Reruns the session with gravity alignment and plane detection set to None, keeping
            // light estimation as configured; existing ARPlane objects are left in place.
            ARKitWorldTrackingSessionConfiguration _config = new ARKitWorldTrackingSessionConfiguration(UnityARAlignment.UnityARAlignmentGravity, UnityARPlaneDetection.None, false, getLightEstimation);
            ActiveARSession.RunWithConfigAndOptions(_config, default(UnityARSessionRunOption));
        }

        public void ModifyScaleFactor(float _newScaleFactor)
        {
            ScaleFactor = _newScaleFactor;
            // Keeps the scale between 0.01 and 100; for example 0.001 becomes 0.01 and 500 becomes
            // 100.
            ScaleFactor = Mathf.Clamp(ScaleFactor, 0.01f, 100f);
            arContentCameraParent.transform.localScale = Vector3.one * ScaleFactor;
            // The last hit is reapplied at the new scale so the content stays over the same
            // real-world point.
            if (moveCameraToHitPosition == false)
                UpdateContentAnchorPosition();
            else
                UpdateContentCameraPosition();
        }

        /// <summary>
        /// Moves the scaled world the opposite way instead of moving the content. With a hit at
        /// (1,0,2) and ScaleFactor 2, the parent goes to (-2,0,-4), so the scene origin appears at
        /// the hit point.
        /// </summary>
        private void UpdateContentCameraPosition()
        {
            Vector3 _scaledContentPosition = Vector3.Scale(lastHitPosition, Vector3.one * ScaleFactor);
            arContentCameraParent.transform.localPosition = -_scaledContentPosition;
        }

        /// <summary>
        /// Places the content at the scaled hit point; with a hit at (1,0,2) and ScaleFactor 2, the
        /// anchor goes to (2,0,4), matching the camera's scaled movement under its parent.
        /// </summary>
        private void UpdateContentAnchorPosition()
        {
            Vector3 _scaledAnchorPosition = Vector3.Scale(lastHitPosition, Vector3.one * ScaleFactor);
            contentAnchor.transform.localPosition = _scaledAnchorPosition;
        }

        public void ToggleTouch(bool _toggle)
        {
            touchControlsEnabled = _toggle;
        }
        public void ToggleContentCamera(bool _toggle)
        {
            contentCamera.gameObject.SetActive(_toggle);
        }
        #endregion

        /// <summary>
        /// Both AR cameras stay off until ToggleARCameras(true) runs from SetupCameras.
        /// </summary>
        private void Awake()
        {
            ScaleFactor = 1f;
            ToggleContentCamera(false);
            trackingDataCamera.gameObject.SetActive(false);
        }

        /// <summary>
        /// Frame updates are always subscribed, while the plane events are subscribed only when
        /// there is a template to instantiate for new planes.
        /// </summary>
        private void OnEnable()
        {
            UnityARSessionNativeInterface.ARFrameUpdatedEvent += UnityARSessionNativeInterface_ARFrameUpdatedEvent;
            if (planeTemplate != null)
            {
                UnityARSessionNativeInterface.ARAnchorAddedEvent += AddAnchor;
                UnityARSessionNativeInterface.ARAnchorUpdatedEvent += UpdateAnchor;
                UnityARSessionNativeInterface.ARAnchorRemovedEvent += RemoveAnchor;
            }
        }
        private void OnDisable()
        {
            UnityARSessionNativeInterface.ARFrameUpdatedEvent -= UnityARSessionNativeInterface_ARFrameUpdatedEvent;
            if (planeTemplate != null)
            {
                UnityARSessionNativeInterface.ARAnchorAddedEvent -= AddAnchor;
                UnityARSessionNativeInterface.ARAnchorUpdatedEvent -= UpdateAnchor;
                UnityARSessionNativeInterface.ARAnchorRemovedEvent -= RemoveAnchor;
            }
        }

        public void Update()
        {
            if (IsARSessionActive == false)
                return;
            // The same pose and projection go to both cameras so content lines up with the video.
            // The content camera sits under the scaled parent, so its movement is scaled too.
            Matrix4x4 _cameraPose = ActiveARSession.GetCameraPose();
            Matrix4x4 _cameraProjection = ActiveARSession.GetCameraProjection();
            Vector3 _position = UnityARMatrixOps.GetPosition(_cameraPose);
            Quaternion _rotation = UnityARMatrixOps.GetRotation(_cameraPose);
            trackingDataCamera.transform.localPosition = _position;
            trackingDataCamera.transform.localRotation = _rotation;
            trackingDataCamera.projectionMatrix = _cameraProjection;
            contentCamera.transform.localPosition = _position;
            contentCamera.transform.localRotation = _rotation;
            contentCamera.projectionMatrix = _cameraProjection;

            // Touch handling runs from Update, so it only happens while a session is active.
            HitTestEachFrame();
        }

        private void UnityARSessionNativeInterface_ARFrameUpdatedEvent(UnityARCamera _arCamera)
        {
            TrackingState = _arCamera.trackingState;
            TrackingStateReason = _arCamera.trackingReason;
            if (directionalLight != null && getLightEstimation)
            {
                float _lightIntensity = _arCamera.lightEstimation.ambientIntensity;
                // Divides the estimated ambient intensity by 1000; an estimate of 1000 gives an
                // intensity of 1.
                directionalLight.intensity = _lightIntensity / 1000;
                directionalLight.colorTemperature = _arCamera.lightEstimation.ambientColorTemperature;
            }
        }
        #region Feed hit test result

        /// <summary>
        /// Result types tried in order by HitTestEachFrame; only hits inside the extent of an
        /// already detected plane count.
        /// </summary>
        private static readonly ARHitTestResultType[] ALLOWED_HIT_RESULT_TYPES = new ARHitTestResultType[]
        {
            ARHitTestResultType.ARHitTestResultTypeExistingPlaneUsingExtent
        };
        public void HitTestEachFrame()
        {
            // Only a single finger counts, and touches over UI are ignored so buttons do not also
            // move the content.
            if (touchControlsEnabled == false || IsPointerOverUIObject() || Input.touchCount != 1)
                return;
            Touch _touch = Input.GetTouch(0);
            // Both dragging and releasing trigger a hit test, so the content follows the finger
            // while it moves.
            if (_touch.phase != TouchPhase.Ended && _touch.phase != TouchPhase.Moved)
                return;
            Touch _movedTouch = Input.GetTouch(0);
            // The session hit test takes a viewport point, so pixel coordinates become 0 to 1 on
            // each axis.
            Vector3 _screenTouch = trackingDataCamera.ScreenToViewportPoint(_movedTouch.position);
            ARPoint _touchPoint = new ARPoint
            {
                x = _screenTouch.x,
                y = _screenTouch.y
            };
            ARHitTestResultType[] _hitResultTypes = ALLOWED_HIT_RESULT_TYPES;
            for (int i = 0; i < _hitResultTypes.Length; i++)
            {
                ARHitTestResultType _resultType = _hitResultTypes[i];
                // Stops at the first result type that produces a hit.
                if (HitTestWithResultType(_touchPoint, _resultType))
                    return;
            }
        }
        private bool HitTestWithResultType(ARPoint _point, ARHitTestResultType _resultTypes)
        {
            List<ARHitTestResult> _hitResults = UnityARSessionNativeInterface.GetARSessionNativeInterface().HitTest(_point, _resultTypes);
            bool _hasHit = false;
            // Only exactly one result is accepted; zero or several results leave the content where
            // it is but still raise OnTouchHit with false.
            if (_hitResults.Count == 1)
            {
                foreach (ARHitTestResult _hitResult in _hitResults)
                {
                    ARPlane _plane = null;
                    // A hit on an unknown anchor still moves the content but changes no selection;
                    // a known anchor deselects the previous plane before selecting the new one.
                    if (generatedPlanes.ContainsKey(_hitResult.anchorIdentifier))
                    {
                        _plane = generatedPlanes[_hitResult.anchorIdentifier];
                        if (SelectedPlane != null)
                            SelectedPlane.Unselect();
                        SelectedPlane = _plane;
                        SelectedPlane.Select();
                    }

                    // Takes the translation from the hit's world transform, which both update
                    // methods then scale.
                    lastHitPosition = UnityARMatrixOps.GetPosition(_hitResult.worldTransform);
                    if (moveCameraToHitPosition)
                        UpdateContentCameraPosition();
                    else
                        UpdateContentAnchorPosition();
                    _hasHit = true;

                }
            } 
            OnTouchHit?.Invoke(_hasHit, contentAnchor);
            return _hasHit;
        }

        #endregion


        #region Anchor Update 

        private void AddAnchor(ARPlaneAnchor _anchorData)
        {
            // Each detected plane gets its own copy of the template, named after the anchor
            // identifier.
            ARPlane _planeObject = Instantiate(planeTemplate);
            _planeObject.name = string.Format("AR Plane: {0}", _anchorData.identifier);
            // Putting the plane on the tracking camera's layer lets trackingDataCameraCullingMask
            // decide whether planes are drawn.
            _planeObject.SetLayerRecursively(_planeObject.transform, trackingDataCamera.gameObject.layer);
            _planeObject.SetAnchorData(_anchorData);
            if (showPlanes == false)
                _planeObject.Toggle(showPlanes);
            // Checked before Add, so only the plane that makes the map non-empty triggers
            // auto-placement. Add throws if the identifier is already present.
            bool _firstPlane = generatedPlanes.Count == 0;
            generatedPlanes.Add(_planeObject.AnchorData.identifier, _planeObject);
            if(_firstPlane && moveAutoWhenFirstPlaneIsFound)
            {
                // Auto-placement uses the plane anchor's own position in place of a touch hit.
                lastHitPosition = UnityARMatrixOps.GetPosition(_planeObject.AnchorData.transform);
                if (moveCameraToHitPosition)
                    UpdateContentCameraPosition();
                else
                    UpdateContentAnchorPosition();
            }
        }
        /// <summary>
        /// Unknown identifiers are ignored. Otherwise the plane object is told to remove itself and
        /// its map entry is dropped.
        /// </summary>
        private void RemoveAnchor(ARPlaneAnchor _anchorData)
        {
            if (generatedPlanes.ContainsKey(_anchorData.identifier) == true)
            {
                ARPlane _planeObject = generatedPlanes[_anchorData.identifier];
                _planeObject.Remove();
                generatedPlanes.Remove(_anchorData.identifier);
            }
        }
        /// <summary>
        /// Updates for anchors that were never added, such as those that arrived while no template
        /// was subscribed, are ignored.
        /// </summary>
        private void UpdateAnchor(ARPlaneAnchor _anchorData)
        {
            if (generatedPlanes.ContainsKey(_anchorData.identifier) == true)
            {
                ARPlane _planeObject = generatedPlanes[_anchorData.identifier];
                _planeObject.SetAnchorData(_anchorData);
            }
        }
        #endregion

        #region Plane Toggle
        public int GetGeneratedPlanesCount()
        {
            return generatedPlanes.Count;
        }
        /// <summary>
        /// Applies only to planes already in the map.
        /// </summary>
        public void ToggleShowPlanes(bool _toggle)
        {
            foreach(KeyValuePair<string, ARPlane> _pair in generatedPlanes)
                _pair.Value.Toggle(_toggle);
        }
        #endregion
        #region Config
        /// <summary>
        /// Setup the AR Kit cameras params.
        /// </summary>
        /// <param name="_arDataCamera">Tracking data camera.</param>
        /// <param name="_arContentCamera">AR content camera.</param>
        private void SetupCameras(Camera _arDataCamera, Camera _arContentCamera)
        {
            _arDataCamera.cullingMask = (int)trackingDataCameraCullingMask;
            _arContentCamera.cullingMask = (int)contentCameraCullingMask;
            // Both cameras clear depth only. The content camera therefore draws over the tracking
            // camera's image, and the video is supplied by UnityARVideo.
            _arDataCamera.clearFlags = CameraClearFlags.Depth;
            _arContentCamera.clearFlags = CameraClearFlags.Depth;

            UnityARVideo _unityARVideo = _arDataCamera.GetComponent<UnityARVideo>();
            // An existing video component is kept as is; only a newly added one gets
            // drawARVideoMaterial.
            if(_unityARVideo == null)
            {
                _unityARVideo = _arDataCamera.gameObject.AddComponent<UnityARVideo>();
                _unityARVideo.m_ClearMaterial = drawARVideoMaterial;
            }
            // The native session is given the tracking camera's near and far planes, and those
            // values shape the projection later copied to both cameras.
            ActiveARSession.SetCameraClipPlanes(_arDataCamera.nearClipPlane, _arDataCamera.farClipPlane);
            arContentCameraParent = _arContentCamera.transform.parent;
            ToggleARCameras( true);
        }
        #endregion

        /// <summary>
        /// Determines whether the pointer is over a UI object.
        /// </summary>
        /// <returns><c>true</c> if the pointer is over a UI object; otherwise, <c>false</c>.</returns>
        private bool IsPointerOverUIObject()
        {
            // Raycasts every UI raycaster at the current pointer position; any result at all
            // counts as over UI. EventSystem.current must exist.
            PointerEventData _pointerData = new PointerEventData(EventSystem.current);
            _pointerData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> _results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(_pointerData, _results);
            return _results.Count > 0;
        }
        /// <summary>
        /// The AR cameras and the cameras in camerasToDisableWhenARStarts are always set to
        /// opposite states.
        /// </summary>
        private void ToggleARCameras(bool _toggle)
        {
            ToggleContentCamera(_toggle);
            trackingDataCamera.gameObject.SetActive(_toggle);
            foreach (Camera _camera in camerasToDisableWhenARStarts)
                _camera.gameObject.SetActive(!_toggle);
        }

    }
}
