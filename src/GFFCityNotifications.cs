/*
 * Keeps a row of city notification badges up to date: armory overflow, better equipment, injured
 * fighters, fighters ready to level up, pending rewards and gift rewards. Awake hooks the scene
 * events. When a scene starts for the current user, every badge is recounted and handlers are
 * attached to armory, forge, fighter, task, reward and button events. For any other user the
 * badges are hidden instead. OnSceneExit detaches the handlers. The static
 * GFFEquipableItemManager.volatileItems list is shared: the clear methods remove entries from it
 * and UpdateWeaponNotifications counts it, while fighterToEquip and onlyHeroes carry choices from
 * the counting passes into the button handlers.
 */
using System.Collections.Generic;
using System.Linq;
using Reborn.TaskManaging;
using UnityEngine;

public partial class GFFCityNotifications : MonoBehaviour {
    #region Unity Methods
    private void Awake()
    {
        // The handlers are attached in Awake so they are already in place when the scene start
        // fires, and OnDestroy removes them so the static GameFSM events stop pointing at this
        // component.
        GameFSM.SceneInitialized += SubscribeToEvents;
        GameFSM.SceneExit += OnSceneExit;
    }

    private void OnDestroy()
    {
        GameFSM.SceneInitialized -= SubscribeToEvents;
        GameFSM.SceneExit -= OnSceneExit;
    }

    #endregion

    #region Event Subscription
    private void SubscribeToEvents(UserInfo _userInfo)
    {
        // Returning here means nothing is subscribed when no CityManager exists, so outside a city
        // none of the handlers below run.
        if (CityManager.Instance == null) return;

        // Re-Add the events if the user it's the current user
        if(_userInfo.GetUserId() == GameFSM.userSaveGame.user.GetUserId())
        {
            // Every badge is recounted before any handler is attached, so the badges match the
            // current state even if no event fires afterwards.
            UpdateArmoryNotifications();
            UpdateGladiatorLevelNotification();
            UpdateWeaponNotifications();
            UpdateInfirmaryNotifications(null, 0f);
            UpdatePendingRewards(false);

            // Each subscription here has a matching -= in OnSceneExit. Since += adds a delegate
            // again each time it runs, any line added here needs its pair there.
            TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleTaskAdded;
            TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleTaskComplete;
            GameFSM.gameData.armory.OnItemAdded += UpdateArmoryNotifications;
            GameFSM.gameData.armory.OnItemRemoved += UpdateArmoryNotifications;
            // OnItemRemoved gets two handlers: one recounts the armory and weapon badges, the
            // other drops the removed item from the volatile list.
            GameFSM.gameData.armory.OnItemRemoved += WeaponNotifications_ItemRemoved;
            Forge.OnItemForged += Forge_OnItemForged;
            FighterManager.Instance.OnFighterExpEvent += UpdateGladiatorLevelNotification;
            FighterManager.Instance.OnFighterDamageEvent += UpdateInfirmaryNotifications;

            // Get the weapons Notification by clearing the volatile weapon list every time an armory opens or a secondary item is viewed
            CityHud.Instance.armoryWindow.OnArmoryOpen += ClearVolatileArmory;
            FighterDetailItemsOverlay.OnWeaponsViewed += ClearVolatileWeapons;
            
            GameFSM.gameData.OnPendingRewardsModified += UpdatePendingRewards;
            CityManager.Instance.OnGladiatorSold += CityManager_Instance_OnGladiatorSold;

            // Subscribe to events.
            armory.button.OnClickEvent += OpenArmory;
            level.button.OnClickEvent += OpenGladiatorsLevel;
            weapon.button.OnClickEvent += OpenGladiatorsEquipment;
            infirmary.button.OnClickEvent += OpenInfirmary;
            pendingRewards.button.OnClickEvent += OpenRewardsWindow;
            pendingGiftRewards.button.OnClickEvent += OpenGiftRewardsWindow;
        }
        else
        {
            // A different user leaves every badge hidden with "!" as its text, and no handlers are
            // attached. The Unity bool checks skip badges that are unassigned or destroyed.
            if(weapon) // Only initialized the weapons notification in case the user has changed without leaving the city
                weapon.Initialize(false, "!");

            // Prevent HAH
            if(infirmary)infirmary.Initialize(false, "!");
            if(level)level.Initialize(false, "!");
            if(armory)armory.Initialize(false, "!");
            if(pendingRewards)pendingRewards.Initialize(false, "!");
            if(pendingGiftRewards) pendingGiftRewards.Initialize(false, "!");
        }
    }
    #endregion
    
