using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manages item next round animation ui
/// </summary>
public partial class NextRoundAnimatedUI : MonoBehaviour
{
    public Animator myAnimator;
    public Text roundTitle;
    public Text roundValue;

    /// <summary>
    /// Localization key
    /// </summary>
    private static string NEXT_ROUND_KEY = "_ROUND";

    /// <summary>
    /// Animation state
    /// </summary>
    private static string ANIM_STATE = "NextRoundAnimState";

    /// <summary>
    /// Anim length
    /// </summary>
    private static float ANIM_LENGTH = 2.25f;
    
    /// <summary>
    /// Enables/ Disables game object
    /// </summary>
    /// <param name="_toggle">The toggle.</param>
    public void Toggle(bool _toggle)
    {
        gameObject.SetActive(_toggle);
    }

    /// <summary>
    /// Nexts the round animation.
    /// </summary>
    /// <param name="_round">The round.</param>
    public void NextRoundAnimation(int _round)
    {
        // Activated before the animator plays, since an inactive object's Animator does not run
        // the state.
        Toggle(true);

        roundTitle.text = RebornLocalization.Get(NEXT_ROUND_KEY);
        roundTitle.ArabicFix();

        // The round argument is zero-based, so round 0 shows as 1.
        roundValue.text = (_round + 1).ToString();

        myAnimator.Play(ANIM_STATE);

        // Hides the banner after the fixed animation length rather than waiting on an animator
        // event; the delay must match the clip length.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(ANIM_LENGTH);
        seq.OnComplete(() => { Toggle(false); });
    }
}
