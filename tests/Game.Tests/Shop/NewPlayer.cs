using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A new player's city, played by touches: the first combat left as its results window does, then the city's
/// starting tutorial (name, build the residence) and the statue tutorial (hire a gladiator), played once a run;
/// each start copies its save, boots from it and answers the city's notifications question.
/// </summary>
public static class NewPlayer
{
    static string saved;

    static readonly string[] Start =
    {
        "tap nextButton", "tap nextButton", "type inputText Nova", "tap okButton", "tap nextButton",
        "tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton", "tap okButton", "wait 300", "tap GladiatorResidence", "wait 5",
        "tap nextButton", "tap GladiatorResidence", "tap hireGladiatorButton", "tap nextButton", "tap buyHardButton", "wait 3",
        "tap openButton", "wait 3", "tap hireFighterButton", "wait 3", "tap okButton", "wait 3", "tap exitButton", "wait 15",
    };

    /// <summary>Boots the new player's city; the lines the game logs from then on are kept in _logged.</summary>
    public static void InTheCity(List<string> _logged = null)
    {
        if (saved == null)
        {
            Engine.ToTheCityPastTheFirstCombat();
            EngineLoop.RunFrames(300);
            Type(Start);
            saved = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
            Copy(EngineLoop.PersistentDataPath, saved);
        }
        Engine.Fresh();
        Copy(saved, EngineLoop.PersistentDataPath);
        // A new start of the program: the store the game's shop found is a new one.
        ShopManager.unityStoreController = null;
        if (_logged != null)
            Application.logMessageReceived += (message, trace, type) => _logged.Add(message);
        Program.Boot(_ => { });
        // The city asks once whether to send notifications (its answer is kept by a later save).
        Type("wait 3", "tap noButton");
    }

    /// <summary>The player's typed commands; what the game answers them.</summary>
    public static List<string> Type(params string[] _lines)
    {
        List<string> told = new List<string>();
        foreach (string line in _lines)
            Program.Command(line, told.Add);
        return told;
    }

    static void Copy(string _from, string _to)
    {
        Directory.CreateDirectory(_to);
        foreach (string file in Directory.GetFiles(_from))
            File.Copy(file, Path.Combine(_to, Path.GetFileName(file)), true);
    }
}
