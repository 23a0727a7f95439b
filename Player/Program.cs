using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does the Unity player's part. It builds the first scene ("Splash") and each scene the game loads
// (Scenes), then runs the engine stand-in's frame loop, printing each boot step and game state GameFSM enters.
// Once the game is in its game state, it reads the player's commands from standard input, one a line (Commands.cs).
public static partial class Program
{
    const int MaxFrames = 30 * 60 * 5;

    /// <summary>Starts in the scene the command line names (Unity's editor plays the scene it has open), Splash when none.</summary>
    public static int Main(string[] args)
    {
        FSM.FSMState state = Boot(Console.WriteLine, args.Length > 0 ? args[0] : "Splash");
        if (state == null && GameFSM.Instance != null && GameFSM.Instance.fsm != null)
            Console.WriteLine("last state: " + GameFSM.Instance.fsm.GetCurrentState().GetType().Name);
        Console.WriteLine(state == null ? "The game did not reach a game state." : "The game is in " + state.GetType().Name + ".");
        string line;
        while (state != null && !EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            Command(line, Console.WriteLine);
        // The end of the input: the program ends as the player quits, every script hears OnApplicationQuit.
        Application.Quit();
        return state != null ? 0 : 1;
    }

    /// <summary>
    /// Loads the first scene (Splash, or _scene) and runs frames until GameFSM is in the game state its boot chose (the
    /// city, or the first combat on a first start; the developer scene's; the boot's end on a scene with no game state
    /// of its own; the check that stopped the boot) and the game is saved; tells each state it enters. Null if none was reached.
    /// </summary>
    public static FSM.FSMState Boot(Action<string> _print, string _scene = "Splash")
    {
        // The device's clock is the real one again, as at each start of the program.
        UnbiasedTime.Waited = TimeSpan.Zero;
        EngineLoop.SceneBuilder = Scenes.Build;
        EngineLoop.BuildScenes.Clear();
        EngineLoop.BuildScenes.AddRange(Scenes.BuildOrder);
        SceneManager.sceneLoaded += (scene, mode) => _print("scene: " + scene.name);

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
        // A scene other than Splash sets its GameFSM up as it wakes, and starts the boot then.
        SceneManager.LoadScene(_scene);
        FSM.FSMState reached = null;
        EngineLoop.RunFrames(MaxFrames, () =>
        {
            watch();
            FSM.FSMState state = watched == null ? null : watched.GetCurrentState();
            // A boot that may not go on (a ban, maintenance, a forced update) stays in CheckCanPlay, its window shown.
            if (state == GameFSM.Instance.cityState || state == GameFSM.Instance.combatState || state == GameFSM.Instance.developerSceneState
                || state == GameFSM.Instance.checkCanPlayState
                || state != null && _scene != "Splash" && GameFSM.Instance.IsInitializationDone && !GameFSM.Instance.InitBoostrapRunning)
                reached = state;
            return reached != null;
        });
        EngineLoop.RunFrames(MaxFrames, () => SaveGameManager.Instance == null || !SaveGameManager.Instance.IsSaving);
        return reached;
    }
}
