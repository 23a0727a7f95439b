using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does the Unity player's part. It builds the first scene ("Splash") and each scene the game loads
// (Scenes), then runs the engine stand-in's frame loop, printing each boot step and game state GameFSM enters.
public static class Program
{
    const int MaxFrames = 30 * 60 * 5;

    public static int Main(string[] args)
    {
        bool reached = Boot(Console.WriteLine);
        Console.WriteLine(reached ? "The game is in the city." : "The game did not reach the city.");
        return reached ? 0 : 1;
    }

    /// <summary>Loads the Splash scene and runs frames until GameFSM is in its city state; tells each state it enters.</summary>
    public static bool Boot(Action<string> _print)
    {
        EngineLoop.SceneBuilder = Scenes.Build;
        EngineLoop.BuildScenes.Clear();
        EngineLoop.BuildScenes.AddRange(Scenes.BuildOrder);
        SceneManager.sceneLoaded += (scene, mode) => _print("scene: " + scene.name);
        SceneManager.LoadScene("Splash");

        FSM watched = null;
        return EngineLoop.RunFrames(MaxFrames, () =>
        {
            GameFSM game = GameFSM.Instance;
            if (game == null || game.fsm == null)
                return false;
            if (watched != game.fsm)
            {
                watched = game.fsm;
                watched.OnStateChange += (oldState, newState) => _print("state: " + newState.GetType().Name);
            }
            return game.fsm.GetCurrentState() == game.cityState;
        });
    }
}
