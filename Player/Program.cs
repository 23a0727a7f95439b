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
        if (GameFSM.Instance != null && GameFSM.Instance.fsm != null)
            Console.WriteLine("last state: " + GameFSM.Instance.fsm.GetCurrentState().GetType().Name);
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

        // The boot resets its step counter before it enters its first state: from there on, every state is told.
        FSM watched = null;
        Action watch = () =>
        {
            GameFSM game = GameFSM.Instance;
            if (game == null || game.fsm == null || watched == game.fsm)
                return;
            watched = game.fsm;
            // A state's change is told once its Enter has returned, so a step that goes straight on to the next
            // is told after it: each line names the state left and the one entered.
            watched.OnStateChange += (oldState, newState) =>
                _print("state: " + (oldState == null ? "-" : oldState.GetType().Name) + " -> " + newState.GetType().Name);
        };
        GameFSM.OnInitializationProgressChange += progress => watch();
        return EngineLoop.RunFrames(MaxFrames, () =>
        {
            watch();
            return watched != null && watched.GetCurrentState() == GameFSM.Instance.cityState;
        });
    }
}
