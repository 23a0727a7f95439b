/// <summary>
/// Lists body part kinds, with None as the zero default value.
/// </summary>
public enum BodyPartType
{
    None,
    Hair,
    Beard,
    Skin,
    Tattoo,
    Armor
}
