/*
 * Random-mission window that takes the snapshot stored on the RandomMapMission, completes it with
 * combat-mode data, and labels the window with the localized mission name plus a 1-based index,
 * the total power and one difficulty icon and label. The difficulty shown comes from the snapshot,
 * not from the NORMAL value that base Setup requests.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class RandomMissionWindow : MissionInfoWindow
{
    public override bool Setup(MapMission _mission)
    {
        bool b = false;
        b = base.Setup(_mission);

        RandomMapMission m = selectedMission as RandomMapMission;
        string lvlNameSP = RebornLocalization.Get(MatchSnapshot.missionNameKey);

        // For example, a MissionIndex of 2 displays as "Name 3".
        string lvlName = string.Format("{0} {1}", lvlNameSP, m.MissionIndex + 1);
        levelNameTxt.text = lvlName;
        // Check Arabic FIX !
        levelNameTxt.ArabicFix();
        power.text = MatchSnapshot.totalPower.ToString();
        ShowDifficulty(MatchSnapshot.difficulty);

        return b;
    }

    public void ShowDifficulty(MatchDifficulties _difficulty)
    {
        int _i = 0;
        for (; _i < difficultyIcons.Length; _i++)
        {
            difficultyIcons[_i].gameObject.SetActive(false);
        }

        // The icons are indexed by the enum's integer value. All icons are hidden first, so
        // exactly one stays visible.
        difficultyIcons[(int)_difficulty].gameObject.SetActive(true);

        difficulty.text = RebornLocalization.Get(DIFFICULTY_KEY_PREFIX + _difficulty.ToString());
        difficulty.ArabicFix();
    }
    protected override MatchSnapshot GenerateMatchSnapshot(MatchDifficulties _difficulty)
    {
        RandomMapMission mission = selectedMission as RandomMapMission;
        ChallengeMatch match = mission.RandomMatchSnapshot.LoadBaseMatch<ChallengeMatch>();
        MatchSnapshot _snap = mission.RandomMatchSnapshot;

        // The snapshot is passed by ref, so the factory may replace it, and the completed value is
        // the one returned.
        MatchsFactory.Instance.CompleteSnapshotWithCombatMode(match, ref _snap, true, null);
        return _snap;
    }
}
