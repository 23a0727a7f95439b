/*
 * Fills three UI texts from a fighter: heroes show a name localized by their name key, other
 * fighters the raw name, then rank and relative level with fixed prefixes.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class FighterSelectorTest : MonoBehaviour
{
    public Text fighterName;
    public Text rank;
    public Text lvl;

    public void Initialize(FighterData _fighter)
    {
        if (_fighter.type == FighterTypes.HERO)
        {
            fighterName.text = RebornLocalization.Get(_fighter.name);
        }
        else
        {
            fighterName.text = _fighter.name;
        }

        rank.text = "Rk: " + _fighter.GetCurrentRank(true);
        lvl.text = "Lvl: " + _fighter.GetRelativeLevel(true);
    }
}
