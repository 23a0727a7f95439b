/*
 * Builds and animates the end-of-match result card for one fighter. Initialize places the card
 * horizontally over the fighter on screen, shows the fighter's name, and returns one DOTween
 * sequence that plays three panels in turn: experience gained, health change, and a summary. Each
 * panel slides up into place with a sound. Where a value changed, its slider moves from the
 * fighter's stored value to the match result, and its text pops with a sound and particles. The XP
 * and health panels fade out once their own part finishes. The animation methods read the fighter
 * and result fields that Initialize sets, and the summary copies text and colour set by the two
 * earlier panels.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public partial class EndGameFighterInfo : MonoBehaviour
{
    public AudioClip appearSound;
    public AudioClip levelUp;
    public GameObject levelUpParent;
    public AudioClip positiveSound;
    public AudioClip negativeSound;
    public ParticleSystem positiveParticles;
    public ParticleSystem negativeParticles;

    public Color boosterColor;
    public Text fighterName;
    public GameObject healthParent;
    public Slider healthSlider;
    public Text healthText;
    public GameObject hpBoosterArrow;
    public Camera hudCamera;
    public Color negativeColor;
    public Color specialXPColor;
    public Text summaryHealth;
    public GameObject summaryHPArrow;
    public GameObject summaryParent;
    public Text summaryXP;
    public GameObject summaryXPArrow;
    public GameObject trainingRefreshed;
    public GameObject xpBoosterArrow;
    public GameObject xpParent;
    public Slider xpSlider;
    public Text xpText;

    /// <summary>
    /// Pause added after each slide-in and after each slider tween, before the next step starts.
    /// </summary>
    private static readonly float INTERVAL_TO_WATCH_BAR = 0.1f;
    /// <summary>
    /// Pause after a panel's content finishes, before that panel fades and the next one begins.
    /// </summary>
    private static readonly float DELAY_BETWEEN_PARTS = 1.2f;

    private FighterData fighter;
    private MatchResult.FighterResult result;

    /// <summary>
    /// Raised with the fighter id when XP progress reaches a full level. It is static, so every
    /// instance shares one subscriber list.
    /// </summary>
    public static event Action<string> OnLevelUp;

    public Sequence Initialize(FighterData _fighter, MatchResult.FighterResult _fighterResult, Vector3 _position, int _index)
    {
        fighter = _fighter;
        result = _fighterResult;

        xpParent.gameObject.SetActive(false);
        healthParent.gameObject.SetActive(false);
        summaryParent.gameObject.SetActive(false);

        // The world position is projected through the combat camera and then into HUD space, but
        // only x is used, so the card keeps its own height and depth.
        Vector3 viewportPos = CombatManager.Instance.CombatCamera.GetComponent<Camera>().WorldToViewportPoint(_position);
        Vector3 screenPos = ViewportToScreenPoint(viewportPos);
        Vector3 oldPos = GetComponent<RectTransform>().position;
        GetComponent<RectTransform>().position = new Vector3(screenPos.x, oldPos.y, oldPos.z);

        // The card is then lifted by the tooltip margin in anchored (canvas) units.
        float yOffset = Tooltip.BottomhMargin;
        GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, yOffset);
        // For heroes the name is treated as a localization key; for other fighters it is shown as
        // stored.
        if (_fighter.type != FighterTypes.HERO)
        {
            fighterName.text = _fighter.name;
        }
        else
        {
            fighterName.text = RebornLocalization.Get(_fighter.name);
        }
        fighterName.ArabicFix();

        // The three sub-sequences are appended so they play back to back. Each sub-sequence gets
        // its own completion callback from Appear, so a panel fades when its own part ends rather
        // than when the whole card ends.
        Sequence sequence = DOTween.Sequence();
        Sequence seq1 = DOTween.Sequence();
        Appear(xpParent, seq1);
        XpAnimation(seq1);
        Sequence seq2 = DOTween.Sequence();
        Appear(healthParent, seq2);
        HealthAnimation(seq2);
        Sequence seq3 = DOTween.Sequence();
        Appear(summaryParent, seq3, false);
        SummaryAnimation(seq3);
        sequence.Append(seq1);
        sequence.Append(seq2);
        sequence.Append(seq3);

        return sequence;
    }

    /// <summary>
    /// Positions the card and sets the name like Initialize, but adds no margin offset, leaves all
    /// panels hidden, and returns an empty sequence.
    /// </summary>
    public Sequence InitializeForReplay(FighterData _fighter, MatchResult.FighterResult _fighterResult, Vector3 _position, int _index)
    {
        fighter = _fighter;
        result = _fighterResult;

        xpParent.gameObject.SetActive(false);
        healthParent.gameObject.SetActive(false);
        summaryParent.gameObject.SetActive(false);

        Vector3 viewportPos = CombatManager.Instance.CombatCamera.GetComponent<Camera>().WorldToViewportPoint(_position);
        Vector3 screenPos = ViewportToScreenPoint(viewportPos);
        Vector3 oldPos = GetComponent<RectTransform>().position;
        GetComponent<RectTransform>().position = new Vector3(screenPos.x, oldPos.y, oldPos.z);

        if (_fighter.type != FighterTypes.HERO)
        {
            fighterName.text = _fighter.name;
        }
        else
        {
            fighterName.text = RebornLocalization.Get(_fighter.name);
        }
        fighterName.ArabicFix();

        Sequence sequence = DOTween.Sequence();

        return sequence;
    }

    public void XpAnimation(Sequence _sequence)
    {
        // to is the post-match progress and can be 1 or more when the fighter levels up. For
        // example, from 0.6 to 1.2 moves the slider from 0.6 to the clamped value 1, then fires
        // the level-up feedback after the text pop.
        float from = fighter.GetExpProgress(false, false);
        float to = result.currentLevelProgress;

        // The bar animates only when it is not already full and progress went up. The branches
        // below show static text instead; if none of them match, the text and slider are left
        // unchanged.
        if (from < 1f && to > from)
        {
            xpText.text = "+" + result.xp;
            xpText.ArabicFix();

            Tween xpSliderAnimation = AnimateSlider(xpSlider, from, Mathf.Clamp01(to), 0.3f);
            Tween xpTextAnimation = PunchText(xpText, 0.2f, true);
            _sequence.Append(xpSliderAnimation);
            _sequence.AppendInterval(INTERVAL_TO_WATCH_BAR);
            _sequence.Append(xpTextAnimation);

            if (to >= 1f)
            {
                // This is attached to the punch tween, so the level-up indicator appears after the
                // gain text has popped.
                xpTextAnimation.OnComplete(() =>
                {
                    levelUpParent.gameObject.SetActive(true);
                    if (!EndGameWindow.Skipped)
                    {
                        SoundManager.Instance.Play2DSound(levelUp, SoundManager.SoundMangerAudiomixers.UI_HUD);
                    }
                    if (OnLevelUp != null)
                    {
                        OnLevelUp(fighter.id);
                    }
                });
                _sequence.AppendInterval(0.2f);
            }
        }
        else if (result.xpGainReason == MatchResult.FighterResult.XpGainReason.LevelClamped)
        {
            // 0.5 plus the interval equals the animated path's 0.3 slider, 0.1 pause and 0.2
            // punch. This keeps every branch the same length, so later panels start at the same
            // time.
            xpText.text = RebornLocalization.Get("_MAX");
            xpText.ArabicFix();
            _sequence.AppendInterval(0.5f + INTERVAL_TO_WATCH_BAR);
        }
        else if (result.xpGainReason == MatchResult.FighterResult.XpGainReason.LevelIncremented)
        {
            xpText.text = "+" + result.xp;
            xpText.ArabicFix();
            _sequence.AppendInterval(0.5f + INTERVAL_TO_WATCH_BAR);
        }
        else if (result.xp == 0)
        {
            xpText.text = "0";
            xpText.ArabicFix();
            xpSlider.value = from;
            _sequence.AppendInterval(0.5f + INTERVAL_TO_WATCH_BAR);
        }

        // The booster colour overrides the text colour regardless of which branch ran above.
        if (BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP))
        {
            xpText.color = boosterColor;
            xpBoosterArrow.SetActive(true);
        }

        _sequence.AppendInterval(DELAY_BETWEEN_PARTS);
    }

    public void HealthAnimation(Sequence _sequence)
    {
        // With no change the slider is set directly with no tween. The percentage is capped at
        // 100, so 1.05 shows "100%".
        if (result.healthProgressDiff == 0f)
        {
            healthSlider.normalizedValue = result.normalizedHealth;

            float health = result.normalizedHealth * 100f > 100f ? 100f : result.normalizedHealth * 100f;
            healthText.text = Mathf.Round(health) + "%";
            healthText.ArabicFix();
            // 0.3 + 0.1 + 0.2 + 1.2 equals the animated branch's total length, which keeps the
            // timing identical.
            _sequence.AppendInterval(0.3f + INTERVAL_TO_WATCH_BAR + 0.2f + DELAY_BETWEEN_PARTS);
        }
        else
        {
            // For example, -0.25 gives "-25%" and 0.1 gives "+10%". Zero is handled by the branch
            // above.
            string diffText = Mathf.Round(result.healthProgressDiff * 100f) + "%";
            healthText.text = result.healthProgressDiff > 0f ? "+" + diffText : diffText;
            healthText.ArabicFix();

            healthText.color = result.healthProgressDiff >= 0f ? healthText.color : negativeColor;

            // The slider starts from the fighter's stored health and ends at the result's health.
            Tween healthSliderAnimation = AnimateSlider(healthSlider, fighter.normalizedHealth, result.normalizedHealth, 0.3f);
            Tween healthTextAnimation = PunchText(healthText, 0.2f, result.healthProgressDiff > 0f);
            _sequence.Append(healthSliderAnimation);
            _sequence.AppendInterval(INTERVAL_TO_WATCH_BAR);
            _sequence.Append(healthTextAnimation);
            _sequence.AppendInterval(DELAY_BETWEEN_PARTS);
        }

        // The booster or healing-perk colour replaces any colour set above, including the negative
        // colour.
        if (BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.HEALING) || PerksManager.instance.ThisPerkIsActive(PerkType.HEALING))
        {
            healthText.color = boosterColor;
            hpBoosterArrow.SetActive(true);
        }
    }

    /// <summary>
    /// Appends no tweens of its own, so this part lasts only as long as its slide-in. It reads
    /// xpText.text and healthText.color, so it must run after XpAnimation and HealthAnimation.
    /// </summary>
    public void SummaryAnimation(Sequence _sequence)
    {
        string xpStr;
        Color xpColor = Color.white;
        if (result.xpGainReason == MatchResult.FighterResult.XpGainReason.LevelClamped)
        {
            xpStr = RebornLocalization.Get("_MAX");
            xpColor = specialXPColor;
        }
        else
        {
            xpStr = xpText.text;
        }

        summaryXP.text = xpStr;
        summaryXP.ArabicFix();
        summaryXP.color = xpColor;

        // Unlike the unchanged-health branch, this value is not capped, so 1.05 shows "105%".
        float healthProgress = Mathf.Round(result.normalizedHealth * 100f);
        string healthStr = healthProgress + "%";
        summaryHealth.text = healthStr;
        summaryHealth.ArabicFix();
        summaryHealth.color = healthText.color;

        // Only the healing booster is checked here. A perk-only healing colour still carries over
        // through healthText.color, but without the arrow.
        if (BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.HEALING))
        {
            summaryHealth.color = boosterColor;
            summaryHPArrow.SetActive(true);
        }

        if (BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP))
        {
            summaryXP.color = boosterColor;
            summaryXPArrow.SetActive(true);
        }

        trainingRefreshed.gameObject.SetActive(result.trainingLossRefreshedFeedback);
    }

    private void Appear(GameObject _parent, Sequence _sequence, bool _autoDisable = true)
    {
        _parent.gameObject.SetActive(true);
        float appearDuration = 0.3f;
        // From() makes the panel start 2 units below its current position and rise into place over
        // 0.3 seconds. The sound plays when it lands.
        Tween appearTween = DOTween.To(() => _parent.transform.position, x => _parent.transform.position = x, _parent.transform.position + Vector3.down * 2f, appearDuration).From().OnComplete(() => {
            if (!EndGameWindow.Skipped)
            {
                SoundManager.Instance.Play2DSound(appearSound, SoundManager.SoundMangerAudiomixers.UI_HUD);
            }
        });
        _sequence.Append(appearTween);

        _sequence.AppendInterval(INTERVAL_TO_WATCH_BAR);
        if (_autoDisable)
        {
            // This replaces the completion callback on the whole sub-sequence, so the fade starts
            // after all tweens appended to it. It needs a CanvasGroup on the panel.
            _sequence.OnComplete(() =>
            {
                CanvasGroup group = _parent.GetComponent<CanvasGroup>();
                group.DOFade(0, 0.2f).OnComplete(() => _parent.gameObject.SetActive(false));
            });
        }
    }

    private Tween AnimateSlider(Slider _slider, float _from, float _to, float _time)
    {
        // The start value is applied immediately when the tween is built, so the slider already
        // shows the old value before its tween plays.
        _slider.value = _from;
        return DOTween.To(() => _slider.value, x => _slider.value = x, _to, _time);
    }

    private Tween PunchText(Text _text, float _time, bool _positive = true)
    {
        // The text stays hidden until the punch tween actually starts within the sequence.
        _text.gameObject.SetActive(false);

        // A two-loop yoyo scales the text to 1.5 over half the time and back over the other half;
        // for example, 0.2 gives 0.1 up and 0.1 down.
        Tween punchTween = DOTween.To(() => _text.transform.localScale, x => _text.transform.localScale = x, Vector3.one * 1.5f, _time / 2.0f).SetLoops(2, LoopType.Yoyo);

        punchTween.OnStart(() => _text.gameObject.SetActive(true));
        punchTween.OnStepComplete(() =>
        {
            // After the first loop the text is at its peak scale, and the feedback plays once
            // there.
            if (punchTween.CompletedLoops() == 1 && !EndGameWindow.Skipped)
            {
                if (_positive)
                {
                    SoundManager.Instance.Play2DSound(positiveSound, SoundManager.SoundMangerAudiomixers.UI_HUD);
                    ParticleSystemManager.Instance.Emit(positiveParticles.gameObject, _text.transform.position, true);
                }
                else
                {
                    SoundManager.Instance.Play2DSound(negativeSound, SoundManager.SoundMangerAudiomixers.UI_HUD);
                    ParticleSystemManager.Instance.Emit(negativeParticles.gameObject, _text.transform.position, true);
                }
            }
        });

        return punchTween;
    }

    private Vector3 ViewportToScreenPoint(Vector3 _viewport)
    {
        Vector3 worldPoint = Vector3.zero;

        // The HUD camera comes from the tagged canvas when none is assigned, and the result is
        // cached in the field for later calls.
        if (hudCamera == null)
        {
            GameObject hudCameraObj = GameObject.FindGameObjectWithTag("HudCamera");
            if (hudCameraObj)
            {
                hudCamera = hudCameraObj.GetComponent<Canvas>().worldCamera;
            }
        }

        if (hudCamera != null)
        {
            worldPoint = hudCamera.ViewportToWorldPoint(_viewport);
            // Depth is set to twice the near clip distance from the camera, so the point sits in
            // front of the HUD camera's near plane.
            worldPoint.z = hudCamera.transform.position.z + hudCamera.nearClipPlane * 2.0f;
            return worldPoint;
        }
        else
        {
            // Without a HUD camera the point is returned in screen pixels instead.
            return new Vector3(_viewport.x * Screen.width, _viewport.y * Screen.height, 0f);
        }
    }

    private void OnDestroy()
    {
        // Because the event is static, destroying any card clears every subscriber.
        OnLevelUp = null;
    }
}
