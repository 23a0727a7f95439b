// Stand-in for the GameSparks SDK: GameSparksRT, the real-time side (the game's requests take it in their constructors; no real-time session is run).
namespace GameSparks.RT
{
    public class GameSparksRT
    {
    }
}
