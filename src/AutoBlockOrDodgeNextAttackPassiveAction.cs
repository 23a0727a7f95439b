/*
 * Makes every Nth counted attack aimed at the owning fighter a block or a dodge. Action.value sets
 * N, and m_dodge picks which result is used. On combat start it hooks the owner's own attacks,
 * counters aimed at the owner and every opponent's attacks; the last-death callback removes these
 * hooks. Each hook runs the shared counter in ModifyNextReceivedAttack, and the UI icon and text
 * are refreshed after every counted hit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class AutoBlockOrDodgeNextAttackPassiveAction : PassiveActionController
{
    [SerializeField] private bool m_dodge;
    [SerializeField] private Sprite m_skillReadyIcon;
    /// <summary>
    /// Counts hits taken since the last conversion; reset to zero when one is turned into a block
    /// or dodge.
    /// </summary>
    private int m_attacksReceived;

	/// <summary>
	/// Raised after a hit has been converted, with the already rewritten result.
	/// </summary>
	public static event Action<AutoBlockOrDodgeNextAttackPassiveAction, AbstractFighter.AttackResult> AutoBlockTriggered;

	public override void StartExecutingAction(Action _callback)
	{
		// The combat-start hook is static and outlives a single combat, so OnDestroy removes it.
		CombatManager.OnCombatStarted += OnCombatStarted;
		CombatManager.Instance.OnLastDeathState += OnLastDeathState;

		Refresh(true);
	}

	private void OnDestroy()
	{
		CombatManager.OnCombatStarted -= OnCombatStarted;
	}

	private void SubscribeToEnemiesAttacks(bool _subscribe)
	{
		if (Executer == null)
			return;

		// The first argument asks for the side opposite the owner's.
		AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!Executer.IsPlayer, null, false, false);
		for (int i = 0; i < enemies.Length; i++)
		{
			AbstractFighter enemyOfPlayer = enemies[i];
			if (enemyOfPlayer != null)
			{
				// Removing before adding keeps repeated calls from attaching the handler twice.
				enemyOfPlayer.OnAttack -= HandleEnemyAttack;
				if (_subscribe)
					enemyOfPlayer.OnAttack += HandleEnemyAttack;
			}
		}
	}

	private int GetAttacksLeft()
	{
		int attacksLeft = (int)Action.value;
		attacksLeft -= m_attacksReceived;
		// Skill hits raise the count without converting anything, so the raw difference can go
		// below zero; the clamp keeps it at zero.
		attacksLeft = Mathf.Clamp(attacksLeft, 0, int.MaxValue);
		return attacksLeft;
	}

	public override string GetReadableEffect(bool _positive)
	{
		float picks = 0f;
		if (_positive)
		{
			picks = GetAttacksLeft();
		}
		else
		{
			picks = 0f;
		}
		return picks.ToString();
	}

	protected override void Refresh(bool _positiveChange)
	{
		base.Refresh(_positiveChange);
		if (m_assignedUIFeedback != null)
		{
			int attacksLeft = GetAttacksLeft();
			// With one hit left, the next counted hit converts, so the ready icon shows. Otherwise
			// the text shows the hits still needed before that point: with a value of 3 and none
			// received, it shows 2.
			if (attacksLeft == 1)
			{
				m_assignedUIFeedback.icon.sprite = m_skillReadyIcon;
				m_assignedUIFeedback.valueText.text = string.Empty;
			}
			else
			{
				m_assignedUIFeedback.icon.sprite = PassiveSkillSO.spriteIcon;
				m_assignedUIFeedback.valueText.text = (attacksLeft - 1).ToString();
			}
		}
	}

	private void ReverseAttackResult(ref AbstractFighter.AttackResult _attackResult)
	{
		AbstractFighter temporalRef = _attackResult.attacker;
		_attackResult.attacker = _attackResult.target;
		_attackResult.target = temporalRef;
	}

	public bool ModifyNextReceivedAttack(ref AbstractFighter.AttackResult _attackResult)
	{
		if (_attackResult.attackType == AttackTypes.WALL)
			return false;
		if (_attackResult.attackType == AttackTypes.TRAP)
			return false;
		if (_attackResult.attackType == AttackTypes.CLIFF || _attackResult.attackType == AttackTypes.DODGE)
			return false;

		// Skill hits are counted too, but only a non-skill hit converts. With a value of 3, the
		// third counted hit leaves 0, so if it is not a skill it becomes a block or dodge.
		m_attacksReceived++;
		bool needsModification = _attackResult.attackType != AttackTypes.SKILL;
		int attacksLeft = GetAttacksLeft();
		if (needsModification && attacksLeft <= 0)
		{
			m_attacksReceived = 0;
			_attackResult.attackType = m_dodge ? AttackTypes.DODGE : AttackTypes.BLOCK;
			_attackResult.pushedCells = 0;
			_attackResult.fleePoints = 0;
			_attackResult.damageModifier = 0f;
			GFFLabelManager.Instance.SetNextImageForLabel(Executer.transform, m_skillReadyIcon, GFFLabelManager.NextLabelImageType.DAMAGE);
			AutoBlockTriggered?.Invoke(this, _attackResult);
		}

		Refresh(true);
		// Returns true for every counted non-skill hit, converted or not, so callers also check
		// the resulting type.
		return needsModification;
	}

	private AbstractFighter.AttackResult HandleEnemyAttack(AbstractFighter.AttackResult _attackResult)
	{
		if (_attackResult.target != Executer)
			return _attackResult;
		// Blocks and counters are left to HandleExecuterAttack and ExecuterOnOnCounterReceived.
		if (_attackResult.attackType == AttackTypes.BLOCK || _attackResult.attackType == AttackTypes.COUNTER)
			return _attackResult;
		bool was_modified = ModifyNextReceivedAttack(ref _attackResult);
		if (was_modified && _attackResult.attackType == AttackTypes.BLOCK)
			ReverseAttackResult(ref _attackResult);
		return _attackResult;
	}

	private AbstractFighter.AttackResult HandleExecuterAttack(AbstractFighter.AttackResult _attackResult)
	{
		if (_attackResult.attackType != AttackTypes.COUNTER && _attackResult.attackType != AttackTypes.BLOCK)
			return _attackResult;
		if (_attackResult.attacker != Executer)
			return _attackResult;
		bool was_modified = ModifyNextReceivedAttack(ref _attackResult);
		// A DODGE result here can only come from a conversion, since inputs are limited to COUNTER
		// and BLOCK.
		if (was_modified && _attackResult.attackType == AttackTypes.DODGE)
			ReverseAttackResult(ref _attackResult);
		return _attackResult;
	}

	private AbstractFighter.AttackResult ExecuterOnOnCounterReceived(AbstractFighter.AttackResult attackResult)
	{
		if (attackResult.target != Executer)
			return attackResult;
		bool was_modified = ModifyNextReceivedAttack(ref attackResult);
		if (!was_modified)
			return attackResult;
		if (attackResult.attackType != AttackTypes.BLOCK)
			return attackResult;
		ReverseAttackResult(ref attackResult);
		return attackResult;
	}

	private void OnCombatStarted(CombatManager combatManager)
	{
		Executer.OnAttack += HandleExecuterAttack;
		Executer.OnCounterReceived += ExecuterOnOnCounterReceived;

		SubscribeToEnemiesAttacks(true);
	}

	private void OnLastDeathState(bool _gameOver, bool _surrender, bool _thereAreMoreRounds)
	{
		SubscribeToEnemiesAttacks(false);
		Executer.OnAttack -= HandleExecuterAttack;
		Executer.OnCounterReceived -= ExecuterOnOnCounterReceived;
	}
}
