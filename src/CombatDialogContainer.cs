/*
 * Shows one combat dialog line by localizing the given key into the text field.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CombatDialogContainer : MonoBehaviour
{
    public Text text;

    public void Init(string _textKey)
    {
        text.text = RebornLocalization.Get(_textKey);
        text.ArabicFix();
    }
}
