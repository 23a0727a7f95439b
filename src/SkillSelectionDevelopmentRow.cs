/*
 * Shows one skill in a selection list. A static reference shared by all rows tracks the current
 * selection: Select greys out the previously selected row and highlights this one in yellow, so
 * only one row is highlighted at a time.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class SkillSelectionDevelopmentRow : MonoBehaviour
{
    private static SkillSelectionDevelopmentRow currentSelected;
    public Button button;
    public Image background;
    public Image icon;
    public Text nameLabel;
    public Text descriptionLabel;

    /// <summary>
    /// The description is built without a level argument.
    /// </summary>
    public void Initialize(SkillScriptableObject _skill)
    {
        icon.sprite = _skill.spriteIcon;
        nameLabel.text = RebornLocalization.Get(_skill.nameKey);
        descriptionLabel.text = _skill.GetLocalizedDescriptionWithValues();
    }

    public void Select()
    {
        if (currentSelected != null)
        {
            currentSelected.Unselect();
        }

        currentSelected = this;
        background.color = Color.yellow;
    }

    private void Unselect()
    {
        background.color = Color.grey;
    }
}
