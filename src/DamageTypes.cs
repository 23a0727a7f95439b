/// <summary>
/// Kinds of damage effect; NONE is 0, the value of any unset field of this type.
/// </summary>
public enum DamageTypes
{
    NONE,
    STUN,
    BLIND,
    CRIPPLE,
    BLEED,
    POISON,
    ARMOR_BREAK
}
