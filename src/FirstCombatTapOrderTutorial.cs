/*
 * Runs the first-combat tutorial as stages, from an intro dialog through a tap order and a skill
 * use. UpdateStages sets up one stage for the current CurrentStage and then waits. Most stages
 * hook a one-shot event whose handler unsubscribes itself and calls Resume to move on: a mouse
 * press in stage 0, the player's attack in stage 1, a new order in stage 2, any kill in stage 3,
 * and a skill being applied in stage 5. A cancelled skill sends stage 5 back to itself. The order
 * mode saved in stage 2 is restored in stage 6, and the arrow created in stage 2 is hidden in
 * stage 3.
 */
using Settworks.Hexagons;
using UnityEngine;

public class FirstCombatTapOrderTutorial : TutorialConsumableStage
{
	private TutorialArrow m_enemy2Arrow;
	private FirstCombatIntroWithOrderSystem m_firstCombatIntroWithOrderSystem;
	/// <summary>
	/// Mode that was active before stage 2 switched to Tap, put back in stage 6.
	/// </summary>
	private SoftOrderSystem.OrderSystemMode m_originalOrderMode;
	public AbstractFighter player;

	public ActiveSkillSO skillToActive;
	
	protected override void UpdateStages ()
	{
		switch (CurrentStage)
		{
			case 0:
				GameFSM.tutorialHelper.BlockAllButtons();
				ShowDialog(0);
				// Stage 1 uses this same reference to turn touch-to-continue off, so it is found
				// here in stage 0.
				m_firstCombatIntroWithOrderSystem = FindObjectOfType<FirstCombatIntroWithOrderSystem>();
				m_firstCombatIntroWithOrderSystem.EnableTouchToContinue();
				break;
			case 1:
				m_firstCombatIntroWithOrderSystem.DisableTouchToContinue();
				GameFSM.tutorialHelper.EndTutorialDialog();
				// This fighter is stored in a field so that PlayerOnOnPreAttack can unsubscribe
				// from the same instance.
				player = CombatManager.Instance.GetFighters(true, null, false, false)[0];
				// The target hex is set before StartNextStep so that the step begins with this
				// fixed position.
				player.selectingTarget.SetManualPosition(new HexCoord(0, 1));
				CombatManager.Instance.TurnsManager.StartNextStep(player);
				GameFSM.tutorialHelper.BlockAllButtons();
				player.OnPreAttack += PlayerOnOnPreAttack;
				break;
			case 2:
				GameFSM.tutorialHelper.BlockAllButtons();
				ShowDialog(1);
				
				//Focus on player
				AbstractFighter playerFighter = CombatManager.Instance.GetFighters(false, null, false, false)[0];
				GameFSM.tutorialHelper.ShowArrow3D(playerFighter.gameObject, null, 2.5f, true, false);
				
				//Focus on enemy
				AbstractFighter enemy2 = CombatManager.Instance.GetFighters(false, null, false, false)[1];
				m_enemy2Arrow = GameFSM.tutorialHelper.ShowArrow3D(enemy2.gameObject, null, 2.5f, true, true);
				
				
				//Set system in tap mode
				SoftOrderSystem softOrderSystem = CombatManager.Instance.SoftOrderSystem;
				m_originalOrderMode = softOrderSystem.GetMode();
				softOrderSystem.ChangeMode(SoftOrderSystem.OrderSystemMode.Tap);
				
				//Freez time!
				Time.timeScale = 0;
				
				// This is a static event, so any fighter's new order ends this stage.
				SoftOrderSystem.NewOrderRegistered += NewOrderRegistered;
				break;
			case 3:
				Time.timeScale = 1;
				m_enemy2Arrow.gameObject.SetActive(false);
				GameFSM.tutorialHelper.EndArrowAndResume();
				GameFSM.tutorialHelper.EndTutorialDialog();
				GameFSM.tutorialHelper.BlockAllButtons();
				// OnKilled is static, so the first death of any fighter advances the tutorial.
				AbstractFighter.OnKilled += AbstractFighterOnOnKilled;
				break;
			case 4:
				ShowDialog(2);
				RebornButton itemToFocus = null;
				// If no SkillCombatInfo holds skillToActive, itemToFocus stays null and null is
				// passed to ShowArrowUI.
				foreach (var button in FindObjectsOfType<SkillCombatInfo>())
				{
					if (button.Skill == skillToActive)
					{
						itemToFocus = button.rebornButton;
						break;
					}
				}
				GameFSM.tutorialHelper.ShowArrowUI(itemToFocus, this, 50f);
				break;
			case 5:
				ShowDialog(3);
				
				//Get player
				GameFSM.tutorialHelper.ShowArrow3D(CombatManager.Instance.GetFighters(false, null, false, false)[0].gameObject);

				CombatManager.Instance.SkillsManager.OnSkillApplied += HandleOnSkillApplied;
				CombatManager.Instance.SkillsManager.OnSkillCancelled += HandleOnSkillCancelled;
				break;
			case 6:
				GameFSM.tutorialHelper.EndTutorialDialog();
				GameFSM.tutorialHelper.EndArrowAndResume();
				CombatManager.Instance.SoftOrderSystem.ChangeMode(m_originalOrderMode);
				GameFSM.tutorialHelper.BlockAllButtons();
				EndTutorialModule();
				break;
		}
	}

	/// <summary>
	/// The attack result goes back unchanged, so the tutorial only observes the attack.
	/// Unsubscribing first stops later attacks from calling Resume again.
	/// </summary>
	private AbstractFighter.AttackResult PlayerOnOnPreAttack(AbstractFighter.AttackResult _attackresult)
	{
		player.OnPreAttack -= PlayerOnOnPreAttack;
		Resume();
		return _attackresult;
	}

	private void AbstractFighterOnOnKilled(AbstractFighter obj)
	{
		AbstractFighter.OnKilled -= AbstractFighterOnOnKilled;
		Resume();
	}

	void NewOrderRegistered(AbstractFighter fighter, SoftOrderSystem.OrderData data)
	{
		SoftOrderSystem.NewOrderRegistered -= NewOrderRegistered;
		Resume();
	}
	
	#region SkillEvents
	
	void HandleOnSkillCancelled (SkillScriptableObject _skill, ActionController _action)
	{
		//Desubscribe
		CombatManager.Instance.SkillsManager.OnSkillApplied -= HandleOnSkillApplied;
		CombatManager.Instance.SkillsManager.OnSkillCancelled -= HandleOnSkillCancelled;
		
		// Both handlers are already removed, and stage 5 adds them again when it runs.
		GoToStage(5);
	}
	
	void HandleOnSkillApplied (SkillScriptableObject _skill, ActionController _action, bool _duplicated, bool _interrupted, bool _inmediate)
	{
		//Desubscribe
		CombatManager.Instance.SkillsManager.OnSkillApplied -= HandleOnSkillApplied;
		CombatManager.Instance.SkillsManager.OnSkillCancelled -= HandleOnSkillCancelled;
		
		//Continue tutorial
		Resume();
	}
	
	#endregion

	public override void Update()
	{
		base.Update ();
		
		// Only stage 0 advances on a primary mouse press, checked every frame after the base
		// update.
		if (CurrentStage == 0 && Input.GetMouseButtonDown (0))
		{
			Resume ();
		}
	}
}
