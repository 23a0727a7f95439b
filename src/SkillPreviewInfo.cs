/*
 * Shows a skill's icon and the points it grants at the fighter's current level for that skill;
 * ToggleOff swaps in the placeholder sprite and hides the points text's parent.
 */
using UnityEngine.UI;
using UnityEngine;

public partial class SkillPreviewInfo : MonoBehaviour
{
	public Sprite noSkillSprite;
	public Image skillIcon;
	public Text skillPoints;

	public void Initialize(ActiveSkillSO _skillSO, FighterData _fighterData)
	{
		var points = _fighterData.GetSkillLevel(_skillSO.ID(), false, false);
		var pointsToAdd = _skillSO.GetSkillPoints(points);
		skillIcon.sprite = _skillSO.spriteIcon;
		skillPoints.text = pointsToAdd.ToString();
	}

	public void ToggleOff()
	{
		skillIcon.sprite = noSkillSprite;
		skillPoints.transform.parent.gameObject.SetActive(false);
	}
}
