/*
 * Initializes each chest button and refreshes each resource bar in the column, and forwards window
 * closing so each button drops its click handler.
 */
using UnityEngine;

public partial class MerchantChestColumn : MonoBehaviour
{       
    public void Initialize()
    {
		int i;
        for (i = 0; i < chestButtons.Count; ++i)
            chestButtons[i].Initialize();
        for (i = 0; i < resources.Count; ++i)
            resources[i].UpdateResourceValues();
    }

    public void OnCloseWindow()
    {

        for (int i = 0; i < chestButtons.Count; ++i)
            chestButtons[i].OnCloseWindow();
    }
}
