/*
 * On start, dresses the fighter either in a freshly generated random skin or in the skin stored in
 * fixedConfig. Both branches pass the item in the head slot along with the skin.
 */
using UnityEngine;
using static SkinManager;


public partial class GladitorSkinConfigForMarketing : MonoBehaviour
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Start () 
    {
        // A random SkinConfig is built only when fixedConfig is null.
        if (fixedConfig == null)
        {
            //Generate a random config skin
            SkinConfig _config = this.gameObject.GetComponent<FighterVisualAspectConfigurator>().GenerateRandomSkinConfig();

            //Apply it
            this.gameObject.GetComponent<FighterVisualAspectConfigurator>().ApplySkinConfig(_config, this.gameObject.GetComponent<FighterEquipment>().GetItem(SlotType.Head));
        }
        else
        {
            // FighterVisualAspectConfigurator and FighterEquipment must be on this GameObject, or
            // GetComponent returns null and the call throws.
            this.gameObject.GetComponent<FighterVisualAspectConfigurator>().ApplySkinConfig(fixedConfig.skinConfig, this.gameObject.GetComponent<FighterEquipment>().GetItem(SlotType.Head));
        }
	}	
}
