// Stand-in for the Unity engine: Font, a placeholder font asset.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 14;
        public Material material { get; set; }
    }
}
