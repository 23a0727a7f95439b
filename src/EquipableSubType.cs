/// <summary>
/// Lists equipable subtypes; BLUNT is its only member and has value 0.
/// </summary>
public enum EquipableSubType
{
    BLUNT
}
