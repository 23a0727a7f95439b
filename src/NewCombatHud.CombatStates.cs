/*
 * Two nested states of the combat HUD's finite-state machine. CombatState turns taps and drags
 * into orders during normal combat. ApplyingSkillState draws marker feedback while a chosen skill
 * waits for an executer and a target. The skill-selection handlers in both states enter
 * applyingSkillState with a Hashtable holding "skill" and "skillCombatInfo". Applying or
 * cancelling a player skill, deselecting it, or the selected executer dying returns to
 * combatState. ApplyingSkillState subscribes to events in Enter and removes them in Exit, and its
 * Update polls the skills manager every frame.
 */
using System;
using System.Collections;
using UnityEngine;
using static FSM;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using System.Linq;
using Settworks.Hexagons;

public partial class NewCombatHud : MonoBehaviour
{

    #region Combat State

	public partial class CombatState : FSMState
	{
		
		/// <summary>
		/// Each frame a drag that starts on a fighter wins and begins order dragging. Otherwise a
		/// finished tap inside the grid removes the tapped fighter's existing order, registers an
		/// enemy tap order, or plays ground feedback.
		/// </summary>
		public override void Update ()
		{
			base.Update();
			
			HexCoord tapCord;
			if (!myOwner.m_giveOrderControllerUi.CheckDragFromFighter(out var target))
			{
				if (!CheckTapForOrder(out tapCord))
				{
					return;
				}

				var myOrderManager = CombatManager.Instance.SoftOrderSystem;
				var gridCell = CombatManager.Instance.Grid.GetCell(tapCord);
				var searchTarget = gridCell.GetFighterIfAny(true);

				// 已经点过地面的话
				if(searchTarget != null)
				{
					// Tapping a fighter that already has an order only removes that order, so one
					// tap never removes and re-registers at once.
					if (myOrderManager.HasOrder(searchTarget, out var order))
					{
						myOrderManager.RemoveOrder(order);
						
						return;
					}
				}

				// Ground feedback plays only when RegisterTapOrder returns false and the cell is
				// accessible and of type NORMAL.
				if (!myOrderManager.RegisterTapOrder(OrderTargetType.Enemy, tapCord))
				{
					// 如果不是 Block 授予 Order 并且可以行走
					if (gridCell.IsAccessible()
					   && gridCell.celltype == GFFGridCell.CellTypes.NORMAL)
					{
						if (EventSystem.current != null)
						{
							var selectedGameObject = EventSystem.current.currentSelectedGameObject;
							// A selected object on the UI layer means the tap belongs to the
							// interface, so no particles or sound play.
							if (selectedGameObject != null && selectedGameObject.layer == LayerMask.NameToLayer("UI"))
							{
								return;
							}
						}

						// The particles are lifted 0.2 units above the cell position, presumably
						// so they render over the floor.
						var parTapGroundPos = tapCord.Position3D() + Vector3.up * 0.2f;
						ParticleSystemManager.Instance.Play(m_tapGroundParticles, parTapGroundPos);
						SoundManager.Instance.Play2DSound(m_tapGroundSound, SoundManager.SoundMangerAudiomixers.Sfx);
					}
				}

				// Every tap path ends here, so the drag call below runs only when
				// CheckDragFromFighter returned true.
				return;
			}

			myOwner.m_giveOrderControllerUi.StartDraggingToGiveOrder(target);
		}

		/// <summary>
		/// Only a selection matters here; it hands the skill and its combat info to
		/// ApplyingSkillState under the keys its Enter reads.
		/// </summary>
		private void HandleOnSkillStatusChanged(SkillCombatInfo _skillInfo, SkillScriptableObject _activeSkill, bool _selected)
		{
			if(_selected)
			{
				var parameters = new Hashtable();
				parameters.Add("skill", _activeSkill);
				parameters.Add("skillCombatInfo", _skillInfo);
				ChangeState(myOwner.applyingSkillState, parameters);
			}
		}

		private void HandleOnTurnStepStarts(ITurnTarget _target)
		{
			if (_target == null)
			{
				return;
			}

			var fighter = _target as AbstractFighter;
			var fighterMarker = myOwner.GetFighterMarker(fighter);
			if (fighterMarker != null)
			{
				// A fighter starting its turn step gets a full-alpha marker, and
				// HandleOnTurnStepEnds dims it back to 0.5 unless it died.
				fighterMarker.DefaultMarker(1f);
			}

		}

