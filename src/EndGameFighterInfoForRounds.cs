/*
 * Fills one end-of-match fighter row with its name, thumbnail, XP gain, health change and an
 * optional class icon, then returns a short fade-in sequence for the caller to chain. Heroes get a
 * localized name, and other fighters show their raw name. The thumbnail is drawn asynchronously
 * under a request key stored in asyncRequest. OnDisable withdraws the request under that same key,
 * so the key set in Initialize is the one removed later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class EndGameFighterInfoForRounds : MonoBehaviour
{
    public string asyncRequest;
    public Image classIcon;
    public Text fighterName;
    public Text healthLabel;
    public Color negativeColor;
    public Thumbnail thumbnail;
    public Text xpLabel;

    public void OnDisable()
    {
        FighterManager.Instance.RemoveAsyncRequest(asyncRequest);
    }

    public Sequence Initialize(MatchResult.FighterResult _result, FighterData _fighterData)
    {
        switch (_fighterData.type)
        {
            case FighterTypes.HERO:
                fighterName.text = RebornLocalization.Get(_fighterData.name);
                break;

            default:
                fighterName.text = _fighterData.name;
                break;
        }

        fighterName.ArabicFix();
        // The key joins this GameObject's name and the fighter id, and it must match the key
        // OnDisable passes to RemoveAsyncRequest.
        asyncRequest = string.Format("{0}{1}", name, _fighterData.id);
        FighterThumbnailsDrawerHelper.DrawThumbnail(thumbnail, _fighterData, asyncRequest);
        SetXP(_result, _fighterData);
        SetHealth(_result);

        if (classIcon != null)
        {
            classIcon.sprite = FighterManager.Instance.GetClassSprite(_fighterData.type);
        }

        // A CanvasGroup must be on this object, or the fade below fails on a null group.
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        Sequence finalSequence = DOTween.Sequence();
        // With From(), the group starts fully transparent and fades back to its current alpha over
        // 0.25s, after a 0.1s delay.
        Tweener disappearTween = canvasGroup.DOFade(0f, 0.25f).From().SetDelay(0.1f).SetEase(Ease.InCubic);
        finalSequence.Append(disappearTween);

        return finalSequence;
    }
    private void SetXP(MatchResult.FighterResult _result, FighterData _fighterData)
    {
        float currentLevelExpProgress = _fighterData.GetExpProgress();
        float currentLevelProgress = _result.currentLevelProgress;
        // The gain shows while stored progress is at most one full level and the result did
        // not fall below it; a clamped gain otherwise shows the max label, and any other case
        // (such as a level gained during the match) still shows the gain.
        if (currentLevelExpProgress <= 1f && currentLevelProgress >= currentLevelExpProgress)
        {
            xpLabel.text = "+" + _result.xp;
            xpLabel.ArabicFix();
        }
        else if (_result.xpGainReason == MatchResult.FighterResult.XpGainReason.LevelClamped)
        {
            xpLabel.text = RebornLocalization.Get("_MAX");
            xpLabel.ArabicFix();
        }
        else
        {
            xpLabel.text = "+" + _result.xp;
            xpLabel.ArabicFix();
        }
    }

    private void SetHealth(MatchResult.FighterResult _result)
    {
        // No change shows the absolute health instead, e.g. normalizedHealth 0.734 gives "73%".
        if (_result.healthProgressDiff == 0)
        {
            healthLabel.text = Mathf.Round(_result.normalizedHealth * 100).ToString() + "%";
            healthLabel.ArabicFix();
            return;
        }

        // A diff of 0.1 gives "+10%", and a diff of -0.25 gives "-25%" drawn in negativeColor.
        string healthValue = Mathf.Round(_result.healthProgressDiff * 100).ToString() + "%";
        healthLabel.text = _result.healthProgressDiff > 0 ? "+" + healthValue : healthValue;
        healthLabel.ArabicFix();

        if (_result.healthProgressDiff < 0)
        {
            healthLabel.color = negativeColor;
        }
    }
}
