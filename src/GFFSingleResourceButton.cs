/*
 * Drives a button that either spends or grants one resource cost, depending on the mode passed to
 * Initialize. Initialize must run first, because clicks and refreshes read the cost, mode and
 * callback it stores. While enabled, the button handles clicks and resource-change events: changes
 * recolour the button, and clicks route to the add or buy path, which report back through the
 * stored callback.
 */
using Facebook.Unity;
using Reborn.TaskManaging;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Reborn;
using GameSparks.RT;
using System.Security.Cryptography;

public partial class GFFSingleResourceButton : MonoBehaviour
{
    #region Methods

    #region UNITY_EVENTS

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        // Cached here because OnEnable, which Unity runs after Awake, subscribes through it.
        uiButton = GetComponent<RebornButton>();
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnEnable()
    {
        GFFResourcesManager.Instance.OnResourcesModified += HandleOnResourcesModified;
        uiButton.OnClickEvent += OnClickTryBuy;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnClickTryBuy(GameObject _source)
    {
        if (isBuying)
            TryToBuy();
        else
            TryToAdd();
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnDisable()
    {
        // The manager may already be destroyed during teardown, so only its unsubscription is
        // guarded.
        if( GFFResourcesManager.Instance != null )
        {
            GFFResourcesManager.Instance.OnResourcesModified -= HandleOnResourcesModified;
        }
        uiButton.OnClickEvent -= OnClickTryBuy;
    }
    #endregion
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Initialize(GFFResourcesCollection _cost, string _context, Action<bool, int> _callback, bool _isBuying)
    {
        // Quantity 50 shows "50" when buying and "+50" when adding.
        if ( _isBuying )
            costLabel.text = _cost.quantity.ToString();
        else
            costLabel.text = "+" + _cost.quantity;
        resourceIcon.sprite = GFFResourcesManager.Instance.GetResourceIcon(_cost.type).sprite;
        resourceIcon.preserveAspect = true;
        cost = _cost;
        callback = _callback;
        isBuying = _isBuying;
        // Runs after cost and isBuying are set, since the refresh reads both.
        RefreshStateBasedOnResources();
        context = _context;
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void TryToAdd()
    {
        // The callback then reports success with zero hard coins.
        GFFResourcesManager.Instance.TryAdd(cost.type, cost.quantity, uiButton.transform, false, true, true);
        callback(true, 0);
    }
    
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void TryToBuy()
    {
        ResourcesCollection<ResourceTypes> diff = GFFResourcesManager.Instance.GetResourcesDiff(cost);
        List<Reborn.TaskManaging.Task<TaskTypes>> upgradeTask = TaskManager<TaskTypes>.Instance.GetActiveTasks(TaskTypes.UPGRADE);

        // An all-positive difference counts as affordable: the callback gets true and zero hard
        // coins.
        if (ResourcesCollection<ResourceTypes>.AllPositives(diff))
        {
            CallbackWrapper(true, 0);
            return;
        }

        // A hard-coin shortfall opens the gems shop with the stored context instead, and no
        // callback fires on this path.
        if (cost.type == ResourceTypes.HARD_COIN)
        {
            ShopManager.Instance.OpenShopWindows(ShopOpenModes.GEMS, context);
            return;
        }

        // Other shortfalls open the buy window with the missing amounts and active upgrade tasks;
        // its result reaches the callback along with the window's total hard cost, read when it
        // reports.
        GFFBuyHardWindow.Instance.Open("BUY_RESOURCES_SIMPLE_MESSAGE", paid => CallbackWrapper(paid, GFFBuyHardWindow.Instance.hardButton.TotalHardCost), upgradeTask, diff);
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void CallbackWrapper(bool _paid, int _hardCoins)
    {
        callback.Invoke(_paid, _hardCoins);
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void HandleOnResourcesModified(ResourceTypes _resource, int _oldQuantity, int _newQuantity, Transform _source)
    {
        RefreshStateBasedOnResources();
    }
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void RefreshStateBasedOnResources()
    {
        // Only buy mode can show cantBuyColor; add mode always shows canBuyColor.
        btnImg.color = isBuying && !GFFResourcesManager.Instance.HasEnoughResource(cost.type, cost.quantity) ? cantBuyColor : canBuyColor;
    }

    #endregion
}
