// Stand-in for Beautify (image-enhancement post effect): the camera component that the game switches on and off; nothing is rendered.
using UnityEngine;

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
    }
}
