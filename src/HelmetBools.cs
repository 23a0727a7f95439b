using UnityEngine;

/// <summary>
/// Set on a helmet: whether wearing it hides the fighter's hair and beard.
/// </summary>
public class HelmetBools : MonoBehaviour
{
    public bool hideHair;
    public bool hideBeard;
}
