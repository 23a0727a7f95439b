// Stand-in for the Unity engine: CanvasRenderer, the per-element UI renderer (colour and alpha kept).
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
        public void SetAlpha(float alpha) { m_Color.a = alpha; }
        public void Clear() { }
    }
}
