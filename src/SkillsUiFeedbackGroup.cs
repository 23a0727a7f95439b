/*
 * Keeps a list of skill feedback widgets and returns the first one whose Id matches, optionally
 * instantiating a new one as a child of this widget.
 */
using UnityEngine;

public partial class SkillsUiFeedbackGroup : FighterFloatingWidget 
{
	public System.Collections.Generic.List<SkillUiFeedback> skills = new System.Collections.Generic.List<SkillUiFeedback>();
	public SkillUiFeedback skillUiFeedbackPrefab;

	public SkillUiFeedback GetExistingSkillUiFeedback(string _id, bool _createIfNotExist)
	{
		var skillUiFeedback = skills.Find(x=>x.Id == _id);
		if (skillUiFeedback == null && _createIfNotExist)
		{
			// Created only when _createIfNotExist is true.
			skillUiFeedback = Instantiate(skillUiFeedbackPrefab);

			// Passing false keeps the prefab's local position, rotation and scale under this
			// parent.
			skillUiFeedback.transform.SetParent(transform, false);
			skills.Add(skillUiFeedback);
		}
		return skillUiFeedback;
	}
}
