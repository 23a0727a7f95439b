/*
 * Developer panel that lists fighter class unlock groups and lets pending hard coin savings be
 * claimed. Button handlers are bound only while it is enabled, and Open refreshes the view.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class DeveloperUnlockClassesPanel : MonoBehaviour
{
    public void OnEnable()
    {
        close.OnClickEvent += Close;
        getSavings.OnClickEvent += GetSavings;
    }

    public void OnDisable()
    {
        close.OnClickEvent -= Close;
        getSavings.OnClickEvent -= GetSavings;
    }

    public void Open()
    {
        gameObject.SetActive(true);
        // The claim button appears only when savings are above zero.
        getSavings.gameObject.SetActive(HardCoinsSavingsController.Instance.GetSavings() > 0);
        savingsQuantity.text = HardCoinsSavingsController.Instance.GetSavings().ToString();
        SetUnlockGladiatorsState();
    }

    private void SetUnlockGladiatorsState()
    {
        var unlocksGroups = fighterTypesUnlocks.GetUnlocksGroups();
        // This relies on unlocks holding at least as many entries as there are groups.
        for (int i = 0; i < unlocksGroups.Length; i++)
        {
            unlocks[i].Initialize(fighterTypesUnlocks, unlocksGroups[i]);
        }
    }

    public void Close(GameObject _source)
    {
        gameObject.SetActive(false);
    }

    public void GetSavings(GameObject _savings)
    {
        RewardsRegistry savingsReward = HardCoinsSavingsController.Instance.GetSavingsRegistry();
        HardCoinsSavingsController.Instance.ConsumeTheHardCoinsSavings();
        GameFSM.gameData.StorePendingReward(savingsReward);
        // Reopening refreshes the count and the claim button after the savings are consumed.
        Open();
    }
}
