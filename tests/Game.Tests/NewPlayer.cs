using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// A new player's city, played by typed touches once a run, as the README's examples play it: the first combat, the
/// city's starting tutorial and the statue tutorial (a gladiator hired), then the next start's lessons (the
/// consumables', the map's) and the first mission won, its chest claimed. The save is kept; each start copies it and
/// boots from it to the city, whose HUD is then free for the jobs.
/// </summary>
public static class NewPlayer
{
    static string saved;

    static readonly string[] CityTutorial =
    {
        "wait 10", "tap nextButton", "tap nextButton", "type inputText Nova", "tap okButton", "tap nextButton",
        "tap buildButton", "tap GLADIATORS", "tap ConstructionInfo/buildButton", "tap okButton", "wait 300",
        "tap GladiatorResidence", "wait 2", "tap nextButton", "tap GladiatorResidence", "tap hireGladiatorButton",
        "tap nextButton", "tap buyHardButton", "tap openButton", "wait 10", "tap hireFighterButton",
        "type inputText Spartacus", "tap writeNameWindow/okButton", "tap exitButton", "wait 5",
    };

    // The next start: the consumables' lesson (an XP potion drunk from the gladiator's window), the map's, the first mission.
    static readonly string[] Lessons =
    {
        "wait 3", "tap nextButton", "tap GladiatorResidence", "tap specialButton", "tap Spartacus/btn", "tap consumablesBtn",
        "tap XPPotion/btn", "wait 3", "tap nextButton", "wait 3", "tap nextButton", "tap mapButton", "wait 5", "tap nextButton",
        "tap CampaignMatch_0_0-0 (CAMPAIGN)", "tap buyButton", "wait 5", "tap referenceFighterInfo/button", "tap Cell(0,-2)",
        "tap toCombatButton", "wait 30", "tap skipBtn", "wait 5", "tap Chest", "wait 5", "tap claimBtn", "wait 5",
    };

    /// <summary>Boots the new player's city; the lines the game logs from then on are kept in _logged.</summary>
    public static void InTheCity(List<string> _logged = null)
    {
        if (saved == null)
        {
            Engine.Fresh();
            Program.Boot(_ => { });
            Type(FirstCombatTests.Playthrough.Concat(CityTutorial).ToArray());
            Engine.NextStart();
            Program.Boot(_ => { });
            Type(Lessons);
            Engine.NextStart();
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

    /// <summary>
    /// A copy of a README example's answer files (stubs/GameSparks/Answers/_job) in _folder, each file's text through _edit
    /// when given; the setting GAME_ANSWERS_FOLDER names it for the starts that follow.
    /// </summary>
    public static void Answers(string _job, string _folder, Func<string, string> _edit = null)
    {
        string from = Path.Combine(Application.dataPath, "..", "stubs", "GameSparks", "Answers", _job);
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(_folder, file.Substring(from.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.WriteAllText(copy, _edit == null ? File.ReadAllText(file) : _edit(File.ReadAllText(file)));
        }
        Environment.SetEnvironmentVariable("GAME_ANSWERS_FOLDER", _folder);
    }

    static void Copy(string _from, string _to)
    {
        Directory.CreateDirectory(_to);
        foreach (string file in Directory.GetFiles(_from))
            File.Copy(file, Path.Combine(_to, Path.GetFileName(file)), true);
    }
}
