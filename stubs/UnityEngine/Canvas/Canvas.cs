// Stand-in for the Unity engine: Canvas, the root of a UI tree (state kept, nothing drawn).
namespace UnityEngine
{
    /// <summary>
    /// Unity's ScreenSpaceOverlay, value 0, is missing here, so a new Canvas has a renderMode of 0
    /// with no named value.
    /// </summary>
    public enum RenderMode
    {
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool pixelPerfect { get; set; }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
    }
}
