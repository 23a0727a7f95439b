// Stand-in for the GameSparks SDK: GameSparksRT, the real-time side (no real-time session is run).
namespace GameSparks
{
    /// <summary>
    /// Taken by the constructors of the game's generated requests (base(gameSparks)). Those files, in
    /// GameSparks.Api.Requests, have no using of GameSparks.RT, so the class stands in the enclosing
    /// namespace GameSparks, which they see.
    /// </summary>
    public class GameSparksRT
    {
    }
}
