/*
 * Fills one statue button from a SculptorStatue: its localized short name, bonus range, icon, orb
 * cost and build time. If the statue's task property refuses a task, the button gets a greyed-out
 * look. Otherwise its border is tinted with the statue's orb color.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSculptorStatueInfo : RebornButton {
    public SculptorStatue Statue { get { return sculptorStatue; } set { sculptorStatue = value; } }

    public void Initialize(SculptorStatue _sculptorStatue) {
        sculptorStatue = _sculptorStatue;

        string colorAux = string.Format("SCULPTOR_STATUE_{0}_{1}_NAME_SHORT", sculptorStatue.orbSize, sculptorStatue.orbColor);
        statueTitle.text = RebornLocalization.Get(colorAux);
        statueTitle.ArabicFix();

        // Effects are multiplied by 100 for display, so an effect of 0.05 is shown as 5% in the
        // bonus text.
        float _minEffect = _sculptorStatue.minEffect * 100f;
        float _maxEffect = _sculptorStatue.maxEffect * 100f;
        statueDescription.text = RebornLocalization.Get("STATUE_BONUS", new string[] { _minEffect + "%", _maxEffect + "%" });
        statueDescription.ArabicFix();

        string message = string.Empty;
        statueImage.sprite = sculptorStatue.GetStatueIcon();
        orbCost.Set(_sculptorStatue.statueTaskProperty.orbCost);
        timeCost.text = Reborn.TaskManaging.Task<TaskTypes>.GetFormatedDate(_sculptorStatue.statueTaskProperty.timeInSeconds);

        // The check runs with the same arguments the window uses on click, so a greyed button
        // matches a refused click.
        if ( Statue.statueTaskProperty.CanCreateTask(Statue, 0, out message) == false) {
            statueImage.material = disabledMaterial;
            border.material = disabledMaterial;
            border.color = Color.grey;

            orbCost.GetComponent<GFFOrbIconPair>().icon.material = disabledMaterial;
        } else {
            Color orbColor = OrbManager.Instance.GetColor(sculptorStatue.orbColor);
            // Keeps the orb color's hue and brightness but replaces its saturation with the
            // saturation field.
            HSBColor hsbColor = new HSBColor(orbColor);
            hsbColor.s = saturation;
            border.color = hsbColor.ToColor();
        }
    }
}
