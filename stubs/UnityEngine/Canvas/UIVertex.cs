// Stand-in for the Unity engine: UIVertex, one vertex of a UI mesh.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
        public Vector2 uv2;

        public static UIVertex simpleVert
        {
            get
            {
                UIVertex v = new UIVertex();
                v.normal = Vector3.back;
                v.tangent = new Vector4(1f, 0f, 0f, -1f);
                v.color = new Color32(255, 255, 255, 255);
                return v;
            }
        }
    }
}
