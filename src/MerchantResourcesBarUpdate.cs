/*
 * Refreshes one resource bar's icon and amount from the resource manager, loading the pack icon
 * from its Resources path when packSprite is set.
 */
using UnityEngine;
using UnityEngine.UI;


public partial class MerchantResourcesBarUpdate : MonoBehaviour
{
    public void UpdateResourceValues()
    {

        if (packSprite)
        {
            string iconPath = GFFResourcesManager.Instance.GetResourceIcon(type).pathToIconPackTexture;
            icon.sprite = Resources.Load<Sprite>(iconPath);
        }
        else
            icon.sprite = GFFResourcesManager.Instance.GetResourceIcon(type).sprite;

        // Hard coins show the bare amount and other resources get a prefix, so 5 tokens read "x
        // 5".
        if (type != ResourceTypes.HARD_COIN)
            value.text = string.Format("x {0}", GFFResourcesManager.Instance.GetResource(type).ToString());
        else
            value.text = string.Format("{0}", GFFResourcesManager.Instance.GetResource(type).ToString());
        
    }
}
