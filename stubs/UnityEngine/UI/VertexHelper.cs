// Stand-in for Unity UI: VertexHelper, the vertex list a Graphic fills to build its mesh.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Triangles = new List<UIVertex>();

        public void Clear()
        {
            m_Triangles.Clear();
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Triangles);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            m_Triangles.AddRange(verts);
        }
    }
}