		private void HandleOnTurnStepEnds(ITurnTarget _target)
		{
			if (_target == null)
			{
				return;
			}

			var fighter = _target as AbstractFighter;
			var fighterMarker = myOwner.GetFighterMarker(fighter);
			if (fighterMarker != null && !fighter.IsDead())
			{
				fighterMarker.DefaultMarker(.5f);
			}
		}

		private void AutoButtonClicked(GameObject _source)
		{
			CombatManager.Instance.SwitchAutoMode();
		}

		/// <summary>
		/// Picking any skill switches auto mode off so the player's choice is not overridden.
		/// </summary>
		private void SkillCombatInfo_OnSkillStatusChanged(SkillCombatInfo _skillInfo, SkillScriptableObject _activeSkill, bool _selected)
		{
			if(_selected)
			{
				CombatManager.Instance.ToggleAutoMode(false);
			}
		}

		private void CombatManager_Instance_OnAutoModeModified(bool _enabled)
		{
			UpdateAutoModeStatus(_enabled);
		}

		/// <summary>
		/// Keeps the auto button's visual toggle matching the combat manager's auto flag.
		/// </summary>
		public void UpdateAutoModeStatus(bool _enabled)
		{
			if (_enabled)
			{
				combatToggleForAutoButton.ToggleOn();
			}
			else
			{
				combatToggleForAutoButton.ToggleOff();
			}
		}

		/// <summary>
		/// Returns true only when tap mode is enabled, the left button was released this frame, and
		/// no skill is being applied. No drag may be active or just finished, and the grid raycast
		/// must land inside the grid. On false, tapCord stays HexCoord.origin, so callers must
		/// check the result.
		/// </summary>
		private bool CheckTapForOrder(out HexCoord tapCord)
		{
			bool valid;
			Vector3 pos = Vector3.zero;

			tapCord = HexCoord.origin;

			if (!CombatManager.Instance.SoftOrderSystem.IsEnabled(SoftOrderSystem.OrderSystemMode.Tap))
			{
				return false;
			}

			if (!Input.GetMouseButtonUp(0))
			{
				return false;
			}

			if (SkillsManager.SkillApplied)
			{
				return false;
			}

			// Both Dragging and DragDone are checked so the button release that ends a drag is not
			// read as a tap.
			if (DragToGiveOrderController.Dragging)
			{
				return false;
			}

			if (DragToGiveOrderController.DragDone)
			{
				return false;
			}

			if (myOwner.RaycastGrid(out pos))
			{
				HexCoord tap = HexCoord.AtPosition(pos);
				if (CombatManager.Instance.Grid.IsInsideGrid(tap))
				{
					tapCord = tap;
					valid = true;
				}
				else
				{
					valid = false;
				}
			}
			else
			{
				valid = false;
			}

			return valid;
		}

	}

    #endregion

    #region Applying Skill State

    [Serializable]
	public partial class ApplyingSkillState : FSMState
	{
		
		/// <summary>
		/// The serialized fingerMarker and lineController templates are replaced by scene
		/// instances, so a second call would clone those instances. The finger marker stays hidden
		/// until an executer is selected.
		/// </summary>
		public override void Init ()
		{
			base.Init();
			
			myOwner = owner as NewCombatHud;
			fingerMarker = Instantiate(fingerMarker);
			fingerMarker.name = "Finger Marker";
			fingerMarker.Initialize(myOwner, FighterWorldMarker.ColorScheme.Neutral);
			fingerMarker.gameObject.SetActive(false);
			lineController = Instantiate(lineController);
		}
		
