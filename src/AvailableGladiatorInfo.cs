/*
 * Fills one roster card either as an empty or locked slot or with a fighter's name, power, rank,
 * experience, health, class, weapon badge and current task status. Open stores the fighter, then
 * hooks the thumbnail's onShow and the button's click to SetThumbnail and OnFighterTouch. Close
 * removes those hooks and, when a fighter is set, destroys the thumbnail and cancels the pending
 * thumbnail request. Both SetThumbnail and Close use the request id from GetAsyncId, which is
 * built from the stored fighter, so Close has to run while `fighter` is still the one the request
 * was made for.
 */
using DG.Tweening;
using Reborn.TaskManaging;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class AvailableGladiatorInfo : MonoBehaviour
{
    //Open

    public void Open(CityFighter _fighter, bool _isAvailableSlot, int _unlockAt)
    {
        // A slot counts as filled whenever a fighter is passed; _isAvailableSlot and _unlockAt are
        // read only in the empty branch.
        bool availableSlot = _fighter != null;

        availableGrp.SetActive(availableSlot);

        emptySlot.gameObject.SetActive(!availableSlot);

        // The empty slot gets the inverted flag and a label built from _unlockAt plus one, so
        // _unlockAt 2 shows "3" after the localized text. The return skips the event hooks at the
        // end, so an empty card has no thumbnail and no click handling.
        if (!availableSlot)
        {
            //empty slot

            emptySlot.Initialize(!_isAvailableSlot, RebornLocalization.Get("UNLOCKED_AT") + " " + (_unlockAt + 1));
            return;
        }
        else
        {
            // Kept in the field because SetThumbnail, OnFighterTouch, GetAsyncId and Close all
            // read it after Open has returned.
            fighter = _fighter;

            FighterStats gladiatorStats = _fighter.GladiatorStats;

            gladiatorNameTxt.text = fighter.Data.name;
            RebornLocalizationExt.ArabicFix(gladiatorNameTxt);

            powerTxt.text = gladiatorStats.GetPower().ToString();
            rankLvlTxt.text = FighterManager.Instance.GetReadableRankAndMetaLevel(fighter.Data.GetMetaLevel());

            expSlider.value = fighter.Data.GetExpProgress();

            healthSlider.value = fighter.GetHealthProgress();
            gladiatorClassImg.sprite = FighterManager.Instance.GetClassSprite(fighter.Data.type);

            bool levelUp = fighter.Data.CanLevelUp() || fighter.Data.CanPromote();
            // The badge appears only when the fighter can level up or promote and no LEVELING_UP
            // task is already queued for it, so a level-up in progress does not prompt again.
            levelUpBadge.SetActive(levelUp && !TaskManager<TaskTypes>.Instance.HasTaskType(fighter, TaskTypes.LEVELING_UP));

            weaponBadge.Initialize(_fighter.Data, _fighter.GladiatorStats, SlotType.Generic);

            // With no task the card shows resting. An unlisted task type hits the empty default
            // and leaves whatever text and sprite the card already held, while LEVELING_UP reuses
            // the training sprite.
            Task<TaskTypes> gladiatorTask = fighter.GetCurrentTask();
            if (gladiatorTask != null)
                switch (gladiatorTask.type)
                {
                    case TaskTypes.HEALING:
                        statusTxt.text = RebornLocalization.Get("GLADIATOR_HEALING_STATUS");
                        RebornLocalizationExt.ArabicFix(statusTxt);
                        statusImg.sprite = healingSp;
                        break;
                    case TaskTypes.TRAINING:
                        statusTxt.text = RebornLocalization.Get("GLADIATOR_TRAINING_STATUS");
                        RebornLocalizationExt.ArabicFix(statusTxt);
                        statusImg.sprite = trainingSp;
                        break;
                    case TaskTypes.LEVELING_UP:
                        statusTxt.text = RebornLocalization.Get("TRAINING_LEVELING_UP");
                        RebornLocalizationExt.ArabicFix(statusTxt);
                        statusImg.sprite = trainingSp;
                        break;
                    default:
                        break;
                }
            else
            {
                statusTxt.text = RebornLocalization.Get("STATUS_RESTING");
                RebornLocalizationExt.ArabicFix(statusTxt);
                statusImg.sprite = restingSp;
            }
        }

        // The auto-hide state is refreshed before `enabled` is read. A visible thumbnail is drawn
        // at once; otherwise the onShow hook draws it when it appears.
        gladiatorThumb.GetComponent<ScrollAutoHideElement>().ForceRefresh();

        if (gladiatorThumb.enabled)
            SetThumbnail();
        gladiatorThumb.onShow += SetThumbnail;
        btn.OnClickEvent += OnFighterTouch;
    }

    //Filter 

    private Predicate<FighterData> GetFilterItems(EquipableItemPrefab _itemPrefab)
    {
        // Returns a match on the fighter type for the item's equipment type. HELMET, UTIL1 and
        // UTIL2 use the item's canBeUsedBy, while ONEHAND and SHIELD both map to SWORD_SHIELD. Any
        // other type leaves the result null.
        Predicate<FighterData> result = null;

        switch (_itemPrefab.equipmentInfo.type)
        {
            case EquipableType.HELMET:
                result = x => x.type == _itemPrefab.equipmentInfo.canBeUsedBy;
                break;

            case EquipableType.UTIL1:
                result = x => x.type == _itemPrefab.equipmentInfo.canBeUsedBy;
                break;

            case EquipableType.UTIL2:
                result = x => x.type == _itemPrefab.equipmentInfo.canBeUsedBy;
                break;

            case EquipableType.DUAL:
                result = x => x.type == FighterTypes.DUAL_WEAPON;
                break;

            case EquipableType.ONEHAND:
                result = x => x.type == FighterTypes.SWORD_SHIELD;
                break;

            case EquipableType.SHIELD:
                result = x => x.type == FighterTypes.SWORD_SHIELD;
                break;

            case EquipableType.SPEAR:
                result = x => x.type == FighterTypes.SPEAR;
                break;

            case EquipableType.TWOHANDS:
                result = x => x.type == FighterTypes.TWO_HANDED;
                break;

            default:
                break;
        }

        return result;
    }

    //Close

    public void Close()
    {
        // GetAsyncId dereferences `fighter`, so the thumbnail cleanup is skipped for empty slots.
        // Both unhook lines still run, which leaves nothing attached whichever way Open went.
        if (fighter != null)
        {
            gladiatorThumb.DestroyThumbnail();
            FighterManager.Instance.RemoveAsyncRequest(GetAsyncId());
        }

        gladiatorThumb.onShow -= SetThumbnail;
        btn.OnClickEvent -= OnFighterTouch;
    }

    //SetThumbnail

    private void SetThumbnail()
    {
        // The request is registered under GetAsyncId so that Close can cancel it by the same key.
        FighterThumbnailsDrawerHelper.DrawThumbnail(gladiatorThumb, fighter.Data, GetAsyncId());
    }

    //OnFighterTouch

    private void OnFighterTouch(GameObject _source)
    {
        CityHud.Instance.FighterWindow.OpenWithOwnedFighter(fighter);
    }

    //Async ID

    private string GetAsyncId()
    {
        // A fighter id of "42" gives "42_AVAILABLE_FIGHTER". The suffix keeps this card's request
        // separate from the hire card's "_HIRE_FIGHTER" request for the same fighter.
        return fighter.Data.id + "_AVAILABLE_FIGHTER";
    }   
}
