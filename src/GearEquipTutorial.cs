/*
 * Guides the player through putting a weapon on a gladiator. Init picks the first armory weapon
 * that some non-hero fighter can equip, and caches that item, that fighter and the residence
 * building. UpdateStages then moves arrows from the residence to its special button, then to the
 * fighter's entry, the matching hand slot and the item in the list. Building selection comes in
 * through SelectedBuildingHandler, which waits until the end of the frame and then either resumes
 * or falls back to stage 1.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public partial class GearEquipTutorial : CityTutorial
{
	/// <summary>
	/// Fighter chosen in Init. Stage 4 compares the fighters window entries against it by
	/// reference.
	/// </summary>
	FighterData cachedFighter;

	public override void Init (Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
	{
		base.Init(_savedData, _t);

		// All three caches are cleared first, so the cachedItem != null test below shows whether
		// this call found a match.
		cachedResidence = null;
		cachedItem = null;
        cachedFighter = null;

		// If the armory is empty, or holds no weapon that any non-hero fighter can equip, nothing
		// is cached and StartTutorial is not reached.
		List<EquipableItemData> l_itemList = GameFSM.gameData.armory.GetAllItems(false);
		if (!consumed && l_itemList.Count > 0){
			foreach (EquipableItemData l_item in l_itemList) {
				EquipableItemPrefab l_itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(l_item.objPath);
                // Only left-hand or right-hand weapons qualify, because stage 5 can point only at
                // those two slots.
                if (l_itemPrefab.equipmentInfo.slotType == SlotType.LeftWeapon || l_itemPrefab.equipmentInfo.slotType == SlotType.RightWeapon) {
					foreach (FighterData l_fighter in GameFSM.gameData.fighters) {
						if (l_fighter.type != FighterTypes.HERO && l_fighter.CanEquip(l_itemPrefab)) {
							cachedResidence = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
							cachedItem = l_itemPrefab;
							cachedFighter = l_fighter;
							StartTutorial(false);
							// This break leaves only the fighter loop. The check below then stops
							// the item loop, so the first qualifying item and fighter are kept.
							break;
						}
					}
                    if (cachedItem != null) break;
				}
			}
		}
    }

    protected override void UpdateStages()
    {
        switch (CurrentStage)
        {
            // Highlights the entry in the open fighter's item overlay whose objPath equals the
            // cached item's infoPrefabPath. If no entry matches, no arrow is shown.
            case 6:
                {
                    RaiseEvent(5);
                    List<FighterDetailItemSelect> l_availableItems =
                        CityHud.Instance.FighterWindow.fighterView.fighterView.itemsOverlay.itemsList;
                    if (l_availableItems.Count > 0) {
                        foreach (FighterDetailItemSelect l_equipable in l_availableItems) {
                            if (l_equipable.Item.objPath == cachedItem.infoPrefabPath) {
                                GameFSM.tutorialHelper.ShowArrowUI(l_equipable.btn, this, 75);
                                break;
                            }
                        }
                    }
                } break;
            case 4:
                {
                    // Resume was hooked in stage 2 so the tutorial advances when the fighters
                    // window initialises. It is removed here so that reopening the window later
                    // does not advance the tutorial again.
                    CityHud.Instance.userFightersWindow.OnInitialize -= Resume;
                    List<AvailableGladiatorInfo> l_availableFighters =
                        CityHud.Instance.userFightersWindow.gladiatorsInfoArray;
                    if (l_availableFighters.Count > 0) {
                        foreach (AvailableGladiatorInfo l_info in l_availableFighters) {
                            if (l_info.fighter.Data == cachedFighter) {
                                GameFSM.tutorialHelper.ShowArrowUI(l_info.btn, this, 75);
                                break;
                            }
                        }
                    }
                } break;
            case 5:
                {
                    RaiseEvent(4);
                    // The arrow target follows the slot that Init required: left weapons point at
                    // leftItem, right weapons at rightItem.
                    if (cachedItem.equipmentInfo.slotType == SlotType.LeftWeapon) {
                        GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.FighterWindow.fighterView.fighterView.leftItem.btn, this, 75);
                    }else if (cachedItem.equipmentInfo.slotType == SlotType.RightWeapon) {
                        GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.FighterWindow.fighterView.fighterView.rightItem.btn, this, 75);
                    }
                }; break;
            case 7:
                {
                    RaiseEvent(6);
                    ShowDialog(-1, true);
                }; break;
            case 8:
                {
                    RaiseEvent(7);
                    GFFWindow.CloseAll();
					EndTutorialModule(false, true);
                }; break;
            case 0:
                {
                    GFFWindow.CloseAll();
                    ShowDialog(-1, true);
                }; break;
            case 1:
                {
                    RaiseEvent(1);
                    CameraBehaviour.Instance.GoTo(cachedResidence.transform.position, 0.5f);
                    GameFSM.tutorialHelper.ShowArrow3D(cachedResidence.gameObject, this);
                    // The handler is removed in stage 3, or by ResetToSafeState before it
                    // re-enters this stage, so it stays attached only once.
                    cachedResidence.onSelectBuilding += SelectedBuildingHandler;
                }; break;
            case 2:
                {
                    RaiseEvent(2);
                    GameFSM.tutorialHelper.exception = null;
                    GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.specialButton, this, 75);
                    // Removing before adding keeps Resume subscribed only once, even if stage 2
                    // runs more than once.
                    CityHud.Instance.userFightersWindow.OnInitialize -= Resume;
                    CityHud.Instance.userFightersWindow.OnInitialize += Resume;
                }; break;
            case 3:
                {
                    RaiseEvent(3);
                    cachedResidence.onSelectBuilding -= SelectedBuildingHandler;
                }; break;
            default: break;
        }
    }

    protected void SelectedBuildingHandler(Building _building, bool _isSelected) {
        GameFSM.Instance.StartCoroutine(DelayedSelectedBuildingHandler(_building, _isSelected));
    }

    protected IEnumerator DelayedSelectedBuildingHandler(Building _building, bool _isSelected) {
        yield return new WaitForEndOfFrame();
        // Selection changes on other buildings are ignored. Selecting the residence moves past the
        // arrow, and deselecting it rewinds the tutorial.
        if (_building == cachedResidence) {
            if (_isSelected) {
                GameFSM.tutorialHelper.EndArrowAndResume();
            } else {
                ResetToSafeState();
            }
        }
    }

    /// <summary>
    /// The handler is unsubscribed first because stage 1 subscribes it again, and otherwise it
    /// would fire twice for each selection.
    /// </summary>
    void ResetToSafeState() {
        cachedResidence.onSelectBuilding -= SelectedBuildingHandler;
        CurrentStage = 1;
        UpdateStages();
    }
}
