/*
 * Reacts to skill drags on one fighter: drag start highlights it when a player fighter's skill
 * targets MYSELF or a non-player fighter's skill targets ENEMY, and drag end always unhighlights.
 */
using UnityEngine;

public partial class HighlightOnSkillDrag : MonoBehaviour
{
	public AbstractFighter fighter;

	private void Start()
	{
		this.CacheOriginalValues();
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void HandleOnDragStartEvent(SkillCombatInfo _info, SkillScriptableObject _activeSkill)
	{
        bool _canHighlight = fighter.IsPlayer && _activeSkill.skillTarget == SkillTarget.MYSELF;
		_canHighlight |= !fighter.IsPlayer && _activeSkill.skillTarget == SkillTarget.ENEMY;

		if(_canHighlight)
		{
			this.Highlight();
		}
	}

	private void HandleOnDragEndEvent(SkillCombatInfo _info, SkillScriptableObject _activeSkill)
	{
		this.Unhighlight();
	}

	private void CacheOriginalValues()
	{
		// Replaces any fighter set in the inspector with the one on this GameObject.
		this.fighter = GetComponent<AbstractFighter>();
	}

	private void Highlight()
	{
	}

	private void Unhighlight()
	{
	}
}
