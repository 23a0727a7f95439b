/// <summary>What a building or general bonus improves.</summary>
public enum BonusTypes
{
    BUILD_TIME,
    FIGHTER_STATS,
    HEALING_TRAINING_TIME,
    PRODUCTION,
    RESOURCES_PRODUCTION_RATE
}
