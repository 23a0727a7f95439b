using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a title and the guaranteed rewards of a match stage, one item scroll for each reward.
/// </summary>
public class GuaranteeRewardsModule : MonoBehaviour
{
    public Text moduleTitle;

    public GameOfferItemsScroll itemsPrefab;

    public Transform itemsParent;

    private List<GameOfferItemsScroll> items = new List<GameOfferItemsScroll>();

    public void SetGuaranteeItems(string _titleKey, ChestReward.ChestRewardInfo[] _rewards)
    {
        moduleTitle.text = RebornLocalization.Get(_titleKey);

        for (int i = 0; i < items.Count; i++)
        {
            items[i].Close();
            Destroy(items[i].gameObject);
        }
        items.Clear();

        for (int i = 0; i < _rewards.Length; i++)
        {
            GameOfferItemsScroll item = Instantiate(itemsPrefab, itemsParent != null ? itemsParent : transform, false);
            item.Initialize(_rewards[i]);
            items.Add(item);
        }
    }
}
