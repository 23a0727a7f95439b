using UnityEngine;

/// <summary>
/// Bravo shop messages. This class contains all errors and information for the shop.
/// </summary>
public abstract partial class BravoShopMessagePopup : MonoBehaviour
{
    #region PUBLIC_METHODS
    /// <summary>
    /// Opens the popup.
    /// </summary>
    public virtual void Open(string _message)
    {
        // The popup is activated before the message is set.
        gameObject.SetActive(true);
        LocalizeMessage(_message);
    }
    #endregion

    #region PROTECTED_METHODS
    /// <summary>
    /// Hide this popup.
    /// </summary>
    protected void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Localize the message.
    /// </summary>
    /// <param name="_message"></param>
    protected void LocalizeMessage(string _message)
    {
        // A null or empty key leaves whatever text was shown before.
        if (!string.IsNullOrEmpty(_message))
        {
            messageText.text = RebornLocalization.Get(_message);

            RebornLocalizationExt.ArabicFix(messageText);
        }
    }
    #endregion
}
