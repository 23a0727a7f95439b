// Stand-in for Easy Font (a text-mesh asset): keeps its text, renders nothing.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string Text { get; set; }

    public void ChangeAlpha(float newAlpha)
    {
    }
}
