/*
 * Input-driven tester that respawns a gladiator clone and applies skin configurations to it. Space
 * applies a random config, and F or a left click applies fixedConfig. H cycles the helmet material
 * through helmetColorToTest. Each respawn hides originalGladiator, destroys the previous clone and
 * instantiates a fresh copy, so only one clone is kept. With enableFixedConfigAutoUpdate set, the
 * fixed config is reapplied every five frames; unused assets are unloaded every 200 frames.
 */
using UnityEngine;

public partial class SkinTester : MonoBehaviour {

	private void Update () 
	{
	    if (Input.GetKeyDown(KeyCode.Space))
        {
            ChangeRandomSkinConfig();
        }
        if (Input.GetKeyDown(KeyCode.F) || Input.GetMouseButtonDown(0))
        {
            ChangeFixedSkinConfig();
        }

        // frameCount % 5 == 1 picks frames 1, 6, 11 and so on, and each pass rebuilds the whole
        // clone.
        if (enableFixedConfigAutoUpdate && Time.frameCount % 5 == 1)
        {
            UpdateFixedConfig();
        }
        if (Time.frameCount % 200 == 1)
        {
            // Clones are created and destroyed repeatedly, and Renderer.material makes
            // per-renderer material copies, so assets no longer referenced are released
            // periodically.
            Resources.UnloadUnusedAssets();
        }

        if (Input.GetKeyDown(KeyCode.H))
	    {
	        Material helmetMat = helmet.GetComponent<Renderer>().material;
	        helmetMat.SetColor("_Color1", helmetColorToTest[lastHelmetColor].color1);
            helmetMat.SetColor("_Color2", helmetColorToTest[lastHelmetColor].color2);
            helmetMat.SetColor("_Color3", helmetColorToTest[lastHelmetColor].color3);
            helmetMat.SetColor("_Color4", helmetColorToTest[lastHelmetColor].color4);
            // The index wraps after the last entry; with three colour sets it goes 0, 1, 2, 0.
            lastHelmetColor = (lastHelmetColor+1)%(helmetColorToTest.Length);
        }
    }

    public void ChangeRandomSkinConfig()
    {
        // The template is hidden so that only the clone shows. Instantiate copies its inactive
        // state, which is why the clone is then activated explicitly.
        originalGladiator.SetActive(false);
        Destroy(currentGladiator);
        currentGladiator = Instantiate(originalGladiator, originalGladiator.transform.position, originalGladiator.transform.rotation);
        currentGladiator.SetActive(true);

        SkinManager.SkinConfig newSkinConfig = currentGladiator.GetComponent<FighterVisualAspectConfigurator>().GenerateRandomSkinConfig();
        // The equipped Head slot item is passed along with the generated config.
        currentGladiator.GetComponent<FighterVisualAspectConfigurator>().ApplySkinConfig(newSkinConfig, currentGladiator.GetComponent<FighterEquipment>().GetItem(SlotType.Head));
    }

    public void ChangeFixedSkinConfig()
    {
        UpdateFixedConfig();
    }

    private void UpdateFixedConfig()
    {
        originalGladiator.SetActive(false);
        Destroy(currentGladiator);
        currentGladiator = null;
        currentGladiator = Instantiate(originalGladiator, originalGladiator.transform.position, originalGladiator.transform.rotation);
        currentGladiator.SetActive(true);

        currentGladiator.GetComponent<FighterVisualAspectConfigurator>().ApplySkinConfig(fixedConfig.skinConfig, currentGladiator.GetComponent<FighterEquipment>().GetItem(SlotType.Head));

        SkinnedMeshRenderer[] objlist = currentGladiator.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < objlist.Length; i++)
        {
            var mr = objlist[i];
            // Only a renderer named exactly "Skin" is kept; if several match, the last one found
            // wins.
            if (mr.name == "Skin")
            {
                instantiatedSkinMaterial = mr.material;
            }
        }

        // The helmet field is optional here. The H key path in Update uses it without this check.
        if (helmet != null)
        {
            Material helmetMat = helmet.GetComponent<Renderer>().material;
            helmetMat.SetColor("_Color1", fixedConfig.skinConfig.helmetColor1);
            helmetMat.SetColor("_Color2", fixedConfig.skinConfig.helmetColor2);
            helmetMat.SetColor("_Color3", fixedConfig.skinConfig.helmetColor3);
            helmetMat.SetColor("_Color4", fixedConfig.skinConfig.helmetColor4);
        }
    }
}
