using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A new player's city after the first mission, played by touches once a run (WorldMapTests' start, lessons and
/// first mission, its chest claimed, then the city's notifications question, division and like window answered) and
/// saved; each start copies the save and boots from it.
/// </summary>
public static class NewPlayer
{
    static string saved;

    /// <summary>What the game answered and logged as the player, back in the city, touched the like window's like and closed the gift it gave.</summary>
    public static readonly List<string> Liked = new List<string>();

    /// <summary>Boots the new player's city; the lines the game logs from then on are kept in _logged.</summary>
    public static void InTheCity(List<string> _logged = null)
    {
        if (saved == null)
        {
            WorldMapTests.ToTheCityWithAGladiator();
            Application.logMessageReceived += (message, trace, type) => Liked.Add(message);
            Type(WorldMapTests.FirstMission);
            Type("wait 30", "tap skipBtn", "wait 5", "tap Chest", "wait 5", "tap claimBtn", "wait 5", "tap noButton", "wait 5",
                "tap divisionChangeWindow/closeButton", "wait 5");
            Liked.AddRange(Type("tap facebookLikeRebornButton", "wait 3", "screen", "tap pendingGiftRewardsWindow/closeButton", "wait 15"));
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
        // The city asks whether to send notifications, and tells the division, until a save keeps them.
        Type("wait 3", "tap noButton", "wait 3", "tap divisionChangeWindow/closeButton", "wait 3");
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