    #region Event Unsubscription
    /// <summary>
    /// Armory, reward and Forge handlers are removed without checks, while the singleton removals
    /// are guarded because those instances may already be gone when the scene exits.
    /// </summary>
    private void OnSceneExit()
    {
        GameFSM.gameData.armory.OnItemAdded -= UpdateArmoryNotifications;
        GameFSM.gameData.armory.OnItemRemoved -= UpdateArmoryNotifications;
        GameFSM.gameData.armory.OnItemRemoved -= WeaponNotifications_ItemRemoved; //Clear volatile Item
        GameFSM.gameData.OnPendingRewardsModified -= UpdatePendingRewards;

        Forge.OnItemForged -= Forge_OnItemForged;

        if (FighterManager.Instance != null)
        {
            FighterManager.Instance.OnFighterExpEvent -= UpdateGladiatorLevelNotification;
            FighterManager.Instance.OnFighterDamageEvent -= UpdateInfirmaryNotifications;
        }

        if (CityHud.Instance != null)
        {
            CityHud.Instance.armoryWindow.OnArmoryOpen -= ClearVolatileArmory;
            // The static OnWeaponsViewed handler is removed only inside the CityHud check, the
            // same pairing used when it was added.
            FighterDetailItemsOverlay.OnWeaponsViewed -= ClearVolatileWeapons;
        }

        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleTaskAdded;
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleTaskComplete;
        }

        if (CityManager.Instance != null)
            CityManager.Instance.OnGladiatorSold -= CityManager_Instance_OnGladiatorSold;

