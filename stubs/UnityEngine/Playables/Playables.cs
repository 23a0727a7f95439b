// Stand-in for the Unity engine: UnityEngine.Playables, the playable graph types (nothing is evaluated).
namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1 }
    public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }
}
