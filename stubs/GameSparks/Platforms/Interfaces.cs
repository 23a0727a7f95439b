// Stand-in for the GameSparks SDK: the timer and socket a platform gives the SDK (no connection is made).
namespace GameSparks.Platforms
{
    public interface IGameSparksTimer
    {
    }

    public interface IGameSparksWebSocket
    {
    }
}
