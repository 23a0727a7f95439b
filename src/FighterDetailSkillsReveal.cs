/*
 * Shows two skill icons side by side with a shared level, in place of the single skill detail.
 * Clicking its description button opens the skill selection window in preview mode for both
 * skills. Initalize stores the fighter, the skills and the level that the click handler reads
 * later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FighterDetailSkillsReveal : MonoBehaviour
{
    [SerializeField] private FighterDetailSkill m_relatedSkillDetail;
    [SerializeField] private Image m_skill0Img;
    [SerializeField] private Image m_skill1Img;
    [SerializeField] private Text m_levelTxt;
    [SerializeField] private RebornButton skillDescriptionButton;

    private void OnEnable()
    {
        // Subscribing on enable pairs with the removal in OnDisable, so a hidden panel gets no
        // clicks. The SetActive(true) in Initalize attaches the handler again.
        skillDescriptionButton.OnClickEvent += OnSkillDescriptionButtonClicked;
    }

    private void OnDisable()
    {
        skillDescriptionButton.OnClickEvent -= OnSkillDescriptionButtonClicked;
    }

    private FighterData m_fighterData;
    private SkillScriptableObject m_skill0;
    private SkillScriptableObject m_skill1;
    private Int32 m_skillLevel;

    public void Initalize(FighterData fighterData, SkillScriptableObject skill0, SkillScriptableObject skill1, int skillLvl)
    {
        base.gameObject.SetActive(true);

        m_skillLevel = skillLvl;

        m_skill0Img.sprite = skill0.spriteIcon;
        m_skill1Img.sprite = skill1.spriteIcon;
        // Hides the single-skill display so it and this pair are never visible together.
        m_relatedSkillDetail.Toggle(false);

        if (m_levelTxt != null)
        {
            m_levelTxt.transform.parent.gameObject.SetActive(true);
            m_levelTxt.text = (m_skillLevel + 1).ToString();
        }

        m_fighterData = fighterData;
        m_skill0 = skill0;
        m_skill1 = skill1;
    }

    public void ToggleOff()
    {
        this.gameObject.SetActive(false);
    }

    private void OnSkillDescriptionButtonClicked(GameObject _source)
    {
        CityHud.Instance.skillSelectionWindow.OpenForPreview(m_fighterData, m_skillLevel, new SkillScriptableObject[] { m_skill0, m_skill1 });
    }
}
