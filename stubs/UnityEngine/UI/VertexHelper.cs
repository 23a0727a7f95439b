// Stand-in for Unity UI: VertexHelper, the vertex list a Graphic fills to build its mesh.
namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear()
        {
        }
    }
}
