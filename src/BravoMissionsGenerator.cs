/*
 * A Unity component whose Awake hook performs no work.
 */
using UnityEngine;

public class BravoMissionsGenerator : MonoBehaviour
{
    private void Awake()
    {
    }
}