		public override void Enter (Hashtable _parameters)
		{
			
			// Without a "skill" entry Enter returns before setting the skill or subscribing
			// anything.
			if (!_parameters.ContainsKey("skill"))
			{
				return;
			}
			
			skill = _parameters["skill"] as SkillScriptableObject;
			skillCombatInfo = _parameters["skillCombatInfo"] as SkillCombatInfo;
			
			skillsManager = CombatManager.Instance.SkillsManager;
			// For ALLIED skills the executer event is not subscribed, so executerSelected only
			// becomes true through the poll in Update.
			if (skill.skillTarget != SkillTarget.ALLIED)
			{
				skillsManager.OnExecuterSelected += HandleOnExecuterSelected;
			}
			
			// Ya que ya elegimos el skill, desactivamos el auto y ponemos el botón de velocidad invisible
			myOwner.ToggleSpeedButton(true);
			myOwner.ToggleAutoButton(true);
			
			SkillCombatInfo.OnSkillStatusChanged += HandleOnSkillStatusChanged;
			skillsManager.OnSkillApplied += HandleOnSkillApplied;
			skillsManager.OnSkillCancelled += HandleOnSkillCancelled;
			skillsManager.OnSkillTargetChange += HandleOnSkillTargetChange;
			// Cleared so Update detects the executer again for the newly entered skill.
			executerSelected = false;
			AbstractFighter.OnKilled += HandleOnKilled;
			
			if (skill.skillTarget == SkillTarget.FLOOR)
			{
				CombatManager.Instance.CombatCamera.GoToApplySkill();
			}
		}
		
		/// <summary>
		/// Undoes what Enter set up. Removing a handler that was never added, such as
		/// OnExecuterSelected for ALLIED skills, is a no-op for C# events.
		/// </summary>
		public override void Exit (FSMState _nextState)
		{
			
			base.Exit (_nextState);
			
			SkillCombatInfo.OnSkillStatusChanged -= HandleOnSkillStatusChanged;
			skillsManager.OnSkillApplied -= HandleOnSkillApplied;
			skillsManager.OnSkillCancelled -= HandleOnSkillCancelled;
			skillsManager.OnSkillTargetChange -= HandleOnSkillTargetChange;
			skillsManager.OnExecuterSelected -= HandleOnExecuterSelected;

			fingerMarker.gameObject.SetActive(false);
			myOwner.ToggleSpeedButton(false);
			myOwner.ToggleAutoButton(false);

			ResetMarkers();
			AbstractFighter.OnKilled -= HandleOnKilled;
			Reset();
			
			// Desactivamos el DragController por si estaba activo...
			myOwner.m_giveOrderControllerUi.StopDrag();

			// The camera returns to combat view only for FLOOR skills and only when moving to
			// combatState or re-entering this state.
			if (skill.skillTarget == SkillTarget.FLOOR
			    && (_nextState == myOwner.combatState
			    || _nextState == myOwner.applyingSkillState))
			{
				CombatManager.Instance.CombatCamera.GoToCombat();
			}
		}

		/// <summary>
		/// A null fighter just clears the flag. Otherwise the area comes from the fighter's skill
		/// level, or level 0 without data. An area above 0 draws an area marker; else the default
		/// marker uses alpha 1 for FLOOR skills and 0.5 for others.
		/// </summary>
		private void HandleOnExecuterSelected(AbstractFighter _fighter)
		{
			
			if (_fighter != null)
			{
				fingerMarker.gameObject.SetActive(true);

				float fingerMarkerAlpha = 0.5f;
				if (skill.skillTarget == SkillTarget.FLOOR)
				{
					fingerMarkerAlpha = 1f;
				}

				executerSelected = true;

				int level = 0;
				if (_fighter.HasData())
				{
					level = _fighter.Data.GetSkillLevel(skill.ID());
				}
				area = skill.GetArea(level);
				var markerColorScheme = GetColorScheme(skill.skillTarget);

				fingerMarker.Initialize(myOwner, markerColorScheme);
				if (area > 0)
				{
					fingerMarker.SetArea(area, markerColorScheme);
				}
				else
				{
					fingerMarker.DefaultMarker(fingerMarkerAlpha);
				}

				ParticleSystemManager.Instance.Emit(executerSelectedParticles, _fighter.transform.position + Vector3.up * .1f, true);
			}
			else
			{
				executerSelected = false;
			}
		}

		/// <summary>
		/// Maps the current skill's target type to a marker colour: ENEMY to Enemy, ALLIED and
		/// SOME_ALLY to Friend, FLOOR to Neutral, anything else to NoChange.
		/// </summary>
		private FighterWorldMarker.ColorScheme GetColorScheme(SkillTarget _skillTargetType)
		{
			FighterWorldMarker.ColorScheme result;
			switch (skill.skillTarget)
			{
				case SkillTarget.ENEMY:
					result = FighterWorldMarker.ColorScheme.Enemy;
					break;
				
				case SkillTarget.ALLIED:
				case SkillTarget.SOME_ALLY:
					result = FighterWorldMarker.ColorScheme.Friend;
					break;

				case SkillTarget.FLOOR:
					result = FighterWorldMarker.ColorScheme.Neutral;
					break;

				default:
					result = FighterWorldMarker.ColorScheme.NoChange;
					break;
			}

			return result;
		}

