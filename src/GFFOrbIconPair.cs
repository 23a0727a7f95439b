/*
 * Shows an orb cost as an icon with an "x" quantity label. The sprite comes from OrbManager, and
 * the label can turn red when OrbManager reports too few orbs for the cost.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GFFOrbIconPair : MonoBehaviour
{
    void Awake()
    {
        // Captured once so Set can bring the label back from the red shortfall tint.
        originalColor = label.color;
    }

    public void Set(OrbCollection _orb)
    {
        orbCost = _orb;
        label.text = string.Format("x{0}", _orb.quantity.ToString());
        icon.sprite = OrbManager.Instance.GetSprite(orbCost.orbColor, orbCost.orbSize);

        // With checkEnoughOrbs off, the label keeps whatever color it already has.
        if(checkEnoughOrbs)
        {
            if(OrbManager.Instance.HasEnoughOrbs(orbCost) == false)
            {
                label.color = Color.red;
            }
            else
            {
                label.color = originalColor;
            }
        }

        this.gameObject.SetActive(true);
    }

    public void Set(OrbManager.OrbColor _color, OrbManager.OrbSize _size, int _quantity)
    {
        // Wraps the three values in a new OrbCollection and reuses the main Set path.
        Set(new OrbCollection(_color, _size, _quantity));
    }

}
