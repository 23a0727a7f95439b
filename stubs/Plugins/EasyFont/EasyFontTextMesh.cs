// Stand-in for Easy Font (a text-mesh asset): renders nothing.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public void ChangeAlpha(float newAlpha)
    {
    }
}
