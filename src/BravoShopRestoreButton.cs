using UnityEngine;

/// <summary>
/// Bravo shop restore purchases.
/// </summary>
public partial class BravoShopRestoreButton : MonoBehaviour
{
    #region UNITY_API
    /// <summary>
    /// Always hidden at start, so the button only appears if other code activates it.
    /// </summary>
    void Awake()
    {
    	//No need to show this in Android, only in iOS.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Register events.
    /// </summary>
    void OnEnable()
    {
        // Subscribed on enable and removed on disable, so a hidden button never handles clicks and
        // handlers never pile up.
        restoreButton.OnClickEvent += new RebornButton.SourceDelegate(Restore);
    }

    /// <summary>
    /// Unregister events.
    /// </summary>
    void OnDisable()
    {
        restoreButton.OnClickEvent -= new RebornButton.SourceDelegate(Restore);
    }
    #endregion

    #region EVENTS
    void Restore(GameObject _target)
    {
        ShopManager.Instance.RestorePurchases();
    }
    #endregion
}
