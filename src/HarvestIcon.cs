/*
 * Shows a clickable harvest icon over one production building and keeps its look in step with that
 * building. Setup binds the building, subscribes to building, task, button and resource events,
 * and opens the icon at the building's transform. Those events mostly lead to CheckState, which
 * picks the button material and background colour. An upgrade task on the building closes the icon
 * until the task completes or is cancelled, and selecting the building hides it. A click either
 * collects the stored resources or shows a warehouse-full or warehouse-empty error.
 */
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;
using System;

/// <summary>
/// Harvest Icon
/// </summary>
public partial class HarvestIcon : GFFUIFloat
{
  private bool HasBuilding { get { return productionBuilding != null; } }

  protected override void Awake ()
  {
    base.Awake ();
  }

  void OnDestroy ()
  {
    ListenersToggle(false);
  }
  
  /// <summary>
  /// Listeners for a previously bound building are removed before it is replaced, so handlers never
  /// stay attached to two buildings. Passing null closes the icon and leaves it with no listeners.
  /// </summary>
  public void Setup (ProductionBuilding _production)
  {
    myButton = GetComponent<RebornButton>();

    if(HasBuilding)
    {
      ListenersToggle(false);
    }

    productionBuilding = _production;

    if(!HasBuilding)
    {
      Close();
      return;
    }

    // Deactivating first means Open's early return for an active floating icon cannot fire, so
    // Open always anchors the icon and runs CheckState here.
    gameObject.SetActive(false);
    Open();
    
    icon.sprite = GFFResourcesManager.Instance.GetResourceIcon(_production.resource).sprite;

    icon.preserveAspect = true;
    ListenersToggle(true);
  }

  private void CheckState()
  {
    if(!HasBuilding) return;

    // While floating over a selected building the icon keeps its current state, matching Open's
    // refusal to show in that case.
    if(floating && productionBuilding.IsSelected()) return;

    // Full warehouses take precedence over every other state. Next comes reaching the minimum
    // while no upgrade runs, then hiding under disableIfNoMinimum, and last the fallback.
    if(productionBuilding.AreWarehousesFilled())
    {
      myButton.SwitchMaterial(true);
      bkg.color = warehouseFullCol;
    }
    else
    {
      bool minReached = productionBuilding.IsMinimumCapacityReached();

      if(minReached && !buildingBeingUpgraded)
      {
        float normalized = productionBuilding.GetNormalizedStorageCapacity();

        // A normalized capacity of 1.0 or more means storage is at maximum, which gets its own
        // colour.
        if(normalized >= 1.0f)
        {
          bkg.color = maxReachedCol;
        }
        else
        {
          bkg.color = minumReachedCol;
        }

        myButton.SwitchMaterial(true);
      }
      else if(disableIfNoMinimum)
      {
        Toggle(false);  
      }
      else
      {
        // The material is enabled only above one unit: 2 stored turns it on, while 1 turns it off.
        if(productionBuilding.GetStoredResources() > 1)
        {
          myButton.SwitchMaterial(true);
        }
        else
        {
          myButton.SwitchMaterial(false);
        }
        
        bkg.color = notMinumReachedCol;
      }
    }
  }

  /// <summary>
  /// Toggle the icon for _show
  /// </summary>
  /// <param name="_show">If set to <c>true</c> show.</param>
  public void Toggle (bool _show)
  {
    if(_show)
    {
      Open();
    }
    else
    {
      Close();
    }
  }

  public override void Close ()
  {
    // Close only deactivates the object. Listeners stay attached, so later events can reopen the
    // icon.
    if(!gameObject.activeSelf) return;

    gameObject.SetActive(false);
  }

  public void Open ()
  {
    // An already visible floating icon is left where it is, while other icons re-anchor on every
    // call.
    if(gameObject.activeSelf && floating) return;

    if(productionBuilding == null) return;

    if(floating && productionBuilding.IsSelected()) return;

    // The icon is anchored to the building's transform, and CheckState then refreshes its colour
    // and material.
    Open(productionBuilding.transform);

    CheckState();
  }
  
