/*
 * Holds a passive skill's data as a Unity asset: the game event that applies it, display and
 * duplicate flags, and a serializable pairing of the skill with a level.
 */
using System;
using UnityEngine;

public class PassiveSkillSO : SkillScriptableObject
{
	public enum APPLY_EVENT
	{
		OnCombatStart,
		OnAttackHit,
		OnAttackReceived,
		OnAllyDie,
		OnEnemyDie,
		OnEndStep,
		OnCombatEnds,
		OnDie,
		OnCity,
		Area
	}

	[Serializable]
	public class PassiveSkillSOSerializable
	{
		public PassiveSkillSO skill;

		[Range(-1f, 2f)]
		public int skillLevel;
	}

	public APPLY_EVENT applyEvent;

	public bool showNameOnLabel;

	public bool avoidDuplicates;

	public bool silently;
}
