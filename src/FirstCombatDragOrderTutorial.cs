/*
 * Forces a drag-to-order step in combat. Stage 0 saves the order system's mode and switches it to
 * Drag. It then shows a finger-sprite arrow and a looping skill line from the first player fighter
 * to the enemy named m_enemyNameForTutorial, and listens for new orders. Orders aimed at any other
 * enemy are removed, so only that target moves the flow to stage 1. Stage 1 destroys the line,
 * restores the arrow sprite and the saved mode, and ends the module.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class FirstCombatDragOrderTutorial : TutorialConsumableStage
{
    [SerializeField]
    private SkillLineController m_dragLineController;
    private SkillLineController m_skillLineController;
    private TutorialArrow m_tutorialArrow;
    public SoftOrderSystem.OrderSystemMode originalOrderSystemMode;

    [SerializeField]
    private string m_enemyNameForTutorial;

    [SerializeField]
    private Sprite m_fingerSprite;

    private Sprite m_originalArrowSprite;
    
    protected override void UpdateStages()
    {
        int state = CurrentStage;

        switch (state)
        {
            case 0:
                originalOrderSystemMode = CombatManager.Instance.SoftOrderSystem.GetMode();
                CombatManager.Instance.SoftOrderSystem.ChangeMode(SoftOrderSystem.OrderSystemMode.Drag);

                CombatManager.Instance.TurnsManager.autoStepsIncrease = false;

                ShowDialog();

                // This is a static event, so the handler must be removed explicitly, and that only
                // happens once a matching order arrives.
                SoftOrderSystem.NewOrderRegistered += SoftOrderSystemOnNewOrderRegistered;

                GameObject source = CombatManager.Instance.GetFighters(true)[0].gameObject;
                
                GameObject target = null;
                
                AbstractFighter[] enemyFighters = CombatManager.Instance.GetFighters(false);

                foreach (AbstractFighter fighter in enemyFighters)
                {
                    if (fighter.name == m_enemyNameForTutorial)
                    {
                        target = fighter.gameObject;
                        break;
                    }
                }

                // With no enemy of that name, no arrow or line is shown, but the Drag mode and
                // order subscription set above stay in place.
                if (target == null)
                {
                    return;
                }

                m_tutorialArrow = GameFSM.tutorialHelper.ShowArrow3DDrag(source, target, this, -1.5f);

                // The arrow's own sprite is kept so stage 1 can swap the finger sprite back out.
                m_originalArrowSprite = m_tutorialArrow.arrow.sprite;

                m_tutorialArrow.arrow.sprite = m_fingerSprite;

                FighterWorldMarker fightSource = CombatManager.Instance.GetCombatHud().GetFighterMarker(source.GetComponent<AbstractFighter>());

                m_skillLineController = Instantiate(m_dragLineController);

                m_skillLineController.SetCustomColor(fightSource.neutralVars.color);

                Tween loopTween = m_skillLineController.Enable(fightSource, target.transform, 1.7f);

                // A loop count of -1 makes DOTween repeat the tween endlessly, restarting from the
                // beginning each time.
                loopTween.SetLoops(-1, LoopType.Restart);

                break;

            case 1:
                // This uses the line and arrow created in stage 0, which exist only if the named
                // enemy was found.
                Destroy(m_skillLineController.gameObject);

                GameFSM.tutorialHelper.EndArrowAndResume(resume:true);
                GameFSM.tutorialHelper.EndTutorialDialog();

                CombatManager.Instance.SoftOrderSystem.ChangeMode(originalOrderSystemMode);
                GameFSM.tutorialHelper.BlockAllButtons();
                EndTutorialModule();

                m_tutorialArrow.arrow.sprite = m_originalArrowSprite;

                break;
        }
    }

    private void SoftOrderSystemOnNewOrderRegistered(AbstractFighter fighter, SoftOrderSystem.OrderData order)
    {
        // The match is by GameObject name, the same rule stage 0 uses to pick the arrow target.
        if (order.Enemy.name == m_enemyNameForTutorial)
        {
            SoftOrderSystem.NewOrderRegistered -= SoftOrderSystemOnNewOrderRegistered;
            GoToStage(_stage: 1);
        }
        else
        {
            order.RemoveOrder();
        }
    }

    IEnumerator DelayedRemoveOrder(SoftOrderSystem.OrderData orderData)
    {
        yield return new WaitForEndOfFrame();
    }

    
}
