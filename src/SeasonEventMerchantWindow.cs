/*
 * Runs the seasonal merchant window. Opening it hides the background until the event image
 * downloads and limits the HUD to the two carnival key resources. It then computes the weapon rank
 * range from the player's tweaked metalevel, clones a weapon entry for each themed weapon path,
 * sets up the chests and starts a once-per-second countdown to the event end. Weapon clones are
 * kept in garbage and destroyed on Close, which also restores the HUD resources. Buying a chest
 * goes through ShowRewards, which closes every window and opens the rewards window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Reborn.TaskManaging;

public partial class SeasonEventMerchantWindow : GFFWindow
{
    public override void Open()
    {
        base.Open();
        // Stays hidden until ImageDonwloaded supplies a sprite.
        eventBackground.gameObject.SetActive(false);

        EventTracker.Instance.EventSeasonMerchant();
        weapons = LiveEventManager.Instance.currentEvent.GetCarnival().GetThemeWeaponsPaths();

        ResourceTypes resourceType1 = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.NormalKey);
        ResourceTypes resourceType2 = LiveEventManager.Instance.GetResourceTypeForCarnivalResource(CarnivalResources.SpecialKey);

        // Close calls RestoreResources to undo this HUD restriction.
        CityHud.Instance.EnableSpecificResources(new ResourceTypes[] { resourceType1, resourceType2 });

        if (LiveEventManager.Instance.currentEvent != null)
        {
            ImageDownloader.Instance.GetImage(LiveEventManager.Instance.currentEvent.GetImgUrl(), ImageDonwloaded, true);
        }

        int metaLevel = GameFSM.gameData.GetFightersTweakedMetalevel();
        string rank = GetRankText(metaLevel);
        weaponsRank.text = RebornLocalization.GetAndReplace("SEASON_WEAPONS_RANK", "[VALUE]", rank);

        Initialize();
        // Calls UpdateTimer by name at once and then every second, so the string must match the
        // method name.
        InvokeRepeating("UpdateTimer", 0f, 1f);
    }

    private string GetRankText(int userMetalevel) {
        // Each level is clamped to the valid metalevel range, divided by LEVELS_PER_RANK and
        // rounded down, then shifted to a 1-based rank clamped to MAX_RANKS_PLAYER; for example, a
        // clamped level of 0 gives rank 1.
        float minRank = Mathf.Clamp(userMetalevel - LOOT_TABLE_CURVE_MIN_CLAMP + 1, 0, FighterManager.GetMaxMetalevel(true));
        float maxRank = Mathf.Clamp(userMetalevel + LOOT_TABLE_CURVE_MAX_CLAMP + 1, 0, FighterManager.GetMaxMetalevel(true));
        int minRankN = Mathf.FloorToInt(minRank / FighterManager.LEVELS_PER_RANK);
        minRankN = Mathf.Clamp(minRankN + 1, 1, FighterManager.MAX_RANKS_PLAYER);
        int maxRankN = Mathf.FloorToInt(maxRank / FighterManager.LEVELS_PER_RANK);
        maxRankN = Mathf.Clamp(maxRankN + 1, 1, FighterManager.MAX_RANKS_PLAYER);
        string result;
        // A single rank is shown when both ends fall in the same rank; otherwise a range such as
        // 2-3 is shown.
        if (minRankN == maxRankN) {
            result = minRankN.ToString();
        } else {
            result = string.Format("{0}-{1}", minRankN, maxRankN);
        }
        return result;
    }

    public override void Close(bool _withAnimation = true) {
        CityHud.Instance.RestoreResources();
        // Destroys the weapon entries cloned in InstantiateAndInitializeWeapons.
        for (int i = 0; i < garbage.Count; i++) {
            GameObject.Destroy(garbage[i]);
        }
        base.Close(_withAnimation);
    }

    private void Initialize() {
        InitializeWeapons();
        InitializeChests();
         // The flag keeps the SceneExit handler from being added twice: it is cleared on
         // subscribing and set again only by DeleteThumbnails. When no subscription is made, chest
         // resource info is refreshed instead.
         if (runThumbanails) {
            GameFSM.SceneExit += DeleteThumbnails;
            runThumbanails = false;
        } else {
            UpdateResources();
        }
    }

    public void InitializeWeapons() {
        for (int i = 0; i < weapons.Length; i++) {
            InstantiateAndInitializeWeapons(weapons[i]);
        }
    }

    public void InstantiateAndInitializeWeapons(string weaponPath) {
        // The template is shown only while cloning, so the copy starts active.
        weaponTemplate.gameObject.SetActive(true);
        var go = GameObject.Instantiate(weaponTemplate);
        go.transform.SetParent(weaponTemplate.transform.parent);
        // SetParent keeps the world transform by default, so position and scale are reset to place
        // the clone at the parent's origin at unit scale.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.Initialize(weaponPath);
        garbage.Add(go.gameObject);
        weaponTemplate.gameObject.SetActive(false);
    }

    public void InitializeChests() {
        for (int i = 0; i < chests.Length; i++) {
            chests[i].Initialize(LiveEventManager.Instance.currentEvent.GetCarnival(), this);
        }
    }

    public void UpdateResources() {
        for (int i = 0; i < chests.Length; i++) {
            chests[i].UptadeResourcesInfo();
        }
    }

    public void DeactivateChest() {
        for (int i = 0; i < chests.Length; i++) {
            chests[i].thumbnail.DestroyThumbnail();
        }
    }

    public void DeleteThumbnails() {
        // Unsubscribes itself so it runs once per subscription, then sets the flag so the next
        // Initialize subscribes again.
        GameFSM.SceneExit -= DeleteThumbnails;
        DeactivateChest();
        runThumbanails = true;
    }

    public void ShowRewards(string _chestKind, GFFResourcesCollection[] _cost, string _chestPath, ChestReward.ChestRewardInfo _chestContent) {
        GFFResourcesCollection[] cost = _cost;
        string chestPath = _chestPath;
        ChestReward.ChestRewardInfo chestContent = _chestContent;
        // Records the spent resources under the chest kind before the windows close.
        EventTracker.Instance.RemoveResources(cost, EventTracker.ResourcesEventsTypes.SeasonMerchant, _chestKind);
        Close();
        GFFWindow.CloseAll(null);
        // The reward is generated from the chest contents and the player's current tweaked
        // metalevel.
        CityHud.Instance.OpenMerchantsRewardsWindow(rewardGenerator.GenerateReward(chestContent,GameFSM.gameData.GetFightersTweakedMetalevel(), chestPath, true, true), chestPath);
    }

    public void UpdateTimer()
    {
        // Remaining time is measured against server time, not the device clock.
        TimeSpan timeSpan = LiveEventManager.Instance.currentEvent.EndDateTime - TimeManager.Instance.GetServerTime();
        double currentTime = timeSpan.TotalSeconds;

        time.text = GetPendingTime(currentTime);
    }

    public string GetPendingTime(double _seconds)
    {
        // Days appear only when nonzero, while hours, minutes and seconds are padded to two
        // digits; for example, 90061 gives 1d 01h 01m 01s and 3725 gives 01h 02m 05s.
        TimeSpan timeSpan = TimeSpan.FromSeconds(_seconds);


        string formattedTime = "";
        int days = timeSpan.Days;
        int hours = timeSpan.Hours;
        if (days > 0)
        {
            formattedTime = days+"d ";
        }
        if (hours < 10)
        {
            formattedTime += "0";
        }
        formattedTime = formattedTime + hours + "h";

        formattedTime = formattedTime + " ";

        if (timeSpan.Minutes < 10)
        {
            formattedTime += "0";
        }
        formattedTime = formattedTime + timeSpan.Minutes+"m";
        formattedTime = formattedTime + " ";

        if(timeSpan.Seconds < 10)
        {
            formattedTime += "0";
        }
        formattedTime = formattedTime + timeSpan.Seconds + "s";
        
        return formattedTime;
    }
    public void ImageDonwloaded(Texture2D _image)
    {
        // Unity's overloaded equality makes this skip the callback if the window was destroyed,
        // and IsOpened skips it if the window closed before the download finished.
        if (this != null && IsOpened)
        {
            // The sprite covers the whole texture with a centered pivot.
            Sprite sprite = Sprite.Create(_image, new Rect(0, 0, _image.width, _image.height), new Vector2(0.5f, 0.5f));
            if (sprite != null)
            {
                eventBackground.gameObject.SetActive(true);
                eventBackground.sprite = sprite;
            }
        }
    }
}
