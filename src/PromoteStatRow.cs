/*
 * Shows one stat of a promotion screen with its current and next value, and pulses the row with
 * sound and particles while it updates them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class PromoteStatRow : MonoBehaviour
{
    /// <summary>
    /// Particles stay hidden except while RowAnimation runs.
    /// </summary>
    private void Awake()
	{
		levelUpParticles.gameObject.SetActive(false);
	}

    public void Initialize(Sprite _statSprite, string _statName, int _currentValue, int _nextValue, bool _showBackground)
	{
		backgroundImg.enabled = _showBackground;
		statImg.sprite = _statSprite;
		statNameTxt.text = RebornLocalization.Get(_statName);
		RebornLocalizationExt.ArabicFix(statNameTxt);
		currentValueTxt.text = _currentValue.ToString();
		nextValueTxt.text = _nextValue.ToString();
	}

    public Tween RowAnimation(int _currentValue, int _nextValue)
    {
        // Scales to 1.3 over 0.14 s and yoyos back, 0.28 s in total; OnStepComplete fires at the
        // peak and at the end, writing the values and turning the next value green. The tween is
        // returned so callers can sequence rows.
        return base.transform
            .DOScale(1.3f, 0.14f)
            .SetLoops(2, LoopType.Yoyo)
            .OnStepComplete(delegate {
                currentValueTxt.text = _currentValue.ToString();
                nextValueTxt.text = _nextValue.ToString();
                nextValueTxt.color = greenColor;
            })
            .OnStart(delegate {
                SoundManager.Instance.Play2DSound(clip, SoundManager.SoundMangerAudiomixers.UIAudioMixerGroup);
                levelUpParticles.gameObject.SetActive(true);
            })
            .OnComplete(delegate {
                levelUpParticles.gameObject.SetActive(false);
            });
    }
}
