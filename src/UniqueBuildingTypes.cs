/// <summary>A building the city holds once, found by CityManager.FindBuilding.</summary>
public enum UniqueBuildingTypes
{
    HQ,
    GLADIATOR_RESIDENCE,
    HEROES_RESIDENCE,
    INFIRMARY,
    STOREHOUSE,
    ARMORY,
    FORGE,
    SCULPTOR,
    MERCHANT,
    CLAN,
    SWORD_SHIELD_TRAINING,
    DUAL_WEAPON_TRAINING,
    TWO_HANDED_TRAINING,
    SPEAR_TRAINING
}
