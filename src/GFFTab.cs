/*
 * Tab whose toggle setter swaps on/off visuals and disables its button while on; the getter reads
 * the on visual.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GFFTab : MonoBehaviour
{
    #region [Public]
    #region Vars
    public bool toggle {
        set {
            btn.Button.interactable = !value;
            onTab.SetActive(value);
            offTab.SetActive(!value);
        }
        get {
            return onTab.activeInHierarchy;
        }
    }
    #endregion
    #endregion
}
