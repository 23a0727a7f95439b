/*
 * Fills one fighter's row in an event detail with the fighter's name. If the fighter is among the
 * city's fighters, the row also shows its power and adds that power to the running total in the
 * totalPower label. The total is read back from that label's text.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MultiplayerEventDetailWindowFighterInfo : MultiplayerResultEnemyInfo {

    public override void Initialize(FighterData _fighter, Dictionary<StatType, float> _statBonus, string _asyncIdDetail = null)
    {
        base.Initialize(_fighter, _statBonus, _asyncIdDetail);

        // Non-hero names are shown as stored, while hero names are treated as localization keys.
        if (_fighter.type != FighterTypes.HERO)
            fighterName.text = _fighter.name;
        else
            fighterName.text = RebornLocalization.Get(_fighter.name);
        fighterName.ArabicFix();

        gladiators = CityManager.Instance.GetAllFighters();

        // Each matching city fighter adds to the total; for example, total text "120" and power 30
        // produce "150".
        for (int i = 0; i < gladiators.Count; i++) {
            if (gladiators[i].Data.id == _fighter.id)
            {
                // Name and power objects are shown only for a match; otherwise they keep their
                // current state.
                ActivateFigther();
                float power = gladiators[i].GladiatorStats.GetPower();
                powerTxt.text = power.ToString();
                // The running total lives only in the label text, which must parse as an integer.
                float total = int.Parse(totalPower.text);
                total += power;
                totalPower.text = "" +total;
            }
        }
    }

    public void DisabledFigther()
    {
        nameObject.SetActive(false);
        powerObject.SetActive(false);
    }

    public void ActivateFigther()
    {
        nameObject.SetActive(true);
        powerObject.SetActive(true);
    }
}
