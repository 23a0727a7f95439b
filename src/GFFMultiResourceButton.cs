/*
 * A purchase button that lists resource costs with icons, an optional duration, and reports
 * through a callback whether the player holds enough. Initialize or InitializeAsFree stores the
 * costs, time and callback, then lays out the icons. The layout reruns whenever the resources
 * manager reports a change, while the component is enabled. Clicking either the paid or the free
 * button goes to TryToBuy, which compares costs with held resources and hands the result to the
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Reborn.TaskManaging;

public partial class GFFMultiResourceButton : MonoBehaviour
{
    public GFFResourcesCollection[] Costs { get; private set; }
    public List<Task<TaskTypes>> ActiveTasks { get; private set; }

    #region UnityMethods

    private void OnEnable()
    {
        GFFResourcesManager.Instance.OnResourcesModified += HandleOnResourcesModified;

        buyButton.OnClickEvent += TryToBuy;
        if (buyFreeButton != null)
            buyFreeButton.OnClickEvent += TryToBuy;
    }

    private void OnDisable()
    {
        // The manager's instance is checked here, unlike in OnEnable, because OnDisable can run
        // when it no longer exists.
        if (GFFResourcesManager.Instance != null)
            GFFResourcesManager.Instance.OnResourcesModified -= HandleOnResourcesModified;

        buyButton.OnClickEvent -= TryToBuy;
        if (buyFreeButton != null)
            buyFreeButton.OnClickEvent -= TryToBuy;
    }

    #endregion

    public void Initialize(GFFResourcesCollection[] _costs ,float _seconds, Action<bool> _buyCallback, string _titleKey, List<Task<TaskTypes>> _tasks)
    {
        titleKey = _titleKey;
        buttonTitle.text = RebornLocalization.Get(titleKey);
        buttonTitle.ArabicFix();
        Costs = _costs;
        seconds = _seconds;
        // The duration label is shown only when seconds is above zero; the refresh hides it
        // otherwise.
        time.text = Reborn.TaskManaging.Task<ResourceTypes>.GetFormatedDate(_seconds);
        ActiveTasks = _tasks;
        buyCallback = _buyCallback;
        RefreshStateBasedOnResources();
    }

    public void Refresh()
    {
        RefreshStateBasedOnResources();
    }

    public void InitializeAsFree(Action<bool> _buyCallback, string _titleKey)
    {
        buttonTitle.text = RebornLocalization.Get(_titleKey);
        buttonTitle.ArabicFix();
        seconds = 0;
        ActiveTasks = null;
        buyCallback = _buyCallback;
        // Passing true keeps free mode, which the resource-change handler then preserves through
        // isFree.
        RefreshStateBasedOnResources(true);
    }

    public void TryToBuy(GameObject _source)
    {
        // With no costs, the callback always gets true, without consulting resources.
        if (Costs == null)
        {
            buyCallback(true);
            return;
        }

        ResourcesCollection<ResourceTypes>[] diff = GFFResourcesManager.Instance.GetResourcesDiff(Costs);
        // The callback receives AllPositives over the per-resource diff between held amounts and
        // Costs.
        bool purchase = ResourcesCollection<ResourceTypes>.AllPositives(diff);

        var window = GFFWindow.GetCurrentOpenedWindow();
       
        if (window != null)
        {
            EventTracker.Instance.UIInteraction("Multiresource Button Click", titleKey, window.name);
        }

        buyCallback(purchase);
    }

    private void HandleOnResourcesModified(ResourceTypes _resource, int _oldQuantity, int _newQuantity, Transform _source)
    {
        // isFree is passed back so a free button stays free after any resource change.
        RefreshStateBasedOnResources(isFree);
    }

    private void RefreshStateBasedOnResources(bool _free = false)
    {
        isFree = _free;

        if(isFree)
        {
            buyButton.gameObject.SetActive(false);
            if (buyFreeButton != null)
                buyFreeButton.gameObject.SetActive(true);
            ToggleTime(false);
            return;
        }

        buyButton.gameObject.SetActive(true);

        if (buyFreeButton!= null)
            buyFreeButton.gameObject.SetActive(false);

        int i, j;

        i = 0;

        if (Costs != null)
        {
            for (j = 0; j < Costs.Length; j++)
            {
                // Costs of zero or less are skipped unless showWithZeroQuantity is set, and only
                // shown costs advance the slot index i. For costs [gold 0, gem 5], gem fills slot
                // 0. resourceIconPairs needs at least as many slots as shown costs.
                if (Costs[j].quantity <= 0 && !showWithZeroQuantity)
                    continue;

                GFFResourcesCollection cost = Costs[j];
                GFFResourceIconPair iconPair = resourceIconPairs[i];
                iconPair.SetWithQuantityCheck(cost, GFFResourcesManager.Instance.GetResourceIcon(Costs[j].type).sprite);

                i++;
            }
        }

        // Slots past the last shown cost are hidden so stale icons from an earlier layout don't
        // remain.
        for (int k = i; k < resourceIconPairs.Length; k++)
        {
            resourceIconPairs[k].gameObject.SetActive(false);
        }


        // The background is the Image on the first slot's parent. It is hidden only when no cost
        // is shown and deactivateBgWithNoResources is set.
        if(i == 0)
        {
            if(deactivateBgWithNoResources)
                resourceIconPairs[0].transform.parent.GetComponent<Image>().enabled = false;
        }
        else
        {
            resourceIconPairs[0].transform.parent.GetComponent<Image>().enabled = true;
        }

        if (seconds <= 0)
            ToggleTime(false);
        else
            ToggleTime(true);

        if (Costs == null)
            return;

        // The hard colour applies only to a single cost of HARD_COIN. Mixed or other costs get the
        // normal colour.
        if (Costs.Length == 1 && Costs[0].type == ResourceTypes.HARD_COIN)
        {
            buyButton.Button.targetGraphic.color = hardColor;
        }
        else
        {
            buyButton.Button.targetGraphic.color = normalColor;
        }
    }

    public void Toggle(bool _toggle)
    {
        buyButton.interactable = _toggle;

        SetMaterial(_toggle);
    }

    private void SetMaterial(bool _toggle)
    {
        // GetComponentsInChildren without arguments skips inactive objects, so hidden slots keep
        // their current material.
        Image[] allImages = GetComponentsInChildren<Image>();
        for(int i = 0; i < allImages.Length; i++)
        {
            Image image = allImages[i];
            if (_toggle)
                image.material = null;
            else
                image.material = disabledMaterial;
        }
    }

    private void ToggleTime(bool _toggle)
    {
        // The time label's parent is toggled, hiding the whole timer container.
        if (time != null)
            time.transform.parent.gameObject.SetActive(_toggle);
    }
}
