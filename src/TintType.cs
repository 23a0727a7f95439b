/// <summary>
/// Five tint kinds: none, basic, medium, premium and skin.
/// </summary>
public enum TintType
{
    None,
    Basic,
    Medium,
    Premium,
    Skin
}