  /// <summary>
  /// Subscriptions and removals must stay symmetric. The removal path null-checks the singletons
  /// and the button because it also runs from OnDestroy.
  /// </summary>
  private void ListenersToggle(bool _toggle)
  {
    if(_toggle)
    {
      if(productionBuilding != null)
      {
        productionBuilding.OnMaxCapacity            += HandleOnMaxCapacity;
        productionBuilding.OnMinResourcesReached    += HandleOnMinResourcesReached;
        productionBuilding.OnResourcesCollected     += HandleOnResourcesCollected;
        productionBuilding.onSelectBuilding         += OnSelectBuilding;
      }
      
      // OnTaskAdded sets buildingBeingUpgraded when an upgrade task targets this building.
      TaskManager<TaskTypes>.Instance.OnTaskAdded    += OnTaskAdded;
      TaskManager<TaskTypes>.Instance.OnTaskCancel   += OnTaskEnded;
      TaskManager<TaskTypes>.Instance.OnTaskComplete += OnTaskEnded;
      
      myButton.OnClickEvent  += HarvestIconClicked;

      GFFResourcesManager.Instance.OnResourcesModified  += HandleOnResourcesModified;
    }
    else
    {
      if(productionBuilding != null)
      {
        productionBuilding.OnMaxCapacity          -= HandleOnMaxCapacity;
        productionBuilding.OnMinResourcesReached  -= HandleOnMinResourcesReached;
        productionBuilding.OnResourcesCollected   -= HandleOnResourcesCollected;
        productionBuilding.onSelectBuilding       -= OnSelectBuilding;
      }

      if(TaskManager<TaskTypes>.Instance != null)
      {
        TaskManager<TaskTypes>.Instance.OnTaskAdded     -= OnTaskAdded;
        TaskManager<TaskTypes>.Instance.OnTaskCancel    -= OnTaskEnded;
        TaskManager<TaskTypes>.Instance.OnTaskComplete  -= OnTaskEnded;
      }
      
      if(myButton != null)
      {
        myButton.OnClickEvent  -= HarvestIconClicked;
      }

      if(GFFResourcesManager.Instance != null)
      {
        GFFResourcesManager.Instance.OnResourcesModified     -= HandleOnResourcesModified;
      }
    }
  }


  #region EVENT HANDLERS
  private void HandleOnResourcesCollected (Building _building)
  {
    if(MatchBuildings(_building))
    {
      CheckState();
    }
  }

  /// <summary>
  /// Resource changes matter here only when they concern the resource this building produces.
  /// </summary>
  private void HandleOnResourcesModified (ResourceTypes _resource, int _oldQuantity, int _newQuantity, Transform _source)
  {
    if(productionBuilding == null) return;

    if(_resource != productionBuilding.resource) return;

    CheckState();
  }
  
  private void HandleOnMinResourcesReached (Building _building)
  {
    if(MatchBuildings(_building))
    {
      // Reaching the minimum forces the icon visible, even if CheckState had hidden it through
      // disableIfNoMinimum.
      Toggle(true);
      CheckState();
    }
  }
  
  private void HandleOnMaxCapacity(Building _building)
  {
    if(MatchBuildings(_building))
    {
      CheckState();
    }
  }
  
  private void OnSelectBuilding(Building _building, bool _isSelected)
  {
    if(MatchBuildings(_building))
    {
      // Selecting the building hides the icon, and deselecting it shows it again.
      Toggle(!_isSelected);
    }
  }
  
  private void OnTaskAdded(Task<TaskTypes> _task)
  {
    // Only upgrade tasks whose target is this building are handled. All other task types return
    // without any change.
    switch(_task.type)
    {
      case(TaskTypes.UPGRADE):
      if(_task.GetTarget() != null)
      {
        if(MatchBuildings(_task.GetTarget() as Building))
        {
          // This flag keeps CheckState from showing the minimum-reached state while the upgrade
          // runs. OnTaskEnded clears it and reopens the icon.
          buildingBeingUpgraded = true;
          Close();
        }
      }
      break;
      default: return;
    }
  }
  
  private void OnTaskEnded(Task<TaskTypes>_task)
  {
    switch(_task.type)
    {
      case(TaskTypes.UPGRADE):
      if(_task.GetTarget() != null)
      {
        if(MatchBuildings(_task.GetTarget() as Building))
        {
          buildingBeingUpgraded = false;
          Open();
        }
      }
      break;
      default: return;
    }
  }
  #endregion

  private bool MatchBuildings(Building _building)
  {
    // With no building bound, nothing matches. Otherwise the target is compared with Equals.
    if(!HasBuilding) return false;

    return _building.Equals(productionBuilding);
  }

  #region BUTTON ACTIONS

  public void HarvestIconClicked (GameObject _source)
  {
    // Clicks are ignored until NextClick in unscaled time, so pausing or time scale does not
    // stretch the delay.
    if(Time.unscaledTime < NextClick) return;


    // A click is checked in order: full warehouses show an error, a reached minimum collects and
    // plays the resource sound, and fewer than one stored unit shows the empty error. Any other
    // case does nothing.
    bool limitReached = productionBuilding.IsMinimumCapacityReached();

    if(productionBuilding.AreWarehousesFilled())
    {
      // The resource's display name is looked up under "_" followed by its enum name.
      string resource         = RebornLocalization.Get("_" + productionBuilding.resource);
      string error            = RebornLocalization.Get("WAREHOUSE_FILLED_ERROR", resource);
      ErrorMessageManager.Instance.ShowError(error, true);
    }
    else if(limitReached)
    {
        productionBuilding.CollectResources("Harvest Icon");
        ResourcesOptions<ResourceTypes> resourceOption = GFFResourcesManager.Instance.GetResourceOption(productionBuilding.resource);
        SoundManager.Instance.Play2DSound(resourceOption.sound, SoundManager.SoundMangerAudiomixers.BUILDING_EVENT);
    }
    else if(productionBuilding.GetStoredResources() < 1)
    {
      string error = RebornLocalization.Get("WAREHOUSE_EMPTY_ERROR");
      ErrorMessageManager.Instance.ShowError(error, true);
    }
  }
  #endregion
}
