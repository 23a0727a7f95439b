/*
 * Builds one card in the hire list with name, power, rank, class icon, price and rarity stars,
 * then draws a thumbnail from an asynchronously created fighter model. The card and its info
 * button both open the fighter window in hiring mode with the computed costs. Close unhooks the
 * thumbnail and cancels the model request by the same id that SetThumbnail used.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterHireInfo : MonoBehaviour
{

    //Initialize

    public FighterHireInfo Initialize(GladiatorResidence _residence, CityFighter _fighter)
    {
        fighter = _fighter;
        btn.OnClickEvent += OnInfoTouch;
        infoBtn.OnClickEvent += OnInfoTouch;

        nameTxt.text = fighter.Data.name;
        RebornLocalizationExt.ArabicFix(nameTxt);

        powerTxt.text = fighter.GladiatorStats.GetPower().ToString();
        rankTxt.text = fighter.Data.GetCurrentRank(true).ToString();

        // CanHireFighter returns a string, and any non-empty value switches every listed image to
        // disabledMaterial. The card is still built and stays clickable.
        if (!string.IsNullOrEmpty(CityManager.Instance.CanHireFighter()))
        {
            ConfigureDisableMode();
        }

        classImg.sprite = FighterManager.Instance.GetClassSprite(fighter.Data.type);

        hiringCosts = FighterManager.Instance.GetFighterPrice(fighter.Data);
        // Price text is set only when there is exactly one cost. The icon below always reads the
        // first entry, so the cost array needs at least one element, and a HARD_COIN icon is
        // tilted -15 degrees on z.
        if (hiringCosts.Length == 1)
            priceTxt.text = hiringCosts[0].quantity.ToString();

        resourceImg.sprite = GFFResourcesManager.Instance.resourcesDefinition.GetResource(hiringCosts[0].type).sprite;
        resourceImg.transform.localEulerAngles = hiringCosts[0].type != ResourceTypes.HARD_COIN ? Vector3.zero : new Vector3(0, 0, -15);

        // Stars from index rarity+1 onward are dimmed to alpha 0.2. A rarity value of 1 with five
        // images keeps stars 0 and 1 full and dims 2, 3 and 4.
        int diff = (int)fighter.Data.rarity + 1;
        for (int i = diff; i < rarityImgs.Length; i++)
        {
            rarityImgs[i].Alpha(0.2f);
        }

        if (this.gameObject.activeInHierarchy)
            SetThumbnail();
        thumbnail.onShow += SetThumbnail;

        return this;
    }

    //Close

    public void Close()
    {
        thumbnail.onShow -= SetThumbnail;
        // The manager instance is checked first, so Close can still run when no manager instance
        // exists.
        if(FighterManager.Instance != null)
            FighterManager.Instance.RemoveAsyncRequest(GetAsyncId());
    }

    //SetThumbnail

    private void SetThumbnail()
    {

        // Once the model is ready, the snapshot is stored under the fighter id with a model id of
        // visualPrefab plus "_FULL". The request is keyed by GetAsyncId so that Close can cancel
        // it.
        FighterManager.Instance.InstantiateAsyncFighter(GetAsyncId(), fighter.Data, true, false, (GameObject go, FighterData data) => {

            string modelId = data.visualPrefab + "_FULL";
            thumbnail.TakeSnapshot(fighter.Data.id, go, modelId);

        }, null, new FIGHTER_PREFABS[] { FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY });
    }


    //Async ID

    private string GetAsyncId()
    {
        return fighter.Data.id + "_HIRE_FIGHTER";
    }

    //OnInfoTouch

    private void OnInfoTouch(GameObject _source)
    {
        CityHud.Instance.FighterWindow.OpenWithHiringFighter(fighter, hiringCosts);
    }

    //GladiatorHired

    private void GladiatorHired(bool _hired)
    {
    }

    //DisableImages

    private void ConfigureDisableMode()
    {
        foreach (Image img in imagesToDisable)
        {
            img.material = disabledMaterial;
        }
    }
}
