/// <summary>
/// Power-ups that can be bought between rounds.
/// </summary>
public enum PowerUpTypes
{
    Health,
    SkillPoints,
    StatArmor,
    StatAttack,
    StatDamage,
    StatDefense,
    StatMovementPoints
}
