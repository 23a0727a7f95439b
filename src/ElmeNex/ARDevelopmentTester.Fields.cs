/*
 * Declares ARDevelopmentTester's UI references (buttons, a scale slider, labels and parent
 * objects), its AR content and initializing objects, and a private ARController reference.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElmeNex
{
    public partial class ARDevelopmentTester
    {
        public Button startARSessionButtonMoveCamera;
        public Button startARSessionButtonMoveContent;
        public Button stopPlanesButton;
        public Button stopARSessionButton;
        public Button increaseScaleButton;
        public Button decreaseScaleButton;
        public Slider scaleSlider;
        public Text scaleFactorLabel;
        public Text stateLabel;
        public Text reasonLabel;
        /// <summary>The prefab placed on the touched plane; Awake swaps it for a scene copy.</summary>
        public GameObject arContentTestObject;
        public GameObject initializingGameObject;
        public GameObject scaleButtonsParent;
        public GameObject scaleSliderParent;
        /// <summary>
        /// It is private and has no SerializeField, so Unity does not serialize it, and it stays
        /// null until code assigns it.
        /// </summary>
        private ARController arController;
    }
}
