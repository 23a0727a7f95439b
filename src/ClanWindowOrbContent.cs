/*
 * Drives the clan window's orb tab: it turns the player's orb stock into fractional bonus-bar
 * levels, lets the player activate or remove clan bonuses by spending orbs, and controls a button
 * that asks the clan for orbs. Initialize is the refresh point; activating a bonus, removing one
 * and receiving donated orbs all call it again, which is why each event handler is removed before
 * it is added. Chat history comes from the HUD chat when that has history, otherwise from an
 * online fetch that Update waits for through the shared checkClanHistoryForTheAskButton and
 * hasChat flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GameSparks.Core;
using UnityEngine;

public partial class ClanWindowOrbContent : ClanWindowBaseContent
{
    public void Update()
    {
        // Polls for the asynchronous chat fetch started in GetClanChat; CheckAskButton clears the
        // flag, so this runs once per fetch.
        if (checkClanHistoryForTheAskButton && hasChat)
        {
            CheckAskButton();
        }
    }

    public override void Initialize(ClanWindow _mainWindow)
    {            
        base.Initialize(_mainWindow);
        building = CityManager.Instance.FindBuilding(UniqueBuildingTypes.CLAN) as ClanBuilding;
        maxRequestOrbs = building.GetCalculatedMaxRequestOrbs();
        for (int i = 0; i < bonusBars.Count; i++)
        {
            // The float level fills the bar partially while the truncated int is the count of
            // fully affordable levels, e.g. 2.6 gives 2.
            float level = GetLevelCanBeCompletedWithOrbs(bonusBars[i].orbsType);
            int intLevel = (int)level;
            bonusBars[i].Initialize(level, intLevel, GetQuantityToUseOfTypeOrbs(bonusBars[i].orbsType),this);
            bonusBars[i].OnClickActivate -= OnClickActivateBonus;
            bonusBars[i].OnClickActivate += OnClickActivateBonus;
            bonusBars[i].OnClickDeactivate -= OnOnClickDeactivate;
            bonusBars[i].OnClickDeactivate += OnOnClickDeactivate;
        }
        storehouseBar.Initialize();

        GetClanChat();
        // The orb callback is removed before it is registered again on every call to Initialize.
        // OnDestroy removes it once and checks for a null manager, since the manager may already be
        // gone at teardown.
        GFFOnlineManager.Instance.RemoveRecievedOrbsCallback(OnOrbsReceived);
        GFFOnlineManager.Instance.AddRecievedOrbsCallback(OnOrbsReceived);
    }

    public void OnDestroy()
    {            
        for (int i = 0; i < bonusBars.Count; i++)
        {
            bonusBars[i].OnClickActivate -= OnClickActivateBonus;
        }
        askClanButton.OnClickEvent -= OnAskClanButtonClicked;

        if (GFFOnlineManager.Instance != null)
            GFFOnlineManager.Instance.RemoveRecievedOrbsCallback(OnOrbsReceived);
    }

    /// <summary>
    /// The player's stock of that orb type, capped by the building's offer limit; holding 120 with
    /// a limit of 100 yields 100.
    /// </summary>
    public int GetQuantityToUseOfTypeOrbs(ResourceTypes _orbsType)
    {            
        int quantityOfOrbs = GFFResourcesManager.Instance.GetResource(_orbsType);

        if(quantityOfOrbs > building.GetMaxOfferAllowed())            
        {
            quantityOfOrbs = building.GetMaxOfferAllowed();         
        }
        return quantityOfOrbs;
    }

    private void GetClanChat()
    {
        // With HUD history the list is rebuilt from the HUD messages; with only hasChat set, the
        // HUD messages are appended to the list that is already held.
        if (CityHud.Instance.uiClanChat.HasHistory || hasChat)
        {
            List<ClanMessage> clanHistory = CityHud.Instance.uiClanChat.ScrollerMessages;
            if (CityHud.Instance.uiClanChat.HasHistory)
                chatHistory = new List<ClanMessage>();

            for (int i = 0; i < clanHistory.Count; i++)
            {
                chatHistory.Add(clanHistory[i]);
            }

            CheckAskButton();
        }
        else
        {
            // The button stays disabled until the fetch succeeds; on failure or without a clan,
            // hasChat stays false and Update never enables it.
            checkClanHistoryForTheAskButton = true;
            askClanButton.interactable = false;

            if (Clan.HasClan)
            {
                GFFOnlineManager.Instance.GetClanChat(Clan.Current.teamId, 100, delegate (List<ClanMessage> chat, bool getClanSucces)
                {
                    if (getClanSucces)
                    {
                        // The fetched list replaces chatHistory, while the local-history branch
                        // rebuilds it from the local history when there is one.
                        chatHistory = chat;
                        hasChat = true;
                    }
                });
            }
        }
    }

    public void OnClickActivateBonus(ResourceTypes _type, int _level)
    {
        // The bar reports levels from 1, while the building registers donations by zero-based
        // index.
        building.RegisterDonation(_type, _level - 1);

        int quantityOfOrbs = 0;
        // Each pass overwrites the value, so the cost is that of the chosen level alone, not a
        // running sum: with costs {10, 25, 50}, level 2 charges 25, and level 0 charges nothing.
        for (int i = 0; i < _level; i++)
            quantityOfOrbs = building.orbsActivationCostByLevel[i];

        GFFResourcesCollection collection = new GFFResourcesCollection(_type, quantityOfOrbs);
        GFFResourcesManager.Instance.TrySubstract(collection, null);
        SaveGameManager.Instance.SaveGame();

        EventTracker.Instance.ActivateClanBonus(collection.quantity, collection.type);

        // Rebuilds the bars so their levels reflect the reduced stock.
        Initialize(mainWindow);
    }

    void OnOnClickDeactivate(string bonusId)
    {
        building.RemoveDonation(bonusId);
        SaveGameManager.Instance.SaveGame();
        Initialize(mainWindow);
    }

    /// <summary>
    /// Free space across the four clan orb types, capped at maxRequestOrbs: capacity 200, 170 held
    /// and a cap of 50 ask for 30. If storage is over capacity the result is negative.
    /// </summary>
    public int GetQuantityToAskToClan()
    {
        int quantityToAsk;
        int maxQuantity = building.GetMaxCapacity();
        int blue = GFFResourcesManager.Instance.GetResource(ResourceTypes.CLAN_BLUE_ORB);
        int pink = GFFResourcesManager.Instance.GetResource(ResourceTypes.CLAN_PINK_ORB);
        int green = GFFResourcesManager.Instance.GetResource(ResourceTypes.CLAN_GREEN_ORB);
        int orange = GFFResourcesManager.Instance.GetResource(ResourceTypes.CLAN_ORANGE_ORB);
        int totalQuantityInPlayerStorage = blue + pink + green + orange;

        if ((maxQuantity - totalQuantityInPlayerStorage) < maxRequestOrbs)
        {
            quantityToAsk = maxQuantity - totalQuantityInPlayerStorage;
        }
        else
        {
            quantityToAsk = maxRequestOrbs;
        }
        return quantityToAsk;
    }

    /// <summary>
    /// Maps the usable quantity onto the cost table as level plus progress toward the next level,
    /// so 1.0 means level 1 is exactly paid for.
    /// </summary>
    public float GetLevelCanBeCompletedWithOrbs(ResourceTypes _type)
    {
        float result;

        int minLevel = 0;
        int quantityFrom = GetQuantityToUseOfTypeOrbs(_type);

        int maxLevel = building.orbsActivationCostByLevel[building.orbsActivationCostByLevel.Length - 1];

        int minLevelOrbCost = building.orbsActivationCostByLevel[0];

        if(quantityFrom >= maxLevel)
        {
            // A quantity that covers the last cost returns 5 whatever the length of the table.
            return 5;
        }
        else if(quantityFrom <= minLevelOrbCost)
        {
            // Below the first cost the result is a fraction of level 1: 5 orbs against a cost of
            // 10 gives 0.5.
            return (float)quantityFrom / minLevelOrbCost;
        }
        else
        {
            // Finds the first cost still out of reach; this branch only runs when the quantity
            // exceeds the first cost, so minLevel is at least 1 and minLevel - 1 below is a valid
            // index.
            for (int i = 0; i < building.orbsActivationCostByLevel.Length; i++)
            {
                if(quantityFrom < building.orbsActivationCostByLevel[i])
                {
                    minLevel = i;
                    break;
                }
            }

            int minLevelOrbCostToUse = building.orbsActivationCostByLevel[minLevel];

            quantityFrom = GetQuantityToUseOfTypeOrbs(_type);

            int lowerLevelOrbCostToUse = 0;
            lowerLevelOrbCostToUse = building.orbsActivationCostByLevel[minLevel - 1];

            // With costs {10, 25, 50, 80, 120} and 40 orbs: minLevel is 2, progress is (40 - 25) /
            // (50 - 25) = 0.6, giving 2.6.
            float lerp = Mathf.InverseLerp(lowerLevelOrbCostToUse, minLevelOrbCostToUse, quantityFrom);

            result = minLevel + lerp;
        }
        return result;
    }

    void CheckAskButton()
    {
        checkClanHistoryForTheAskButton = false;
        if (GetQuantityToAskToClan() > 0 && Clan.Current != null)
        {
            askClanButton.interactable = true;
            askClanButton.OnClickEvent -= OnAskClanButtonClicked;
            askClanButton.OnClickEvent += OnAskClanButtonClicked;
        }
        else if(GetQuantityToAskToClan() <= 0)
        {
            askClanButton.interactable = true;
            askClanButton.OnClickEvent -= OnAskClanButtonClicked;
            askClanButton.OnClickEvent += OnAskClanButtonClicked;
        }
        else
        {
            askClanButton.interactable = false;
        }
    }

    void OnOrbsReceived(OrbDonation donation)
    {
        // Started by method name, so renaming InitializeAtTheEndOfTheFrame breaks this call
        // without a compile error.
        StartCoroutine("InitializeAtTheEndOfTheFrame");
    }

    IEnumerator InitializeAtTheEndOfTheFrame()
    {
        yield return new WaitForEndOfFrame();
        Initialize(mainWindow);
    }
    void OnAskClanButtonClicked(GameObject _source)
    {
        // Recomputed at click time, since the stock may have changed after CheckAskButton ran.
        if(GetQuantityToAskToClan() > 0)
        {
            CityHud.Instance.orbsRequestWindow.Open(OnMessageToRequestOrbsCallback);
        }
        else
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_ORB_STORAGE_FULL"));
        }
    }

    void OnMessageToRequestOrbsCallback(bool _succes, string _message)
    {
        if (_succes)
        {
            SendClanOrbRequest(_message);
        }
    }

    void SendClanOrbRequest(string _message)
    {
        int orbsToAsk = GetQuantityToAskToClan();
        // Stays 0 unless the perk callback runs; the int is passed by value, so only a change made
        // by the time PerkAction returns reaches RequestOrbs.
        int cooldown = 0;

        GameFSM.gameData.isOrbsRequestActive = true;
        GameFSM.gameData.orbsRequestDate = TimeManager.Instance.GetServerTime();

        PerksManager.instance.PerkAction(PerkType.ClanOrbCooldown, delegate (Perk perk, Perk.Data perkData)
        {
            float baseValue = 660f;
            // A bonus of 0.25 gives 660 × 0.75 = 495.
            float bonusVal = baseValue * (1f - perkData.bonusValue);
            cooldown = Mathf.RoundToInt(bonusVal);
        }, delegate { });

        GFFOnlineManager.Instance.RequestOrbs(Clan.Current.teamId, _message, orbsToAsk, cooldown, OnReceiveOrbsResponse);
    }

    /// <summary>
    /// Deletes the player's own orb requests in the held history that are not fully donated and
    /// whose time, plus a fixed span of days, is still ahead of server time; each delete is sent
    /// separately and reports its own failure.
    /// </summary>
    void DeletePreviousRequestIfIsNecessary()
    {
        for (int i = 0; i < chatHistory.Count; i++)
        {
            if (chatHistory[i].Type == ClanMessage.MessageType.OrbRequest)
            {
                if(chatHistory[i].PlayerId == Clan.CurrentMember.id)
                {
                    OrbRequest orbRequest = (OrbRequest)chatHistory[i].ExtraData;
                    DateTime dateWithMoreTimeRequired = orbRequest.time.AddDays(0.4583333134651184);
                    if (orbRequest.totalDonated < orbRequest.totalRequested && dateWithMoreTimeRequired > TimeManager.Instance.GetServerTime())
                    {
                        GFFOnlineManager.Instance.DeleteClanChat(Clan.Current.teamId, chatHistory[i].MessageId, delegate (bool succes)
                        {
                            if (!succes)
                            {
                                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("GENERAL_CONNECTION_ERROR"));
                            }
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns false for an empty bar list and true as soon as any bar reports an active bonus.
    /// </summary>
    public bool CheckIfThereIsABonusActivate()
    {
        bool result = false;
        for (int i = 0; i < bonusBars.Count; i++)
        {
            if (bonusBars[i].isABonusActive)
            {
                result = true;
                break;
            }
            result = false;
        }
        return result;
    }

    public void OnReceiveOrbsResponse(bool _succes , string _error)
    {
        if (_succes)
        {
            DeletePreviousRequestIfIsNecessary();
        }
        else
        {
            float floatCooldown = 0;
            // On failure the error text carries a number; TryParse leaves 0 when parsing fails,
            // and the value is truncated, so "12.7" shows 12 and an unreadable or non-positive
            // value shows 1.
            float.TryParse(_error, NumberStyles.Any, CultureInfo.InvariantCulture, out floatCooldown);      
            int intCooldown = (int)floatCooldown;
            if (intCooldown <= 0)
                intCooldown = 1;
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("CLAN_REQUEST_ORBS_ERROR", intCooldown.ToString()));
        }
    }    
}