        armory.button.OnClickEvent -= OpenArmory;
        level.button.OnClickEvent -= OpenGladiatorsLevel;
        weapon.button.OnClickEvent -= OpenGladiatorsEquipment;
        infirmary.button.OnClickEvent -= OpenInfirmary;
        pendingRewards.button.OnClickEvent -= OpenRewardsWindow;
        pendingGiftRewards.button.OnClickEvent -= OpenGiftRewardsWindow;
    }
    #endregion
    
    #region Clear Volatile Methods
    public void ClearVolatileArmory()
    {
        // Empties the whole volatile list, whatever the item types, and doesn't recount the weapon
        // badge itself.
        GFFEquipableItemManager.volatileItems.Clear();
    }

    /// <summary>
    /// The list is filtered only when type passes IsWeaponUtilOrHelmet. Otherwise it is left as is,
    /// but the weapon badge is still recounted.
    /// </summary>
    public void ClearVolatileWeapons(EquipableType type = EquipableType.NONE)
    {
        // Removes every volatile item whose prefab's equipment type equals type, looking up the
        // prefab once for each item.
        if(GFFEquipableItemManager.IsWeaponUtilOrHelmet(type))
            GFFEquipableItemManager.volatileItems.RemoveAll(x => type == GFFEquipableItemManager.Instance.GetItemPrefabObjectData(x.objPath).equipmentInfo.type);
        
        UpdateWeaponNotifications();
    }

    /// <summary>
    /// Takes out only the listed items whose prefab type passes IsWeaponUtilOrHelmet, one
    /// List.Remove call each. The weapon badge is not recounted here.
    /// </summary>
    public void ClearVolatileWeaponsList(List<EquipableItemData> _itemsList)
    {
        foreach (var item in _itemsList)
        {
            var type = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath).equipmentInfo.type;
            var isWeapon = GFFEquipableItemManager.IsWeaponUtilOrHelmet(type);
            if (isWeapon)
            {
                GFFEquipableItemManager.volatileItems.Remove(item);
            }
        }
    }

    /// <summary>
    /// A null item returns at once. Otherwise only an item of a weapon, utility or helmet type is
    /// taken from the list.
    /// </summary>
    public void ClearVolatileWeapon(GenericItemData _item)
    {
        if (_item == null) return;
        
        var type = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath).equipmentInfo.type;
        var isWeapon = GFFEquipableItemManager.IsWeaponUtilOrHelmet(type);
        if (isWeapon)
        {
            GFFEquipableItemManager.volatileItems.Remove(_item);
        }
    }
    #endregion
    
    #region Event Handlers
    /// <summary>
    /// Both counts skip fighters in a LEVELING_UP task, so a new leveling task changes the level
    /// badge and the infirmary badge. A HEALING task changes only the infirmary badge.
    /// </summary>
    void HandleTaskAdded(Task<TaskTypes> _task) {
        if(_task.type == TaskTypes.HEALING) {
            // Update the infirmary notification when needed.
            UpdateInfirmaryNotifications();
        } else if(_task.type == TaskTypes.LEVELING_UP) {
            UpdateGladiatorLevelNotification();
            UpdateInfirmaryNotifications();
        }
    }

    /// <summary>
    /// Only a finished leveling task triggers a recount here.
    /// </summary>
    void HandleTaskComplete (Task<TaskTypes> _task) {
        if (_task.type == TaskTypes.LEVELING_UP)
            UpdateGladiatorLevelNotification ();
    }

    /// <summary>
    /// A sold fighter can change all three fighter-based counts, so each one is recomputed.
    /// </summary>
    void CityManager_Instance_OnGladiatorSold(FighterData _fighter)
    {
        UpdateWeaponNotifications();
        UpdateInfirmaryNotifications();
        UpdateGladiatorLevelNotification();
    }
    #endregion
    
    #region Volatile Clearances
    /// <summary>
    /// A null slot is ignored. Otherwise the slot's item is passed on, and a null item is caught in
    /// ClearVolatileWeapon.
    /// </summary>
    private void WeaponNotifications_ItemRemoved(ItemSlot<EquipableItemData> _item)
    {
        if (_item != null)
        {
            ClearVolatileWeapon(_item.itemData);
        }
    }

    /// <summary>
    /// Only the secondary items passed with the forge event leave the volatile list. The forged
    /// item itself is left alone.
    /// </summary>
    private void Forge_OnItemForged(EquipableItemData _item, List<EquipableItemData> _secondaryItems)
    {
        ClearVolatileWeaponsList(_secondaryItems);
    }
    #endregion

    #region Accessable Methods
    /// <summary>
    /// Opens the armory window only if the armory building exists with a level above 0. Otherwise a
    /// localized error is shown.
    /// </summary>
    public void OpenArmory(GameObject _sender)
    {
        EventTracker.Instance.UIInteraction("Button", "Armory", "Notification");
        var armory = CityManager.Instance.FindBuilding(UniqueBuildingTypes.ARMORY);
        if (armory != null && armory.GetLevel() > 0)
        {
            CityHud.Instance.armoryWindow.Open(armory);
        }
        else
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_BUILD_ARMORY"));
        }
    }
    
    /// <summary>
    /// onlyHeroes stays true unless some fighter that can level up or promote is neither a hero nor
    /// already in a leveling task. For example, a hero ready to level and a gladiator already
    /// leveling leave it true, so the heroes residence opens.
    /// </summary>
    public void OpenGladiatorsLevel(GameObject _sender)
    {
        onlyHeroes = true;
        foreach (var cityFighter in CityManager.Instance.fighterEntities)
        {
            if (cityFighter.Data.CanLevelUp() || cityFighter.Data.CanPromote())
            {
                if (TaskManager<TaskTypes>.Instance.HasTaskType(cityFighter, TaskTypes.LEVELING_UP) || cityFighter.Data.type == FighterTypes.HERO) continue;
                else
                {
                    onlyHeroes = false;
                    break;
                }
            }
        }

        OpenGladiators(_sender);
    }

    /// <summary>
    /// Reads onlyHeroes, so each caller sets it right before this call. Either branch needs its
    /// building at level above 0, or it shows the residence error.
    /// </summary>
    private void OpenGladiators(GameObject _sender)
    {
        if (onlyHeroes)
        {
            EventTracker.Instance.UIInteraction("Button", "HeroesResidence", "Notification");
            var heroResidenceBuilding = CityManager.Instance.FindBuilding(UniqueBuildingTypes.HEROES_RESIDENCE);
            if (heroResidenceBuilding != null  && heroResidenceBuilding.GetLevel() > 0)
            {
                CityHud.Instance.heroesResidenceWindow.Open();
                return;
            }
            else
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_BUILD_RESIDENCE"));
                return;
            }
        }
        else
        {
            EventTracker.Instance.UIInteraction("Button", "GladiatorResidence", "Notification");
            var building = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
            if (building != null && building.GetLevel() > 0)
            {
                CityHud.Instance.userFightersWindow.Open(building, null, "Notification Button");
                return;
            }
            else
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_BUILD_RESIDENCE"));
                return;
            }
        }
    }
    
    /// <summary>
    /// The building is looked up again inside the Open call, so it is found twice.
    /// </summary>
    public void OpenInfirmary(GameObject _sender)
    {
        EventTracker.Instance.UIInteraction("Button", "Infirmary", "Notification");
        var infirmaryBuilding = CityManager.Instance.FindBuilding(UniqueBuildingTypes.INFIRMARY);
        if (infirmaryBuilding != null && infirmaryBuilding.GetLevel() > 0)
            CityHud.Instance.infirmaryWindow.Open(CityManager.Instance.FindBuilding(UniqueBuildingTypes.INFIRMARY), null, "Notification Button");
        else
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_BUILD_INFIRMARY"));
        }
    }
    
    /// <summary>
    /// fighterToEquip is non-null only while UpdateWeaponNotifications has tied every better item
    /// to one fighter. In that case that fighter's window opens directly.
    /// </summary>
    public void OpenGladiatorsEquipment(GameObject _sender)
    {
        EventTracker.Instance.UIInteraction("Button", "BetterEquipment", "Notification");
        if (fighterToEquip != null)
        {
            CityHud.Instance.FighterWindow.OpenWithOwnedFighter(CityManager.Instance.GetEntity(fighterToEquip.id) as CityFighter);
            return;
        }
        
        // With no single target, the heroes residence opens only when every fighter entity is a
        // hero. That includes the case where there are no fighters, since the loop then never
        // clears the flag.
        onlyHeroes = true;
        foreach (var cityFighter in CityManager.Instance.fighterEntities)
        {
            if (cityFighter.Data.type == FighterTypes.HERO) continue;
            else
            {
                onlyHeroes = false;
                break;
            }
        }

        OpenGladiators(_sender);
    }

    private void OpenRewardsWindow(GameObject _source)
    {
        EventTracker.Instance.UIInteraction("Button", "ClaimRewards", "Notification");

        // Passing false selects the ordinary pending rewards and true selects the gift rewards,
        // matching the two badges.
        var pendingReward = GameFSM.gameData.GetFirstPendingReward(false);
        CityHud.Instance.OpenPendingRewardsWindow(pendingReward);
    }
    
    private void OpenGiftRewardsWindow(GameObject _source)
    {
        EventTracker.Instance.UIInteraction("Button", "ClaimGiftRewards", "Notification");

        var pendingReward = GameFSM.gameData.GetFirstPendingReward(true);
        CityHud.Instance.OpenPendingGiftsRewardsWindow(pendingReward);
    }
    #endregion

    #region Update Methods
    /// <summary>
    /// The parameter isn't read and only matches the armory item events. The badge number is the
    /// overflow item count, and the weapon badge is recounted because armory changes can affect it
    /// too.
    /// </summary>
    public void UpdateArmoryNotifications(ItemSlot<EquipableItemData> _item = null)
    {
        int overflowAmount = GameFSM.gameData.armory.GetAllOverflowItems().Count;
        if (armory)
            armory.Initialize(overflowAmount > 0, overflowAmount.ToString());
        UpdateWeaponNotifications();
    }

    /// <summary>
    /// Counts the volatile items that would improve at least one fighter, and shows that count on
    /// the weapon badge.
    /// </summary>
    public void UpdateWeaponNotifications()
    {
        if (CityManager.Instance == null) return;
        
        var updatedAmount = 0;
        foreach (EquipableItemData item in GFFEquipableItemManager.volatileItems)
        {
            // Only items whose runtime type is exactly EquipableItemData are counted, so subclass
            // instances are skipped.
            if (item.GetType() == typeof(EquipableItemData))
            {
                var equip = item;
                var prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(equip.objPath);
                var fighters = CityManager.Instance.GetAllFighters();
                var hasLeftItEquipped = false;
                
                foreach (var f in fighters)
                {
                    if (f.Data.CanEquip(prefab))
                    {
                        bool isBetter = false;
                        // Only the first slot of the matching slot type is compared. A fighter
                        // with no such slot is passed over.
                        var slots = f.Data.inventory.GetSlotsByType(prefab.equipmentInfo.slotType).ToArray();
                        if (slots == null || slots.Length == 0) continue;

                        var slot = slots[0];
                        // An empty slot counts as an upgrade without any stat comparison.
                        if (slot.itemData == null)
                        {
                            isBetter = true;
                        }
                        else
                            isBetter = FighterManager.Instance.IsFighterBetterEquipped(f.Data, f.GladiatorStats , prefab.equipmentInfo, equip) > 0;

                        if (isBetter)
                        {
                            // fighterToEquip is not cleared when this method starts. It is set
                            // only by the first better item when it is still null, and it is
                            // cleared once an item points to a different fighter. For example,
                            // items A and B both best for fighter X keep X, but A for X and B for
                            // Y leave null.
                            if (fighterToEquip == null && updatedAmount == 0)
                                fighterToEquip = f.Data; // Assign the fighter to equip the first time
                            else if (fighterToEquip != f.Data) // In case another fighter is different than the assigned one
                                fighterToEquip = null; 
                            
                            // The break stops at the first fighter who gains from the item, so
                            // each item adds at most one to the count.
                            hasLeftItEquipped = true; // Marked as true for this item
                            break;
                        }
                    }
                }

                if (hasLeftItEquipped)
                {
                    updatedAmount++;
                }
            }
        }

        if (weapon)
            weapon.Initialize(updatedAmount > 0, updatedAmount.ToString());
    }

    /// <summary>
    /// The parameters only match the OnFighterDamageEvent signature and are not read.
    /// </summary>
    public void UpdateInfirmaryNotifications(FighterData _fighter = null, float _newHealth = 0f)
    {
        // The parameters only match OnFighterDamageEvent. The count is rebuilt from all fighter
        // entities each time.
        if (CityManager.Instance == null) return;

        var injuredAmount = 0;
        foreach (var cityFighter in CityManager.Instance.fighterEntities)
        {
            // A fighter counts as injured only when it isn't healed and has neither a healing nor
            // a leveling task.
            if (!cityFighter.Data.IsHealed() && !TaskManager<TaskTypes>.Instance.HasTaskType(cityFighter, TaskTypes.HEALING) && !TaskManager<TaskTypes>.Instance.HasTaskType(cityFighter, TaskTypes.LEVELING_UP) ) injuredAmount++;
        }
        
        if (infirmary)
            infirmary.Initialize(injuredAmount > 0, injuredAmount.ToString());
    }

    /// <summary>
    /// The parameters only match OnFighterExpEvent and aren't read. Heroes are counted here, unlike
    /// the hero skip in OpenGladiatorsLevel.
    /// </summary>
    public void UpdateGladiatorLevelNotification(FighterData _gladiator = null, int _addedXP = 0)
    {
        var levelUpCount = 0;
        if (CityManager.Instance != null)
        {
            foreach (var cityFighter in CityManager.Instance.fighterEntities)
            {
                if (cityFighter.Data.CanLevelUp() || cityFighter.Data.CanPromote())
                {
                    // Fighters already in a leveling task are left out, so the badge shows only
                    // level-ups still waiting to start.
                    if (!TaskManager<TaskTypes>.Instance.HasTaskType(cityFighter, TaskTypes.LEVELING_UP)) { levelUpCount++; }
                }
            }
        }
        else
        {
            return;
        }
        
        if (level)
            level.Initialize(levelUpCount > 0, levelUpCount.ToString());
    }

    /// <summary>
    /// _removed isn't read. The two badges are counted from two separate reward lists.
    /// </summary>
    public void UpdatePendingRewards(bool _removed)
    {
        var pendingAmount = GameFSM.gameData.pendingRewards.Count;
        if (pendingRewards)
            pendingRewards.Initialize(pendingAmount > 0, pendingAmount.ToString());

        var pendingGiftsAmount = GameFSM.gameData.pendingRewardsFromGifts.Count;
        if(pendingGiftRewards)
            pendingGiftRewards.Initialize(pendingGiftsAmount > 0, pendingGiftsAmount.ToString());
    }
    #endregion
}
