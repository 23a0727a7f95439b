// Stand-in for the Unity engine: legacy GUIText, TextMesh, Projector, Cloth and ReflectionProbe, kept as settings only.
namespace UnityEngine
{
    public sealed class GUIText : Behaviour
    {
        public string text { get; set; }
        public Material material { get; set; } = new Material((Shader)null);
    }

    public sealed class Projector : Behaviour
    {
        public Material material { get; set; }
        public float orthographicSize { get; set; } = 2f;
        public bool orthographic { get; set; }
    }

    public sealed class Cloth : Component
    {
        public bool enabled { get; set; } = true;
    }
}

namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    /// <summary>
    /// Unity's ReflectionProbe has capture settings such as size and mode; this stub keeps none of
    /// them.
    /// </summary>
    public sealed class ReflectionProbe : Behaviour
    {
    }
}
