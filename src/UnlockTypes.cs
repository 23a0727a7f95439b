/// <summary>
/// Names eleven unlock kinds, numbered 0 to 10 in declared order.
/// </summary>
public enum UnlockTypes
{
    ActiveSkill1,
    ActiveSkill2,
    PassiveSkill1,
    PassiveSkill2,
    PassiveSkill3,
    UtilSlot,
    Helmet,
    ArmorPart,
    Weapon,
    Aura,
    RankUp
}
