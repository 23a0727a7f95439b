/*
 * Fills a customization list row with the gladiator's power, experience and health progress, and a
 * status built from its current task. Acting on the row opens the customization window for that
 * gladiator's data. When the row is disabled, any tweens on the level-up badge are finished.
 */
using DG.Tweening;
using Reborn.TaskManaging;
using UnityEngine;

public partial class GFFGladiatorCustomizationInfo : GFFGladiatorActionInfo
{
    //InitializeData

    protected override void InitializeData()
    {
        m_powerLabel.text = gladiator.GladiatorStats.GetPower().ToString();

        m_expSlider.value = gladiator.Data.GetExpProgress();
        m_healthSlider.value = gladiator.GetHealthProgress();

        // No task means resting. An unlisted task type keeps the previous label and icon, while
        // LEVELING_UP shares the training icon.
        Task<TaskTypes> currentTask = gladiator.GetCurrentTask();
        if (currentTask != null)
        {
            switch (currentTask.type)
            {
                case TaskTypes.HEALING:
                    m_statusLabel.text = RebornLocalization.Get("GLADIATOR_HEALING_STATUS");
                    RebornLocalizationExt.ArabicFix(m_statusLabel);
                    m_statusIcon.sprite = m_healingSprite;
                    break;
                case TaskTypes.TRAINING:
                    m_statusLabel.text = RebornLocalization.Get("GLADIATOR_TRAINING_STATUS");
                    RebornLocalizationExt.ArabicFix(m_statusLabel);
                    m_statusIcon.sprite = m_trainingSprite;
                    break;
                case TaskTypes.LEVELING_UP:
                    m_statusLabel.text = RebornLocalization.Get("TRAINING_LEVELING_UP");
                    RebornLocalizationExt.ArabicFix(m_statusLabel);
                    m_statusIcon.sprite = m_trainingSprite;
                    break;
                default:
                    break;
            }
        }
        else
        {
            m_statusLabel.text = RebornLocalization.Get("STATUS_RESTING");
            RebornLocalizationExt.ArabicFix(m_statusLabel);
            m_statusIcon.sprite = m_restingSprite;
        }
    }

    //OnDisable

    private void OnDisable()
    {
        // Passing true completes the tweens before killing them, so the badge is left at their end
        // state rather than frozen mid-animation.
        levelUpBadge.transform.DOKill(true);
    }

    //DoAction

    protected override void DoAction()
    {
        CityHud.Instance.customizationWindow.OpenWithFighter(gladiator.Data);
    }
}
