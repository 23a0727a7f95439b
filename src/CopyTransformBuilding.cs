using UnityEngine;

public class CopyTransformBuilding : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector; nothing in this class reads it.
    /// </summary>
    public Building building = null;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
