/*
 * Saves the fighters of a running match to player prefs whenever the app pauses, so the match can
 * be resumed, until EndOnGoingMatch clears the saved data and stops further saves.
 */
using UnityEngine;

public partial class OnGoingMatchController : MonoBehaviour
{
    public static OnGoingMatchController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public void InitializeOnGoingMatch(CombatManager _combatManager)
    {
        // The match is read from CombatManager.Instance, not from the argument; an excluded match
        // type or base match returns before combatManager is set, which leaves OnQuit saving
        // nothing.
        switch (CombatManager.Instance.MatchSnapshot)
        {
            case MatchSnapshot match when matchTypeExceptions.Contains(match.type):
                return;
            case MatchSnapshot match when concreteMatchsExceptions.Contains(match.LoadBaseMatch<BaseMatch>()):
                return;
            default:
                combatManager = _combatManager;
                break;
        }
    }

    private void OnQuit()
    {
        if (combatManager == null)
            return;

        // Multiplayer matches store -45 as the resume time, all others 0.
        int autoResumeTime = 0;
        if (combatManager.BaseMatch.type == MatchTypes.MULTIPLAYER)
            autoResumeTime = -45;

        AbstractFighter[] uiFightersSnapshot = combatManager.GetFighters(true, null, true, false);
        string liveEventId = combatManager.MatchSnapshot.liveEventId;
        GameFSM.gameData.SetFightersForOnGoingMatch_PlayerPrefs(uiFightersSnapshot, autoResumeTime, liveEventId);
    }

    public void EndOnGoingMatch()
    {
        GameFSM.gameData.ClearFightersForOnGoingMatch();
        isFinished = true;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!isFinished) OnQuit();
    }
}
