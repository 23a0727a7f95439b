/*
 * Modal window that shows the resources a player lacks and offers to cover them with hard coins.
 * There are three Open overloads: a list of shortages tied to running tasks, a single shortage, or
 * a fixed coin cost with icons and amounts. Each overload builds icon pairs from a hidden template
 * and sets up hardButton with BuyCallbackWrapper. A successful purchase adds the missing amounts,
 * closes the window and then calls buyCallback(true). Close tears down the icons, resources and
 * subscriptions and reports a non-payment as false. The task-aware overload also listens to
 * TaskManager, and reopens itself when one of its tasks finishes so the prices are recalculated.
 */
using System;
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFBuyHardWindow : GFFWindow
{
    #region Events
    public event Action<bool> OnYesNoEvent;
    #endregion

    #region Properties
    /// <summary>
    /// Picks the window that belongs to the active HUD: the city one if the city root is active,
    /// else the map one, else the instance registered in Awake.
    /// </summary>
    public static GFFBuyHardWindow Instance
    {
        get
        {
            if (CityHud.Instance != null && CityHud.Instance.transform.root.gameObject.activeSelf) //city view
                return CityHud.Instance.buyHardWindow;
            else if (MapHud.Instance != null &&  MapHud.Instance.transform.root.gameObject.activeSelf) //map view
                return MapHud.Instance.buyHardWindow;
    
            return m_instance; //other cases
        }
        private set { m_instance = value; }
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void Open(string _messageKey, Action<bool> _buyCallback, List<Task<TaskTypes>> _activeTasks, params ResourcesCollection<ResourceTypes>[] _neededResources)
    {
        base.Open();

        hardButton.buyHardButton.OnClickEvent += HardButton_buyHardButton_OnClickEvent;

        // Reset here so a reopen triggered by HandleOnTaskComplete, which set it to true, does not
        // keep suppressing the false callback.
        skipCallingCallback = false;

        messageKey = _messageKey;
        activeTasks = _activeTasks;
        buyCallback = _buyCallback;
        messageTxt.text = RebornLocalization.Get(_messageKey);
        messageTxt.ArabicFix();
        for (int i = 0; i < _neededResources.Length; i++)
        {
            ResourcesOptions<ResourceTypes> optionRequired = GFFResourcesManager.Instance.GetResourceOption(_neededResources[i].type);
            // A negative quantity marks a shortage; if any shortage is in a resource that cannot
            // be converted, the window closes at once and shows an error naming that resource.
            if (!optionRequired.isConvertible && _neededResources[i].quantity < 0)
            {
                paid = false;
                Close(false);
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_NOT_ENOUGH_RESOURCES_AND_CANT_CHAGE_FOR_HARD_COINS", RebornLocalization.Get(string.Format("_{0}", optionRequired.type.ToString()).ToUpper())), true);
                return;
            }
        }


        ResourcesCollection<ResourceTypes>.CleanPositives(_neededResources);

        foreach (ResourcesCollection<ResourceTypes> resource in _neededResources)
        {
            this.neededResources.Add(resource);
            CreateResourcePair(resource);
        }
        // The reference pair only serves as a template for the clones, so it is hidden once they
        // exist.
        referenceIconQuantityPair.gameObject.SetActive(false);

        hardButton.Initialize(0f,string.Empty, "Needed Resources Window", BuyCallbackWrapper, _activeTasks, _neededResources);

        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
            TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnTaskComplete;
        }

        paid = false;

        // When nothing has to be bought, the purchase goes through at once: the resources are
        // added, the window closes and buyCallback receives true.
        if (hardButton.TotalHardCost == 0)
        {
            BuyCallbackWrapper(true);
        }
    }

    private void HardButton_buyHardButton_OnClickEvent(GameObject _source)
    {
        this.Close(true); //close window with animation as buyCallback may open another window
    }

    void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        if (activeTasks != null && activeTasks.Contains(_task))//This Event might trigger when the Window has already been closed
        {
            //If window is open, it has to be closed and opened to refresh prices
            skipCallingCallback = true; //avoid callback being called on Rush time by ResourcesSellButton. This is necessary, evon if all necessary resources have been collected with the time passed, to avoid the task to be completed also both on Rush and Collect
            // Close clears neededResources, so the list is copied before Close runs and passed
            // back in.
            ResourcesCollection<ResourceTypes>[] resourcesToReopen = neededResources.ToArray();
            Close(false);
            // Reopening subscribes the click and task handlers again, because Close removed them.
            Open(messageKey, buyCallback, activeTasks, resourcesToReopen);
        }
    }

    public void Open(string _messageKey, Action<bool> _buyCallback, ResourcesCollection<ResourceTypes> _neededResources)
    {
        base.Open();

        messageTxt.text = RebornLocalization.Get(_messageKey);
        messageTxt.ArabicFix();

        buyCallback = _buyCallback;

        ResourcesOptions<ResourceTypes> optionRequired = GFFResourcesManager.Instance.GetResourceOption(_neededResources.type);
        // This overload rejects any resource that cannot be converted, whatever its quantity.
        if (!optionRequired.isConvertible)
        {
            paid = false;
            Close(false);
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_NOT_ENOUGH_RESOURCES_AND_CANT_CHAGE_FOR_HARD_COINS", string.Format("_{0}", optionRequired.type.ToString()).ToUpper()), true);
            return;
        }

        ResourcesCollection<ResourceTypes>.CleanPositives(_neededResources);

        this.neededResources.Add(_neededResources);

        CreateResourcePair(_neededResources);
        referenceIconQuantityPair.gameObject.SetActive(false);

        hardButton.Initialize(string.Empty, "Needed Resources Window", BuyCallbackWrapper, _neededResources);

        paid = false;
    }

	public void Open(string messageKey, Action<bool> callback, int hardCoinCost, Sprite[] sprites, int[] amounts)
	{
        base.Open();

        messageTxt.text = RebornLocalization.Get(messageKey);
        messageTxt.ArabicFix();

        buyCallback = callback;

        for (int i = 0; i < sprites.Length; i++)
        {
			// Sprites with no matching amount, or with an amount of zero or less, are skipped; for
			// example, 3 sprites and amounts {5, 0} give a single pair.
			if(i < amounts.Length && amounts[i] > 0)
			{
            	CreateResourcePair(amounts[i], sprites[i]);
			}
        }
        referenceIconQuantityPair.gameObject.SetActive(false);

        hardButton.Initialize(string.Empty, "Needed Resources Window", BuyCallbackWrapper, hardCoinCost);

        paid = false;
	}

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);

        // Unsubscribing a handler that was never added does nothing in C#, so this is fine after
        // overloads that do not subscribe.
        hardButton.buyHardButton.OnClickEvent -= HardButton_buyHardButton_OnClickEvent;
        foreach (GFFResourceIconPair pair in createdPairs)
        {
            Destroy(pair.gameObject);
        }
        createdPairs = new List<GFFResourceIconPair>();

        neededResources = new List<ResourcesCollection<ResourceTypes>>();

        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
            TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTaskComplete;
        }

        // Reports a cancel or failure to the caller, unless the close is part of a task-driven
        // reopen.
        if (paid == false && skipCallingCallback == false)
        {
            buyCallback?.Invoke(false);
        }

        // Fired on every close with the final paid state, then cleared, so subscribers hear about
        // only one close.
        OnYesNoEvent?.Invoke(paid);
        OnYesNoEvent = null;

    }

    void CreateResourcePair(ResourcesCollection<ResourceTypes> _resource)
    {
        // Zero quantities get no icon.
        if (_resource.quantity != 0)
        {
            GFFResourceIconPair iconPair = Instantiate<GFFResourceIconPair>(referenceIconQuantityPair);
            iconPair.transform.SetParent(referenceIconQuantityPair.transform.parent, false);
            iconPair.SetResource(_resource, GFFResourcesManager.Instance.GetResourceIcon(_resource.type).sprite);
            createdPairs.Add(iconPair);
        }
    }

    void CreateResourcePair(int amount, Sprite sprite)
    {
        if(amount > 0)
        {
            GFFResourceIconPair iconPair = Instantiate<GFFResourceIconPair>(referenceIconQuantityPair);
            iconPair.transform.SetParent(referenceIconQuantityPair.transform.parent, false);
            iconPair.Set(amount, sprite);
            createdPairs.Add(iconPair);
        }
    }

    private void BuyCallbackWrapper(bool _bool)
	{
		// Set before Close so that Close sees the purchase and does not fire the false callback.
		paid = _bool;

		if (paid && neededResources != null)
		{
			foreach (ResourcesCollection<ResourceTypes> resource in neededResources)
			{
				// The paid resources are added as positive amounts.
				GFFResourcesManager.Instance.TryAdd(resource.type, Math.Abs(resource.quantity));
			}
		}

		// The window closes before the callback because the callback may open another window.
		// When nothing was paid, Close already fires the false callback, so it is invoked here only on success.
		Close();
		if (paid)
			buyCallback(_bool);
	}
}
