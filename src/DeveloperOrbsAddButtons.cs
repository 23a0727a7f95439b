/*
 * Developer row for one orb color and size. GetKey picks the stock, Update mirrors its count each
 * frame, and the buttons add to or empty it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class DeveloperOrbsAddButtons : MonoBehaviour
{
    public void Update()
    {
        if (valueToAddInput.isFocused) return;
        string key = OrbManager.GetKey(color, size);
        resourceQuantity.text = OrbManager.Instance.GetOrbQuantity(key).ToString();
    }

    public void AddResource()
    {
       string key = OrbManager.GetKey(color, size);
        // The text must be an integer, or int.Parse throws.
        int amount = int.Parse(valueToAddInput.text);
        OrbManager.Instance.Add(key, amount, null);
        resourceQuantity.text = OrbManager.Instance.GetOrbQuantity(key).ToString();
    }

    public void ResetButton()
    {
        var key = OrbManager.GetKey(color, size);
        int amount = OrbManager.Instance.GetOrbQuantity(key);
        // Subtracting the whole current quantity brings this stock to zero.
        OrbManager.Instance.Substract(key, amount, null);
        resourceQuantity.text = OrbManager.Instance.GetOrbQuantity(key).ToString();
        valueToAddInput.text = string.Empty;
    }
}
