/// <summary>
/// The bonus a clan perk gives.
/// </summary>
public enum PerkType
{
    HEALING,
    TRAINING_TIME,
    CLAN_BOOST,
    MAX_DONATION_ORBS,
    MAX_ORBS_PETITION,
    DONATION_ORBS_TIME,
    ClanOrbCooldown,
    HealthBonusAfterCombat,
    StructureOverdrive
}
