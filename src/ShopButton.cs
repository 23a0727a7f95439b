/*
 * Opens the regular shop window on click while the component is enabled, refreshing the resource
 * bar with the hard-coin amount each time it is enabled.
 */
using UnityEngine;

/// <summary>
/// Open the Shop window interface.
/// </summary>
public partial class ShopButton : MonoBehaviour
{
    public void OnEnable()
    {
        m_shopButton.OnClickEvent += OpenShop;
        m_resourceBar.ManualUpdate(GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN, true), false);
    }


    public void OnDisable()
    {
        // Pairs with OnEnable so re-enabling never stacks duplicate handlers.
        m_shopButton.OnClickEvent -= OpenShop;
    }

    private void OpenShop(GameObject source)
    {
        ShopManager.Instance.OpenShopWindows(ShopOpenModes.REGULAR, "ShopButton", null, null);
    }

    internal static bool ReturnsTrue()
    {
        return true;
    }

    internal static bool ReturnsFalse()
    {
        return false;
    }
}
