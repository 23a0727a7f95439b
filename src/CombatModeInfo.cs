using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Script for showing the current match mode.
/// </summary>
public partial class CombatModeInfo : MonoBehaviour
{
    private static readonly string IN_STATE_NAME = "In";
    private static readonly string OUT_STATE_NAME = "Out";

    public GameObject chainedMatchProgress;
    public ChainedModule chainedModule;
    public Animator logoAnimator;
    public Text matchModeLabel;
    public Image matchModeLogo;

    #region  EXPOSED MEMBERS  ////////////////////////////////////////////////////////////////////////////
    // ----------------------------------------------------------------------------------
    // PRIVATE
    // ----------------------------------------------------------------------------------
    private static readonly string ROUND_KEY = "_ROUND";
    #endregion  ////////////////////////////////////////////////////////////////////////////

    #region  METHODS  ////////////////////////////////////////////////////////////////////////////
    // ----------------------------------------------------------------------------------
    // PUBLIC
    // ----------------------------------------------------------------------------------
    /// <summary>
    /// Initializes the view with the specified match.
    /// </summary>
    /// <param name="_match">The match.</param>
    public void Initialize(MatchSnapshot _match, bool _withAnimation, SerializableChainedMatch _chainedMatch = null, int _stageIndex = 0)
    {
        //Match Mode
        matchModeLabel.text = BaseMatch.GetLocalizedMatchMode(_match.mode);
        matchModeLabel.ArabicFix();

        // Logo
        Sprite matchLogo = BaseMatch.LoadMatchModeLogo(_match.mode);
        // A mode without a logo hides the image instead of showing an empty or stale sprite.
        if (matchLogo != null)
        {
            matchModeLogo.gameObject.SetActive(true);
            matchModeLogo.sprite = matchLogo;
        }
        else
        {
            matchModeLogo.gameObject.SetActive(false);
        }
        

        // Chained Match
        if (_chainedMatch != null && _chainedMatch.chainedType == ChainedType.BRANCHING )
        {
            int currentMatchNumber = 0;
            if (_match.mode == MatchMode.ROUNDS)
            {
                // Only ROUNDS passes the live round index to the chain module; every other mode,
                // ROUNDS_SURVIVAL included, reports match number 0.
                currentMatchNumber = CombatManager.Instance.RoundIndex;
            }
            // The chain module needs the HQ level the player had when joining the live event, so a
            // branching chained match expects the event data for this match's liveEventId to
            // exist.
            LiveEventData ledStage1 = GameFSM.gameData.GetLiveEventData(_match.liveEventId);
            chainedModule.Initialize(_chainedMatch, _stageIndex, currentMatchNumber, false, ledStage1.playerHqLevelWhenJoined);
        }
        else
        {
            // Progress is hidden for non-branching or absent chains, so a reused widget does not
            // keep the previous chain's state.
            chainedMatchProgress.gameObject.SetActive(false);
        }

        
        if (_match.mode == MatchMode.ROUNDS || _match.mode == MatchMode.ROUNDS_SURVIVAL)
        {
            //Round
            int round = CombatManager.Instance.RoundIndex +1;
            // For ROUNDS and ROUNDS_SURVIVAL this replaces the localized mode name set above, so
            // the label reads as round progress, e.g. RoundIndex 1 and maxRounds 3 give "<round
            // text> 2/3".
            int maxRounds = _match.maxRounds;
            matchModeLabel.text = $"{RebornLocalization.Get(ROUND_KEY)} {round}/{maxRounds}";
            matchModeLabel.ArabicFix();
        }
        else if (_match.mode == MatchMode.ROUNDS_HORDE)
        {
            //Round
            int round = CombatManager.Instance.RoundIndex +1;
            // ROUNDS_HORDE appends to the mode name rather than replacing it, since no maximum is
            // shown; RoundIndex 0 gives "<mode name> 1".
            matchModeLabel.text += string.Format(" {0}", round);
            matchModeLabel.ArabicFix();
        }

        if(_withAnimation)
        {
            InAnimation();
        }
    }

    /// <summary>
    /// Plays the out animation.
    /// </summary>
    public void OutAnimation()
    {
        logoAnimator.Play(OUT_STATE_NAME);
    }

    /// <summary>
    /// Plays the in animation.
    /// </summary>
    public void InAnimation()
    {
        logoAnimator.Play(IN_STATE_NAME);
    }

    /// <summary>
    /// Gets the enter animation time.
    /// </summary>
    /// <returns>The enter animation time.</returns>
    public float GetEnterAnimationTime()
    {
        // Fixed value; it must be kept in step with the in-animation clip played by logoAnimator.
        return 2.25f;
    }

    /// <summary>
    /// Gets the out animation time.
    /// </summary>
    public float GetOutAnimationTime()
    {
        // Fixed value; it must be kept in step with the out-animation clip.
        return 0.2f;
    }

    /// <summary>
    /// Checks if this match mode can have its special abilities toggled.
    /// </summary>
    /// <returns><c>TRUE</c> if this particular match can have its special abilities toggled; otherwise, <c>FALSE</c>.</returns>
    public bool CanBeToggled(MatchSnapshot _matchSnapshot)
    {
        // Events are a special case: they will always show the toggle button even if the match mode doesn't allow toggling abilities
        if (_matchSnapshot.type == MatchTypes.SINGLE_PLAYER_EVENT)
        {
            // Single-player events return true before the mode check, whatever the mode.
            return true;
        }

        return _matchSnapshot.mode == MatchMode.ROUNDS
            || _matchSnapshot.mode == MatchMode.ROUNDS_SURVIVAL
            || _matchSnapshot.mode == MatchMode.ROUNDS_HORDE;
    }
    #endregion  ////////////////////////////////////////////////////////////////////////////
}
