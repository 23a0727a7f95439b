using System.Reflection;
using UnityEngine;

// The first combat's match and a combat arena's root objects, as the Unity player would create them from the
// scene files (see Scenes.cs).
public static partial class Scenes
{
    const string FirstCombatMatch = "Matches/CampaignMatches/CampaignMatch_0_0-0/CampaignMatch_0_0-0";

    /// <summary>The first combat: its match (loaded as the combat loads it again) and the scripted intro.</summary>
    static partial void FirstCombat(GameFSM _game)
    {
        CampaignMatch match = (CampaignMatch)Resources.Load<BaseMatch>(FirstCombatMatch);
        DefaultCombatMode mode = ScriptableObject.CreateInstance<DefaultCombatMode>();
        mode.trapsPreset = ScriptableObject.CreateInstance<ScenarioTrapPreset>();
        match.combatModeSO = mode;
        _game.firstCombatMatch = match;

        FighterStatsMonobehaviourWrapper stats = EngineLoop.CreatePrefab("exampleFighterStats").AddComponent<FighterStatsMonobehaviourWrapper>();
        stats.fighterStats = new FighterStats { baseStats = new FighterStatSO.SerializableFighterStat[0] };
        SetField(_game.prefabs.matchsFactory, "exampleFighterStats", stats);
        _game.prefabs.matchsFactory.costDifficultyMultipliers = new[] { 1f };
        _game.prefabs.matchsFactory.powerMultForNormal = 1f;
    }

    static partial void Arena(string _scene)
    {
    }

    /// <summary>A serialized private field, as the scene file sets it.</summary>
    static void SetField(object _target, string _field, object _value)
    {
        _target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(_target, _value);
    }
}
