// Stand-in for Unity Logs Viewer (Reporter, an in-game log viewer): draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}
