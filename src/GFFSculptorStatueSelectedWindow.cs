/*
 * Fills the selected-building window for a sculptor statue with its description, percentage bonus,
 * random special property and, when the bonus is not global, a list of compatible building names.
 * Open clones a template text once per compatible building and records each clone in
 * buildingNameTexts. Close destroys those clones and clears the list, so the next Open starts from
 * an empty list.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSculptorStatueSelectedWindow : GFFBuildingSelectedWindow
{
    public override void Open(Building _selectedBuilding)
    {
        base.Open(_selectedBuilding);

        errorGrp.gameObject.SetActive(false);

        var building = myBuilding as SculptorStatue;

        if (building.bonusIsGlobal == false)
        {
            compatibleBuildingsParent.gameObject.SetActive(true);
            // The template is activated so its clones start active, then hidden after the loop so
            // only the clones remain visible.
            compatibleBuildingNameTemplate.gameObject.SetActive(true);

            var compatibleBuildings = building.compatibleBuildings;

            foreach (var item in compatibleBuildings)
            {
                var nameText = Instantiate(compatibleBuildingNameTemplate);
                // Passing false keeps the clone's local layout values under the template's parent
                // instead of preserving its world position.
                nameText.transform.SetParent(compatibleBuildingNameTemplate.transform.parent, false);

                nameText.text = string.Format("- {0}", RebornLocalization.Get(item.nameKey));
                nameText.ArabicFix();

                buildingNameTexts.Add(nameText);
            }

            compatibleBuildingNameTemplate.gameObject.SetActive(false);
        }
        else
        {
            compatibleBuildingsParent.gameObject.SetActive(false);
        }
    }

    protected override void CreateRows(int _nextLevel)
    {
        var building = (myBuilding as SculptorStatue);

        if (building != null)
        {
            description.text = RebornLocalization.Get(myBuilding.descriptionKey);
            description.ArabicFix();

            // The bonus is a fraction shown as a whole percent: 0.15 becomes 15 and formats as
            // "15".
            float bonusValue = (building.GetBonusValue()) * 100f;

            string bonusTextValue = bonusValue.ToString("0");

            // A zero bonus leaves the text empty rather than showing a 0 bonus.
            if (building.GetBonusValue() == 0)
            {
                bonus.text = string.Empty;
            }
            else
            {
                bonus.text = RebornLocalization.Get("_BONUS", new string[] { bonusTextValue });

                bonus.ArabicFix();
                bonus.color = CityHud.Instance.bonusTextColor;
            }

            var statueProperty = building.GetStatueRandomProperty();

            if(statueProperty != null)
            {
                specialPropertyIcon.gameObject.SetActive(true);

                // Only fighter-stat bonuses set the text and sprite here. For other bonus types
                // the icon is shown with whatever sprite it already has.
                if(building.bonusType == BonusTypes.FIGHTER_STATS)
                {
                    // The property's string form names an asset path inside a Resources folder, so
                    // a property X loads "Fighter Stats/X".
                    var resource = string.Format("Fighter Stats/{0}", statueProperty);                    

                    var statSO = Resources.Load<FighterStatSO>(resource);

                    if(statSO != null)
                    {
                        specialProperty.text = RebornLocalization.Get(statSO.statType.ToString());
                        specialProperty.ArabicFix();

                        specialPropertyIcon.sprite = statSO.sprite;
                    }                    
                }
            }
            else
            {
                specialPropertyIcon.gameObject.SetActive(false);
            }
        }
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);

        // Only the clones are in the list, so the template itself survives for the next Open.
        foreach (var item in buildingNameTexts)
        {
            Destroy(item.gameObject);
        }

        buildingNameTexts.Clear();
    }
}
