/*
 * Shows one skill icon with its level and points the tooltip button on the same object at that
 * skill. EmptySkill restores the sprite captured in Awake and disables the tooltip. A separate
 * reveal icon can be toggled on its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class FighterDetailSkill : MonoBehaviour
{
    [SerializeField]
    private Image skillImg;
    [SerializeField]
    private Text levelTxt;
    [SerializeField]
    private Image revealIcon;

    private SkillTooltipButton skillTooltipButton;
    private Sprite originalSprite;

    private void Awake()
    {
        skillTooltipButton = GetComponent<SkillTooltipButton>();
        // Cached so EmptySkill can put the placeholder sprite back after Initialize replaces it.
        originalSprite = skillImg.sprite;

        if (revealIcon != null)
        {
            revealIcon.gameObject.SetActive(false);
        }
    }

    public void Initialize(SkillScriptableObject _skill, int _skillLvl)
    {
        if (levelTxt != null)
        {
            levelTxt.transform.parent.gameObject.SetActive(true);
            // Levels are zero-based here but shown one-based, so level 0 displays "1".
            levelTxt.text = (_skillLvl + 1).ToString(); 
        }

        skillImg.sprite = _skill.spriteIcon;
        // Initialize can run before Awake if the object has never been active, so the tooltip
        // component is looked up again here.
        if (skillTooltipButton == null)
        {
            skillTooltipButton = GetComponent<SkillTooltipButton>();
        }
        if(skillTooltipButton != null)
        {
            skillTooltipButton.btn.interactable = true;

            skillTooltipButton.skill = _skill;
            skillTooltipButton.skillLvl = _skillLvl;
        }

    }

    public void EmptySkill()
    {
        levelTxt.transform.parent.gameObject.SetActive(false);
        skillImg.sprite = originalSprite;
        if (skillTooltipButton != null)
        {
            skillTooltipButton.btn.interactable = false;
        }
    }

    public void Toggle(bool _toggle)
    {
        gameObject.SetActive(_toggle);
    }

    public void ToggleRevealIcon(bool _toggle)
    {
        if (revealIcon != null)
        {
            revealIcon.gameObject.SetActive(_toggle);

            if (_toggle)
                revealIcon.material = null;
        }
    }
}
