/*
 * Selectable tile for one fighter in a development battle picker. Initialize renders a snapshot
 * and name and wires the button, which toggles selected within a limit of three across all tiles.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class DummyBattleDevelopmentFighterInfo : MonoBehaviour
{
    public FighterData fighter;

    public Image background;
    public Text nameText;
    public Button selectableButton;
    public bool selected;
    public Thumbnail thumbnail;

    public void Initialize(FighterData _fighter)
    {
        this.fighter = _fighter;

        GameObject instance = FighterManager.Instance.InstantiateFighter(_fighter, true, null,
            new FIGHTER_PREFABS[] { FIGHTER_PREFABS.STATS, FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY });
        thumbnail.TakeSnapshot(_fighter.id, instance, "FIGHTER_WINDOW_3D", true);
        // Only hero names go through localization, and other names show as stored.
        nameText.text = _fighter.type == FighterTypes.HERO ?
            RebornLocalization.Get(_fighter.name) : _fighter.name;
        nameText.ArabicFix();

        selectableButton.onClick.AddListener(() => {
            // Deselecting is always allowed, but selecting needs a free slot. On the error path
            // the color is left unchanged.
            if (selected || CanBeSelected())
            {
                selected = !selected;
            }
            else
            {
                ErrorMessageManager.Instance.ShowError("MAX QUANTITY OF FIGHTERS REACHED");
                return;
            }
            Refresh();
        });
    }

    private void Refresh()
    {
        if (selected)
        {
            background.color = Color.yellow;
        }
        else
        {
            background.color = Color.grey;
        }
    }

    private bool CanBeSelected()
    {
        int cont = 0;
        // Counts selected tiles among active objects, since FindObjectsOfType skips inactive ones.
        // With three already selected, 3 < 3 fails.
        var adventureLoadouts = FindObjectsOfType<DummyBattleDevelopmentFighterInfo>();
        foreach(var adventureLoadout in adventureLoadouts)
        {
            if (adventureLoadout.selected) cont++;
        }
        return (cont < 3);
    }
}
