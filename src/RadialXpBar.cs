/*
 * A circular XP bar that shows the player's level in its label and the progress within that level
 * as a radial fill. Initialize sets the bar instantly. ManualUpdate animates towards the new XP.
 * When the level rises, TweenComplete chains one fill to the end per level gained before the final
 * partial fill.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class RadialXpBar : GFFResourcesBar
{
    void Awake()
    {
        radialBar = GetComponent<Image>();
        // The bar starts empty until Initialize sets the real progress.
        radialBar.fillAmount = 0f;
    }

    public void Initialize(ExperienceModuleGeneric _expModule, int _xp)
    {
        expModule = _expModule;
        currentQuantity = _xp;
        // Displayed levels are one-based, so the module's level is increased by 1.
        currentLvl = expModule.GetLevel(currentQuantity, false) + 1;
        nextLvl = currentLvl;

        lastAnimTime = 0;

        SetXp(GetProgress(), expModule.GetLevel(_xp, false), 0f);
    }

    public override void ManualUpdate(int _quantity, bool _instantaneous = false)
    {
        currentQuantity = _quantity;
        // Each update plays a step sound with a random pitch between 0.9 and 1.1.
        SoundManager.Instance.Play2DSound(increaseStep, UnityEngine.Random.Range(0.9f, 1.1f), SoundManager.SoundMangerAudiomixers.CityFXLoop);
        SetXp(GetProgress(), expModule.GetLevel(currentQuantity, false), _instantaneous ? 0f : 0.5f);
    }

    protected override float GetProgress()
    {
        return expModule.GetLevelProgress(currentQuantity);
    }

    private void SetXp(float _progress, int _level, float _timeAnimated)
    {
        // Progress is mapped into the offsetStart to offsetEnd arc; with a start of 0.1, an end of
        // 0.9 and a progress of 0.5, the fill target is 0.5.
        targetProgress = (offsetEnd - offsetStart) * _progress + offsetStart;

        // A zero duration sets the label and fill at once and cancels any pending level-up chain.
        if(!(_timeAnimated > 0))
        {
            currentLvl = _level + 1;
            nextLvl = currentLvl;
            label.text = currentLvl.ToString();
            radialBar.fillAmount = targetProgress;
            return;
        }

        // The duration is kept so that each chained level-up tween runs at the same speed.
        lastAnimTime = _timeAnimated;

        nextLvl = _level + 1;

        DoXpAnim(targetProgress, _level, _timeAnimated);
    }

    private void DoXpAnim(float _progress, int _level, float _timeAnimated)
    {
		if(this == null)
		{
			return;
		}
				
        // When a level-up is pending, this tween fills to the end first instead of to the target.
        if(currentLvl != nextLvl)
		{
            _progress = offsetEnd;
		}

        // Killing tweens by the bar's id stops an older animation from fighting the new one.
        DOTween.Kill(radialBar);
        
        DOTween.To(() => radialBar.fillAmount, x => radialBar.fillAmount = x, _progress, _timeAnimated).SetId(radialBar).SetEase(Ease.OutCubic).OnComplete(TweenComplete);
    }

    public void TweenComplete()
    {
        if (this == null)
            return;

        if (!gameObject.activeInHierarchy)
            return;

        // The bar counts as full within 0.01 of the end, which absorbs tween rounding.
        if (Mathf.Abs(radialBar.fillAmount - offsetEnd) <= 0.01f)
        {
			if(currentLvl < nextLvl)
			{
				SoundManager.Instance.Play2DSound(levelUp, SoundManager.SoundMangerAudiomixers.CityFXLoop);
				
				currentLvl++;
				label.text = currentLvl.ToString();

				radialBar.fillAmount = offsetStart;

				// From level 3 with nextLvl 5, the bar fills, shows 4, restarts, fills again
				// because 4 is not 5, shows 5, then tweens to targetProgress.
				DoXpAnim(targetProgress, currentLvl, lastAnimTime);
			}
		}
    }
}
