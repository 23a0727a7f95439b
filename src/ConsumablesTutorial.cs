/*
 * Guides the player through giving a consumable to a fighter: select the gladiator residence, open
 * its fighters window, pick a chosen non-hero fighter, open the consumables overlay and point at
 * the tutorial item. Init picks the fighter and grants the item, then UpdateStages runs one step
 * for each CurrentStage value from 0 to 8. Several steps advance on UI events. Building selection
 * is handled a frame later, and the fighters window's OnInitialize calls Resume. Each subscription
 * is removed at a later stage or when the player deselects the residence. ShowArrow locks the
 * overlay's scroll view and WaitForDialog unlocks it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System.Runtime.CompilerServices;

public partial class ConsumablesTutorial : CityTutorial
{
    /// <summary>
    /// When set, this item is returned to the inventory just before the closing dialog.
    /// </summary>
    private ConsumableItemData cachedRemovedConsumable;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);

        // References are cleared before the consumed check, so a consumed tutorial keeps none from
        // an earlier run.
        cachedResidence = null;
        cachedConsumable = null;
        cachedFighter = null;

        if (consumed)
            return;

        cachedResidence = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);

        // The tutorial starts only when the residence exists, has no upgrade running and some
        // non-hero fighter can use the item; that check also grants the item, so a copy is added
        // only when the tutorial starts.
        if (cachedResidence != null && !cachedResidence.IsUpgradeActive())
        {
            if (CheckIfFighterCanUseCachedConsumable())
            {
                StartTutorial();
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void UpdateStages()
    {
        // Init leaves the residence null once the tutorial is consumed, so it is looked up again
        // here whenever the city manager exists.
        if (CityManager.Instance != null && cachedResidence == null)
        {
            cachedResidence = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
        }

        switch (CurrentStage)
        {
            case 0:
                // Intro dialog.
                GFFWindow.CloseAll(null);
                ShowDialog(0);
                break;

            case 1:
                // Point at the residence and wait for it to be selected.
                CameraBehaviour.Instance.GoTo(cachedResidence.transform.position);
                GameFSM.tutorialHelper.ShowArrow3D(cachedResidence.gameObject, this, 2f, true, false);
                // Selection events arrive through SelectedBuildingHandler; stage 3 or
                // ResetToSafeState removes this subscription.
                cachedResidence.onSelectBuilding += SelectedBuildingHandler;
                break;

            case 2:
                // Residence selected, point at its fighters button.
                GameFSM.tutorialHelper.exception = null;
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.specialButton, this, 75);
                // Opening the fighters window calls Resume to move past this stage; stage 4
                // unsubscribes so later openings do not.
                CityHud.Instance.userFightersWindow.OnInitialize += Resume;
                break;

            case 3:
                // Stop listening to the residence selection.
                cachedResidence.onSelectBuilding -= SelectedBuildingHandler;
                break;

            case 4:
                // Fighters window opened, show arrow on the target fighter.
                CityHud.Instance.userFightersWindow.OnInitialize -= Resume;

                var fighters = CityHud.Instance.userFightersWindow.gladiatorsInfoArray;

                if (fighters.Count > 0)
                {
                    foreach (var fighter in fighters)
                    {
                        // Entries are matched by fighter data against the fighter chosen in Init;
                        // if none matches, no arrow is shown.
                        if (fighter.fighter.Data == cachedFighter.Data)
                        {
                            GameFSM.tutorialHelper.ShowArrowUI(fighter.btn, this, 75);
                            break;
                        }
                    }
                }
                break;

            case 5:
                // Point at the consumables button.
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.FighterWindow.fighterView.fighterView.consumablesBtn, this, 75);
                break;

            case 6:
                // Point at the tutorial consumable.
                foreach (var itemBtn in CityHud.Instance.FighterWindow.fighterView.fighterView.consumableOverlay.itemsList)
                {
                    if (itemBtn.Item.objPath.Equals(cachedConsumable.infoPrefabPath))
                    {
                        // As first sibling the button sits at the top of the list, which is where
                        // ShowArrow scrolls to.
                        itemBtn.transform.SetAsFirstSibling();

                        ShowArrow(itemBtn.btn);
                        break;
                    }
                }
                break;

            case 7:
                // Show the closing dialog after a short delay.
                GameFSM.Instance.StartCoroutine(WaitForDialog(0.1f));
                break;

            case 8:
                // Conclude.
                GFFWindow.CloseAll(null);

                EndTutorialModule();
                break;
        }
    }

    /// <summary>
    /// Work is deferred to a coroutine on GameFSM that waits for the end of the frame before
    /// reacting.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void SelectedBuildingHandler(Building _building, bool _isSelected) => GameFSM.Instance.StartCoroutine(DelayedSelectedBuildingHandler(_building, _isSelected));

    /// <summary>
    /// Looks for a non-hero fighter able to use the tutorial consumable, and grants that consumable when found.
    /// </summary>
    /// <returns>True as soon as a non-hero fighter is apt to use this consumable.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool CheckIfFighterCanUseCachedConsumable()
    {
        var result = false;
        var fighters = CityManager.Instance.GetAllFighters();

        cachedConsumable = defaultItemPrefabIfEmpty;

        foreach (var fighter in fighters)
        {
            // A null or empty string from CanBeUsed counts as usable. Heroes are skipped, and the
            // first fighter that passes is cached and one new copy of the item is added to the
            // inventory before the loop stops.
            if (fighter.Data.type != FighterTypes.HERO && string.IsNullOrEmpty(cachedConsumable.CanBeUsed(fighter)))
            {
                cachedFighter = fighter;
                result = true;

                GameFSM.gameData.AddConsumableItem(new ConsumableItemData(defaultItemPrefabIfEmpty.infoPrefabPath));
                break;
            }
        }

        return result;
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected IEnumerator DelayedSelectedBuildingHandler(Building _building, bool _isSelected)
    {
        yield return new WaitForEndOfFrame();

        // Events from other buildings are ignored; deselecting the residence sends the tutorial
        // back to pointing at it.
        if (_building == cachedResidence)
        {
            if (_isSelected)
                GameFSM.tutorialHelper.EndArrowAndResume();
            else
                ResetToSafeState();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ResetToSafeState()
    {
        // Both subscriptions are removed before stage 1 runs again, because stage 1 subscribes
        // anew and a second subscription would run the handler twice per event.
        cachedResidence.onSelectBuilding -= SelectedBuildingHandler;
        CityHud.Instance.userFightersWindow.OnInitialize -= Resume;
        CurrentStage = 1;

        UpdateStages();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowArrow(RebornButton button)
    {
        var parentRect = CityHud.Instance.FighterWindow.fighterView.fighterView.consumableOverlay.scrollRect.parent.GetComponent<ScrollRect>();
        // Scrolled to the top and locked so the player cannot scroll the arrowed button out of
        // view.
        parentRect.verticalNormalizedPosition = 1;
        parentRect.enabled = false;

        GameFSM.tutorialHelper.ShowArrowUI(button, this, 75);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator WaitForDialog(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        if (cachedRemovedConsumable != null)
            GameFSM.gameData.AddConsumableItem(cachedRemovedConsumable);

        var parentRect = CityHud.Instance.FighterWindow.fighterView.fighterView.consumableOverlay.scrollRect.parent.GetComponent<ScrollRect>();
        // Re-enables the scroll view that ShowArrow disabled in stage 6.
        parentRect.enabled = true;

        ShowDialog(1);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected bool CheckIfAnyConsumableAvailable()
    {
        var result = false;
        var availableConsumables = GameFSM.gameData.inventoryConsumable.GetAllItems();

        foreach (var item in availableConsumables)
        {
            // Only items whose definition type is not BOOSTER count, so an inventory holding only
            // boosters, or nothing, gives false.
            if (GFFConsumableItemManager.Instance.GetItemPrefabObjectData(item.objPath).GetConsumableItemDefinition().type != ConsumableType.BOOSTER)
            {
                result = true;

                break;
            }
        }

        return result;
    }
}
