/*
 * Stores an active skill's inspector-set data as a Unity asset, including per-fighter-class
 * animation clips and the AI triggers it answers to. Nested serializable classes let other assets
 * pair a skill with a level, or a clip with a fighter type.
 */
using System;
using UnityEngine;

public class ActiveSkillSO : SkillScriptableObject
{
	[Serializable]
	public class ActiveSkillSOSerializable
	{
		public ActiveSkillSO skill;

		[Range(-1f, 2f)]
		public int skillLevel;
	}

	[Serializable]
	public class AnimationByFighterClass
	{
		public FighterTypes fighterType;

		public string skillAnimationsFile;
		
		public string skillClipName;
	}

	public bool applySkillToAllTargetsInsideArea;

	public bool interrupt;

	public AttackTypes applyIfAttackTypeReceived;

	public AnimationByFighterClass[] animationByClass;

	public bool canBeMerged;

	public SkillAIEvaluationTrigger[] aiEvaluationTriggers;

	public SkillAIDirectorAddon[] skillAiDirectorsAddons;

	public bool forceWaitToAnimationEnds;

	public bool ContainsAIEvaluationTrigger(SkillAIEvaluationTrigger _trigger)
	{
		bool result = false;
		// Linear scan that stops at the first entry equal to the trigger; false when none match.
		for (int i = 0; i < aiEvaluationTriggers.Length; i++)
		{
			SkillAIEvaluationTrigger skillAIEvaluationTrigger = aiEvaluationTriggers[i];
			if (skillAIEvaluationTrigger == _trigger)
			{
				result = true;
				break;
			}
		}
		return result;
	}
}