		/// <summary>
		/// Selecting another skill re-enters this state with new parameters. Deselecting counts
		/// only when the ids match the active skill; other deselections are ignored.
		/// </summary>
		private void HandleOnSkillStatusChanged(SkillCombatInfo _skillInfo, SkillScriptableObject _activeSkill, bool _selected)
		{
			if(_selected)
			{
				var parameters = new Hashtable();
				parameters.Add("skill", _activeSkill);
				parameters.Add("skillCombatInfo", _skillInfo);
				ChangeState(myOwner.applyingSkillState, parameters);
			}
			else
			{
				if (_skillInfo.GetId() == skillCombatInfo.GetId())
				{
					ChangeState(myOwner.combatState);
					return;
				}
			}
		}

		/// <summary>
		/// Skills applied by non-player executers are ignored; only the player's own application
		/// ends this state.
		/// </summary>
		private void HandleOnSkillApplied(SkillScriptableObject _skill, ActionController _action, bool _duplicated, bool _interrupted, bool _inmediate)
		{
			
			if (!_action.Executer.IsPlayer)
			{
				return;
			}
			
			ChangeState(myOwner.combatState);
		}

		private void HandleOnSkillCancelled(SkillScriptableObject _skill, ActionController _action)
		{
			if (!_action.Executer.IsPlayer)
			{
				return;
			}
			
			ChangeState(myOwner.combatState);
		}

		/// <summary>
		/// If the chosen executer dies, the skill selection is abandoned.
		/// </summary>
		private void HandleOnKilled(AbstractFighter _fighter)
		{
			if (_fighter == skillsManager.SelectedExecuter)
			{
				ChangeState(myOwner.combatState);
			}
		}

		/// <summary>
		/// A new target plays the selection sound, and the previous target's marker is reset.
		/// </summary>
		private void HandleOnSkillTargetChange(AbstractFighter _new, AbstractFighter _old)
		{
			if (_new != null)
			{
				SoundManager.Instance.Play2DSound(targetSelectedSound, SoundManager.SoundMangerAudiomixers.Sfx);
			}
			
			if (_old != null)
			{
				ResetMarker(_old, myOwner.GetFighterMarker(_old));
			}
		}

