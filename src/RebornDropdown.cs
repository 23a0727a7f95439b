using UnityEngine.UI;

/// <summary>
/// The game's dropdown; callers reach the Unity dropdown through <see cref="dropdown"/>.
/// </summary>
public class RebornDropdown : Dropdown
{
    public Dropdown dropdown
    {
        get { return this; }
    }
}
