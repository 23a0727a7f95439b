/*
 * Fills one fighter row of the developer menu. The row shows the name, which heroes get localized.
 * It wires a button to open the fighter developer window and spawns the fighter with the global
 * stat bonus so it can compute power and take a thumbnail snapshot. After Initialize stores the
 * fighter, Update rewrites the rank and meta-level text every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterDeveloperInfo : MonoBehaviour
{
    public FighterStatsMonobehaviourWrapper exampleStats;
    public Text nameText;
    public Text levelAndRank;
    public Button openFighterDeveloperWindow;
    public Thumbnail thumbnail;
    private FighterData fighter;

    public void Initialize(FighterData _fighter, DeveloperMenu _developerMenu)
    {
        // Hero names are localization keys, and other fighters show their raw name.
        if (_fighter.type == FighterTypes.HERO)
            nameText.text = RebornLocalization.Get(_fighter.name);
        else
            nameText.text = _fighter.name;
        nameText.ArabicFix();


        openFighterDeveloperWindow.onClick.AddListener(() =>
        {
            _developerMenu.fighterDeveloperWindow.Open(_fighter, _developerMenu);
        });

        // The global bonus is computed from the stats on the exampleStats component, not from this
        // fighter's own stats.
        Dictionary<StatType, float> fighterStats = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(exampleStats.fighterStats);
        fighter = _fighter;
        // Heroes are instantiated without the local database, and all other types use it.
        bool getFromLocalDatabase = true;
        if (fighter.type == FighterTypes.HERO)
            getFromLocalDatabase = false;
        GameObject player = FighterManager.Instance.InstantiateFighter(_fighter, getFromLocalDatabase, fighterStats, FIGHTER_PREFABS.STATS, FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY);
        
        // The computed power is written onto the fighter object kept in the field.
        fighter.power = player.GetComponent<FighterStatsMonobehaviourWrapper>().fighterStats.GetPower(false);

        thumbnail.TakeSnapshot(fighter.id, player, "FIGHTER_WINDOW_3D", true);
    }
    
    private void Update()
    {
        // Until Initialize runs the field is null, so nothing is written.
        if (fighter != null)
        {
            levelAndRank.text = FighterManager.Instance.GetReadableRankAndMetaLevel(fighter.GetMetaLevel(false));    
        }
    }
}
