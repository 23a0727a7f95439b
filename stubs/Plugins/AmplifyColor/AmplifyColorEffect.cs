// Stand-in for Amplify Color (a colour-grading camera effect): keeps its settings, renders nothing.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    public Texture LutTexture;
}
