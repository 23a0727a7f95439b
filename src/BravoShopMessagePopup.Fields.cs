using UnityEngine;
using UnityEngine.UI;

public abstract partial class BravoShopMessagePopup
{
    public Text messageText;

    /// <summary>
    /// Hide the popup after the given delay, showing the message first when there is one.
    /// </summary>
    public abstract void Close(string _message, float _delay);
}
