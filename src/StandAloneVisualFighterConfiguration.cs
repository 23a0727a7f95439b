/*
 * On Start, applies a skin config to this fighter: fixedConfig if it is assigned, otherwise one
 * generated at random by FighterVisualAspectConfigurator. Either way, the Head slot item is passed
 * along. The same config's four helmet colours are then written to the materials of matching child
 * renderers.
 */
using UnityEngine;

public partial class StandAloneVisualFighterConfiguration : MonoBehaviour {
    public SkinConfigScriptableObject fixedConfig;

    private void Start()
    {
        UpdateFixedConfig();
    }

    private void UpdateFixedConfig()
    {

        if (fixedConfig != null)
        {
            base.GetComponent<FighterVisualAspectConfigurator>().ApplySkinConfig(fixedConfig.skinConfig, base.GetComponent<FighterEquipment>().GetItem(SlotType.Head));
            CheckForHelemtTint(fixedConfig.skinConfig);

        }
        else
        {
            SkinManager.SkinConfig newSkinConfig = base.GetComponent<FighterVisualAspectConfigurator>().GenerateRandomSkinConfig();
            base.GetComponent<FighterVisualAspectConfigurator>().ApplySkinConfig(newSkinConfig, base.GetComponent<FighterEquipment>().GetItem(SlotType.Head));
            CheckForHelemtTint(newSkinConfig);
        }
    }

    /// <summary>
    /// GetComponentsInChildren includes this object itself. The name test matches "Helmet" or
    /// "helmet" anywhere in a name but not other casings such as "HELMET".
    /// </summary>
    private void CheckForHelemtTint(SkinManager.SkinConfig _skinconfig)
    {
        //Cherche le meshRenderer de l'objet "helmet"
        Transform[] children = this.GetComponentsInChildren<Transform>();
        for (int i = 0; i < children.Length; ++i)
        {
            var child = children[i];
            if (child.name.Contains("Helmet") || child.name.Contains("helmet"))
            {
                // Matching transforms without a Renderer are skipped.
                var meshRenderer = child.gameObject.GetComponent<Renderer>();
                if (meshRenderer != null)
                {
                    // Renderer.material returns this renderer's own material instance, so other
                    // renderers sharing the original material keep their colours.
                    var helmetMat = meshRenderer.material;
                    helmetMat.SetColor("_Color1", _skinconfig.helmetColor1);
                    helmetMat.SetColor("_Color2", _skinconfig.helmetColor2);
                    helmetMat.SetColor("_Color3", _skinconfig.helmetColor3);
                    helmetMat.SetColor("_Color4", _skinconfig.helmetColor4);
                }
            }
        }
    }
}
