/*
 * Keeps the last integer typed into the quantity field, listening only while enabled, and
 * GetQuantity returns it.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class OnlineMessageNewMessageGiftTemplate : MonoBehaviour
{
    public InputField quantity;

    int quantityInt;

    public void OnEnable()
    {
        quantity.onValueChanged.AddListener(OnValueChange);
    }
    public void OnDisable()
    {
        quantity.onValueChanged.RemoveListener(OnValueChange);
    }

    public void OnValueChange(string _s)
    {
        // A failed parse, including empty text, resets the stored value to 0.
        int.TryParse(_s, out quantityInt);
    }

    public int GetQuantity()
    {
        return quantityInt;
    }
}
