namespace UnityEngine.UI
{
    /// <summary>
    /// Vertical two-colour gradient over a UI graphic: vertex1 at the bottom, vertex2 at the top.
    /// </summary>
    public class GradientV2 : MonoBehaviour
    {
        public Color vertex1 = Color.white;

        public Color vertex2 = Color.black;
    }
}
