// Stand-in for UniAndroidPermission: the Android runtime-permission component the game keeps in its scene; on this desktop player there is nothing to ask.
using UnityEngine;

public class UniAndroidPermission : MonoBehaviour
{
}
