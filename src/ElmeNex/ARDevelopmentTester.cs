/*
 * Drives an AR test screen. Buttons start the session in one of two modes (first argument true or
 * false), stop plane and point detection, or stop the session, and buttons and a slider change the
 * controller's integer scale factor. Each frame it shows the scale factor and the tracking state
 * and reason, coloured by state. A successful touch hit parents a test object to the hit anchor.
 * When the controller raises OnSessionStops, the screen returns to its stopped layout.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.iOS;

namespace ElmeNex
{
    public partial class ARDevelopmentTester : MonoBehaviour
    {
        private void Awake()
        {
            // This takes the first active ARController found in the scene, and every handler below
            // goes through it.
            arController = FindObjectOfType<ARController>();
            startARSessionButtonMoveCamera.onClick.AddListener(StartARSessionMoveCamera);
            startARSessionButtonMoveContent.onClick.AddListener(StartARSessionMoveContent);
            stopPlanesButton.onClick.AddListener(StopPlanes);
            stopARSessionButton.onClick.AddListener(StopARSession);
            // The prefab reference is replaced with a scene copy, so later SetActive and SetParent
            // calls act on the instance.
            arContentTestObject = Instantiate(arContentTestObject);
            arContentTestObject.transform.position = Vector3.zero;
            // The buttons step by one. The slider value is cast to int, so 2.7 becomes 2.
            increaseScaleButton.onClick.AddListener(() => arController.ModifyScaleFactor(arController.ScaleFactor + 1));
            decreaseScaleButton.onClick.AddListener(() => arController.ModifyScaleFactor(arController.ScaleFactor - 1));
            scaleSlider.onValueChanged.AddListener((_newValue) => arController.ModifyScaleFactor((int)_newValue));
            // The events are static, so the handlers stay registered beyond this object unless
            // they are removed.
            ARController.OnTouchHit += ARController_OnTouchHit;
            ARController.OnSessionStops += ARController_OnSessionStops;
            // The screen begins in the stopped layout, with only the two start buttons visible.
            StoppedState();
        }

        private void Destroy()
        {
            // This removes the start and stop button listeners and the static event handlers added
            // in Awake.
            startARSessionButtonMoveCamera.onClick.RemoveListener(StartARSessionMoveCamera);
            startARSessionButtonMoveContent.onClick.RemoveListener(StartARSessionMoveContent);
            stopPlanesButton.onClick.RemoveListener(StopPlanes);
            stopARSessionButton.onClick.RemoveListener(StopARSession);
            ARController.OnTouchHit -= ARController_OnTouchHit;
            ARController.OnSessionStops -= ARController_OnSessionStops;
        }

        private void Update()
        {
            scaleFactorLabel.text = arController.ScaleFactor.ToString();

            // Black stays for any tracking state other than the three checked below.
            Color _labelColor = Color.black;
            if (arController.TrackingState == ARTrackingState.ARTrackingStateNotAvailable)
            {
                _labelColor = Color.red;
            }
            else if (arController.TrackingState == ARTrackingState.ARTrackingStateLimited)
            {
                _labelColor = Color.yellow;
            }
            else if (arController.TrackingState == ARTrackingState.ARTrackingStateNormal)
            {
                _labelColor = Color.green;
            }

            stateLabel.text = arController.TrackingState.ToString();
            reasonLabel.text = arController.TrackingStateReason.ToString();
            stateLabel.color = _labelColor;
            reasonLabel.color = _labelColor;

            // The indicator shows only while the reason is initializing. This overrides the
            // SetActive(true) from StartedState on the next frame.
            initializingGameObject.gameObject.SetActive(arController.TrackingStateReason == ARTrackingStateReason.ARTrackingStateReasonInitializing);
        }

        private void ARController_OnTouchHit(bool _success, Transform _anchor)
        {
            // A failed hit leaves the test object where it was.
            if (!_success)
            {
                return;
            }

            arContentTestObject.gameObject.SetActive(true);
            // Passing false keeps the local values, so the zero localPosition puts the object at
            // the anchor's origin.
            arContentTestObject.transform.SetParent(_anchor, false);
            arContentTestObject.transform.localPosition = Vector3.zero;
        }

        public void StartARSessionMoveCamera()
        {
            // Both start methods pass 1f and differ only in the first argument.
            arController.StartARSession(true, 1f);
            StartedState();
        }

        public void StartARSessionMoveContent()
        {
            arController.StartARSession(false, 1f);
            StartedState();
        }

        public void StopARSession()
        {
            // StoppedState runs later, when the controller raises OnSessionStops.
            arController.StopARSession();
        }

        public void StopPlanes()
        {
            arController.StopDetectingPlanesAndPoints();
        }

        private void ARController_OnSessionStops()
        {
            StoppedState();
        }

        private void StoppedState()
        {
            // If the slider is not already 1, this fires its onValueChanged listener, which resets
            // the scale factor to 1.
            scaleSlider.value = 1;
            startARSessionButtonMoveCamera.gameObject.SetActive(true);
            startARSessionButtonMoveContent.gameObject.SetActive(true);
            stopPlanesButton.gameObject.SetActive(false);
            stopARSessionButton.gameObject.SetActive(false);
            stateLabel.gameObject.SetActive(false);
            reasonLabel.gameObject.SetActive(false);
            arContentTestObject.gameObject.SetActive(false);
            initializingGameObject.gameObject.SetActive(false);
            scaleButtonsParent.gameObject.SetActive(false);
            scaleSliderParent.gameObject.SetActive(false);
        }

        private void StartedState()
        {
            // The test object stays hidden until the first successful touch hit.
            startARSessionButtonMoveCamera.gameObject.SetActive(false);
            startARSessionButtonMoveContent.gameObject.SetActive(false);
            stopPlanesButton.gameObject.SetActive(true);
            stopARSessionButton.gameObject.SetActive(true);
            stateLabel.gameObject.SetActive(true);
            reasonLabel.gameObject.SetActive(true);
            initializingGameObject.gameObject.SetActive(true);
            scaleButtonsParent.gameObject.SetActive(true);
            scaleSliderParent.gameObject.SetActive(true);
        }
    }
}