		/// <summary>
		/// Runs the per-frame sequence: drag check, executer detection, candidate highlighting,
		/// marker cleanup, finger marker placement, then long-press timing.
		/// </summary>
		public override void Update ()
		{
			base.Update();

			AbstractFighter target = null;
			if (myOwner.m_giveOrderControllerUi.CheckDragFromFighter(out target))
			{
				myOwner.m_giveOrderControllerUi.StartDraggingToGiveOrder(target);
			}

			// Polls for an executer that the event did not report, which is the only path for
			// ALLIED skills.
			if (!executerSelected)
			{
				if (skillsManager.SelectedExecuter != null)
				{
					HandleOnExecuterSelected(skillsManager.SelectedExecuter);
				}
			}
			
			// Until an executer exists, living executer candidates are highlighted and nothing
			// else runs.
			if (!executerSelected)
			{
				foreach (var candidate in skillsManager.SkillExecuterCandidates)
				{
					if (candidate.IsDead())
					{
						continue;
					}

					var marker = myOwner.GetFighterMarker(candidate);
					if (marker != null)
					{
						marker.SelectedMarker();
					}
				}

				return;
			}

			// Resets the markers of living fighters that are not target candidates, the executer
			// or the selected target, clearing leftover highlights.
			var enemiesFromSkill = CombatManager.Instance.GetFighters();
			for (int f = 0; f < enemiesFromSkill.Length; f++)
			{
				var enemy = enemiesFromSkill[f];
				if (skillsManager.SkillTargetCandidates.Contains(enemy))
				{
					continue;
				}

				if (enemy == skillsManager.SelectedExecuter)
				{
					continue;
				}

				if (enemy != skillsManager.SelectedSkillTarget
				    && !enemy.IsDead())
				{
					ResetMarker(enemy, myOwner.GetFighterMarker(enemy));
				}
			}

			if (skill.skillTarget != SkillTarget.SOME_ALLY)
			{
				// The flag is true when a target candidate exists or the skill targets the floor.
				UpdateExecuterMarker(skillsManager.SkillTargetCandidates.Count > 0 || skill.skillTarget == SkillTarget.FLOOR);
			}

			// While dragging, the finger marker hides and touch timing is skipped.
			if (DragToGiveOrderController.Dragging)
			{
				fingerMarker.ToggleOff();
				return;
			}

			// With no target chosen, living candidates are marked selectable, and the executer
			// shows its area when showAreaInExecuter is set. The finger marker then follows the
			// floor hit and shows whether that spot is valid.
			if (skillsManager.SelectedSkillTarget == null)
			{
				foreach (var neighbour in skillsManager.SkillTargetCandidates)
				{
					if (neighbour.IsDead())
					{
						continue;
					}

					var marker = myOwner.GetFighterMarker(neighbour);
					if (marker == null)
					{
						continue;
					}

					if (skill.showAreaInExecuter && neighbour == skillsManager.SelectedExecuter)
					{
						marker.CanBeSelectedMarker(area);
					}
					else
					{
						marker.CanBeSelectedMarker();
					}
				}

				var hit = skillsManager.GetSkillHit(SkillTarget.FLOOR);
				bool skillCanBeApplied = false;
				if (skill.skillTarget != SkillTarget.FLOOR)
				{
					skillCanBeApplied = skillsManager.CheckSkillValidPosition(skill, hit.point, skillsManager.SelectedExecuter, false);
					if (skillCanBeApplied)
					{
						fingerMarker.DefaultMarker(.5f);
					}
					else
					{
						fingerMarker.NegativeMarker();
					}
				}
				else
				{
					var errorMessage = skillsManager.CanApplySkill(skill, hit.point);
					// For floor skills, a null or empty message from CanApplySkill means the skill
					// may be applied.
					skillCanBeApplied = string.IsNullOrEmpty(errorMessage);
					if (skillCanBeApplied)
					{
						fingerMarker.SelectedMarker();
					}
					else
					{
						fingerMarker.NegativeMarker();
					}
				}

				fingerMarker.UpdatePosition(hit.point + Vector3.up * 0.1f);
			}
			else
			{
				// A dead selected target leaves the finger marker unchanged and skips touch
				// timing.
				if (skillsManager.SelectedSkillTarget.IsDead())
				{
					return;
				}

				fingerMarker.SelectedMarker();
				fingerMarker.UpdatePosition(skillsManager.SelectedSkillTarget.MyTransform.position);
			}

			// Holding accumulates time; at 0.02 s per frame and a threshold of 0.5 s, slow motion
			// starts on the 25th held frame.
			bool touching = Input.GetMouseButton(0);
			if (touching && !slowMotion)
			{
				timeTouchingCounter += Time.deltaTime;
				if (timeTouchingCounter >= timeTouchingUmbral)
				{
					Slowmotion();
				}

				return;
			}

			// While held after slow motion starts, nothing further changes.
			if (touching)
			{
				return;
			}

			// Releasing zeroes the counter, and only calls Reset when slow motion had started.
			timeTouchingCounter = 0f;
			if (!slowMotion)
			{
				return;
			}

			Reset();
		}

		/// <summary>
		/// Needs both the skill and the line instance. Setting slowMotion stops further counting in
		/// Update. Except for ALLIED skills, a line joins the executer's marker to the finger
		/// marker before time switches to TACTIC_VIEW.
		/// </summary>
		private void Slowmotion()
		{
			if (skill == null
				|| lineController == null)
			{
				return;
			}
			
			slowMotion = true;
			
			if (skill.skillTarget != SkillTarget.ALLIED)
			{
				lineController.Enable(myOwner.GetFighterMarker(skillsManager.SelectedExecuter), fingerMarker, 0f);
			}
			
			CombatManager.Instance.CombatTimeController.ChangeToState(CombatTimeController.CombatTimeControllerStates.TACTIC_VIEW);
			SoundManager.Instance.Play2DSound(slomotionEnterSound, SoundManager.SoundMangerAudiomixers.Sfx);
		}
	}
	
	#endregion

}
