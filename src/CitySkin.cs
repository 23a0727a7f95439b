using UnityEngine;


/// <summary>
/// Has no members, so adding it to an object has no behaviour of its own.
/// </summary>
public class CitySkin:MonoBehaviour
{
    
}
