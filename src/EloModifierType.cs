/// <summary>
/// What changes a player's Elo in EloConfiguration.ModifyElo.
/// </summary>
public enum EloModifierType
{
    WelcomeBack,
    Win,
    Loss,
    Purchase
}
