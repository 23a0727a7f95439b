/*
 * Builds analytics events for the DeltaDNA service and hands each one off, covering merchant
 * windows, social login, boosters, power-ups, clans and clan wars, offers and in-app purchases,
 * tournaments, customization, achievements, device details, Engage errors and Elo changes. Each
 * method creates a DeltaDNA.GameEvent with a fixed name and adds parameters taken from its
 * arguments or read from singleton managers at call time. Many methods then call FillUserInfo on
 * the event by ref to append user details. Every method ends by constructing a DDNADesignEvent
 * with the finished event and keeps no reference to it, so all parameters must be added before
 * that step.
 */
using UnityEngine;
using System;

using System.Runtime.CompilerServices;

using UnityEngine.Purchasing;


public partial class EventTracker : MonoBehaviour
{
    /// <summary>
    /// NoInlining keeps the JIT from inlining this method, so it stays a separate frame in stack
    /// traces.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OpenMerchantWindow()
    {
        // Shares the name "openMerchant" with the preview event below, so the two can be told
        // apart only by whether token and chest parameters are present.
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("openMerchant");
        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    public void OpenMerchantPreviewWindow(string _tokenType, Int32 _chestCost, string _chestID)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("openMerchant");

        studioEvent.AddParam("tokenType", _tokenType);
        // The chest cost is reported under the key "tokenCost", not as a chest field.
        studioEvent.AddParam("tokenCost", _chestCost);
        studioEvent.AddParam("chestID", _chestID);

        // FillUserInfo takes the event by ref, so the user fields land on this same event after
        // the method's own parameters.
        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    public void SocialConnect(string _facebookUserId)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("socialConnect");

        // The Facebook user id is sent under the generic key "connectedUserID".
        studioEvent.AddParam("connectedUserID", _facebookUserId);

        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UseBoosterObject(ConsumableBoosterPrefab booster)
    {
        DeltaDNA.GameEvent deltaEvent = new DeltaDNA.GameEvent("boosterActivated");

        // The action is the fixed text "Storehouse" for every booster passed in.
        deltaEvent.AddParam("action", "Storehouse");
        deltaEvent.AddParam("itemType", booster.consumableDef.boosterType.ToString());
        // Booster type and rarity are joined with no separator, so a type printing as "A" and a
        // rarity printing as "B" give "AB".
        deltaEvent.AddParam("itemName", booster.consumableDef.boosterType.ToString() + booster.consumableDef.rarity.ToString());
        deltaEvent.AddParam("itemID", booster.infoPrefabPath);
        deltaEvent.AddParam("boosterTime", booster.consumableDef.duration);
        deltaEvent.AddParam("boosterModifier", booster.consumableDef.value);


        FillUserInfo(ref deltaEvent);
        new DDNADesignEvent(deltaEvent);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public void PowerUpUsed(MatchSnapshot _matchSnapshot, CombatPowerUpManager.PowerUpDefinition _powerUpDefinition, Int32 _resourceCostHardCoin, Int32 _roundIndex)
    {
        //	Collecting params	//

        Int32 progressPerc = Mathf.RoundToInt(100.0f * _roundIndex / _matchSnapshot.maxRounds);
        // LoadBaseMatch may return null, which only decides whether "missionType" is sent below.
        BaseMatch baseMatch = _matchSnapshot.LoadBaseMatch<BaseMatch>();
        Type missionType = null;

        /*****/

        DeltaDNA.GameEvent deltaEvent = new DeltaDNA.GameEvent("powerUpUsed");

        deltaEvent.AddParam("powerUpName", _powerUpDefinition.titleKey);
        deltaEvent.AddParam("missionID", GetMissionIdFromMatchSnapshot(_matchSnapshot));
        deltaEvent.AddParam("missionName", _matchSnapshot.missionNameKey);
        deltaEvent.AddParam("missionNum", _matchSnapshot.stageIndex);
        deltaEvent.AddParam("missionSource", _matchSnapshot.type);
        deltaEvent.AddParam("roundsCompleted", _roundIndex);
        deltaEvent.AddParam("roundsNum", _matchSnapshot.maxRounds);
        // The progress is a float percentage rounded by Mathf.RoundToInt. Using 100.0f avoids
        // integer division. For example, round 3 of 8 gives 37.5, which rounds to 38.
        deltaEvent.AddParam("userChallengeProgress", progressPerc);
        deltaEvent.AddParam("missionMode", _matchSnapshot.mode);
        deltaEvent.AddParam("resourceCostHardCoin", _resourceCostHardCoin);
        deltaEvent.AddParam("recentPurchase", AnalyticsData.ConsumeRecentPurchase());

        // When no base match was loaded, the event is sent without a "missionType" key rather than
        // with an empty value.
        if (baseMatch != null)
        {
            missionType = baseMatch.GetType();
            // The Type object itself is added, not a string built from it.
            deltaEvent.AddParam("missionType", missionType);
        }

        FillUserInfo(ref deltaEvent);
        new DDNADesignEvent(deltaEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void VisitOtherCityEvent(string _detail)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("visitOtherCity");
        studioEvent.AddParam("actionDetail", _detail);
        // No FillUserInfo call, so this event carries only the action detail.
        new DDNADesignEvent(studioEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DonateRequestFinish(float _percentageOfDonation)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("donateRequestFinish");
        studioEvent.AddParam("percentageOfDonation", _percentageOfDonation);
        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ActivateClanBonus(int _orbsConsumed, ResourceTypes _resourceWasted)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("activateClanBonus");
        studioEvent.AddParam("orbsConsumed", _orbsConsumed);
        // The resource passed as _resourceWasted is reported under the key "orbsConsumedType" as
        // its enum name.
        studioEvent.AddParam("orbsConsumedType", _resourceWasted.ToString());
        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DonateOrbs(int _quantity, OrbManager.OrbColor _color, OrbManager.OrbSize _size)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("donateOrbs");
        // Color and size go out as enum names, and the quantity as a plain int.
        studioEvent.AddParam("donatedOrbColor", _color.ToString());
        studioEvent.AddParam("donatedSizeOrbs", _size.ToString());
        studioEvent.AddParam("donatedQuantity", _quantity);
        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UserBanned()
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("userBanned");
        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClanWarActivated()
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("clanWarActivated");
        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClanWarFightOrdered()
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("clanWarFightOrdered");
        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClanWarEnded(bool _win)
    {
        // The outcome is encoded in the event name, not in a parameter. A win sends
        // "clanWarCompleted", and anything else sends "clanWarFailed".
        var _dEvent = _win ? "clanWarCompleted" : "clanWarFailed";

        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent(_dEvent);
        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    // VIEW OR START
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClanWarInteraction(ClanWarsCapturePoint _capturePoint, bool _view)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("clanWarInteraction");
        // The capture point's graph index is sent as a string under "UILocation".
        studioEvent.AddParam("UILocation", _capturePoint.GetGraphIndex().ToString());
        // The single flag picks the action text: true sends "View", false sends "Start".
        if (_view)
        {
            studioEvent.AddParam("UIAction", "View");
        }
        else
        {
            studioEvent.AddParam("UIAction", "Start");
        }
        // Owner is passed as-is as "UIType", with no conversion to a string.
        studioEvent.AddParam("UIType", _capturePoint.Owner);

        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void EngageCustom(GameOfferProperties _properties)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("engageCustom");

        // "NONE" is sent when the id's string form is empty or null. Otherwise that string form is
        // sent.
        if (String.IsNullOrEmpty(_properties.id.ToString()))
            studioEvent.AddParam("offerInfoId", "NONE");
        else
            studioEvent.AddParam("offerInfoId", _properties.id.ToString());

        // The expiry date's default string form is reported as "offerInfoDuration".
        studioEvent.AddParam("offerInfoDuration", _properties.expireDate.ToString());
        studioEvent.AddParam("offerInfoInApp1Id", _properties.inApp1Id);
        studioEvent.AddParam("offerInfoInApp2Id", _properties.inApp2Id);
        studioEvent.AddParam("offerInfoInApp3Id", _properties.inApp3Id);
        // allowMultiplePurchases is sent under the key "offerInfoForceShow".
        studioEvent.AddParam("offerInfoForceShow", _properties.allowMultiplePurchases);
        studioEvent.AddParam("offerInfoShowDuration", _properties.showDuration);

        FillUserInfo(ref studioEvent);
        new DDNADesignEvent(studioEvent);
    }

    /// <summary>
    /// This event and InAppReceived both use the key "offerInfoId", so an attempt and its receipt
    /// can be matched on the id. Neither event includes user info.
    /// </summary>
    public void TryingToBuyInApp(String _id)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("tryingToBuyInApp");
        studioEvent.AddParam("offerInfoId", _id);

        new DDNADesignEvent(studioEvent);
    }

    public void InAppReceived(String _id)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("inAppReceived");
        studioEvent.AddParam("offerInfoId", _id);

        new DDNADesignEvent(studioEvent);
    }
    public void EndOfMultiplayerTournament(int rank)
    {
        DeltaDNA.GameEvent studioEvent = new DeltaDNA.GameEvent("tournamentEnd");
        studioEvent.AddParam("tournamentPosition", rank);

        new DDNADesignEvent(studioEvent);
    }

    public void GladiatorCustomize(int customizeId, string appliedTintName, string gladiatorId, string gladiatorType)
    {
        DeltaDNA.GameEvent deltaEvent = new DeltaDNA.GameEvent("gladiatorCustomize");
        deltaEvent.AddParam("customizeID", customizeId);
        deltaEvent.AddParam("appliedTintName", appliedTintName);
        deltaEvent.AddParam("gladiatorID", gladiatorId);
        deltaEvent.AddParam("gladiatorType", gladiatorType);
        // War id and state are read from the ClanWarsManager singleton at the moment of the call.
        deltaEvent.AddParam("warID", ClanWarsManager.Instance.GetClanWarsId());
        deltaEvent.AddParam("warState", ClanWarsManager.Instance.ClanWarState.ToString());

        // currentEvent is used directly to fetch the live event id.
        SerializableLiveEvent currentEvent = LiveEventManager.Instance.currentEvent;

        deltaEvent.AddParam("liveEventId", currentEvent.GetId());

        // The status text comes from GetLiveEventStatus in this same class.
        String event_status = GetLiveEventStatus();
        deltaEvent.AddParam("liveEventStatus", event_status);
        // The number of gladiators is the current count of fighters in the game data.
        deltaEvent.AddParam("numGladiator", GameFSM.gameData.fighters.Count);
        new DDNADesignEvent(deltaEvent);
    }

    public void OpenTintMerchant()
    {
        DeltaDNA.GameEvent deltaEvent = new DeltaDNA.GameEvent("eventTintMerchant");
        deltaEvent.AddParam("warID", ClanWarsManager.Instance.GetClanWarsId());
        deltaEvent.AddParam("warState", ClanWarsManager.Instance.ClanWarState.ToString());

        SerializableLiveEvent currentEvent = LiveEventManager.Instance.currentEvent;


        deltaEvent.AddParam("liveEventId", currentEvent.GetId());
        String event_status = GetLiveEventStatus();
        deltaEvent.AddParam("liveEventStatus", event_status);
        // The current hard coin balance is read from the resources manager at the moment the
        // merchant opens.
        deltaEvent.AddParam("resourceBalanceHardCoin", GFFResourcesManager.Instance.GetResource(ResourceTypes.HARD_COIN, true));

        new DDNADesignEvent(deltaEvent);
    }
    public void AchievementCompleted(AchievementMission mission)
    {
        var deltaEvent = new DeltaDNA.GameEvent("achievementCompleted");
        deltaEvent.AddParam("achievementName", mission.titleKey);
        // The count of levels to check starts at 1, so at least index 0 is always tested.
        int userMissionLevel = 1;
        int achievementLevel = 0;
        // GetLastPendingReward is called twice. Its value, when above -1, sets the range to check.
        // Otherwise the current difficulty does.
        if (mission.GetLastPendingReward() > -1)
        {
            userMissionLevel += mission.GetLastPendingReward();
        }
        else
        {
            userMissionLevel += mission.GetCurrentDifficulty();
        }
        // Counts completed indices from 0 up to userMissionLevel - 1. For example, a pending
        // reward of 2 makes the range 3, and if only indices 0 and 1 are completed, the
        // achievement level is 2. With no pending reward and difficulty 0, only index 0 is
        // checked, giving 0 or 1.
        for (int i = 0; i < userMissionLevel; i++)
        {
            if (mission.IsCompleted(i))
            {
                achievementLevel++;
            }
        }
        deltaEvent.AddParam("achievementLevel", achievementLevel);
        new DDNADesignEvent(deltaEvent);
    }
    public void TabViewed(string tabName)
    {
        var deltaEvent = new DeltaDNA.GameEvent("tabViewed");
        deltaEvent.AddParam("tabName", tabName);

        new DDNADesignEvent(deltaEvent);
    }
    public void DeviceInfoEvent()
    {
        // All values come from Unity's SystemInfo. systemMemorySize is in megabytes, and the
        // graphics API is sent as its enum name.
        DeltaDNA.GameEvent deltaEvent = new DeltaDNA.GameEvent("userDeviceInfo");
        deltaEvent.AddParam("deviceName", SystemInfo.deviceModel);
        deltaEvent.AddParam("deviceProcessorName", SystemInfo.processorType);
        deltaEvent.AddParam("deviceRamQuantity", SystemInfo.systemMemorySize);
        deltaEvent.AddParam("deviceGpuName", SystemInfo.graphicsDeviceName);
        deltaEvent.AddParam("deviceGraphicsType", SystemInfo.graphicsDeviceType.ToString());

        new DDNADesignEvent(deltaEvent);
    }

    /// <summary>
    /// isCached defaults to false, so callers that omit it report the error as not cached.
    /// </summary>
    public void EngageRequestError(int httpErrorCode, string engageErrorType,
                                    string decisionPointName,
                                    bool isCached = false)
    {
        DeltaDNA.GameEvent deltaEvent = new DeltaDNA.GameEvent("engageError");
        deltaEvent.AddParam("httpErrorCode", httpErrorCode);
        deltaEvent.AddParam("engageErrorType", engageErrorType);
        deltaEvent.AddParam("decisionPointName", decisionPointName);
        deltaEvent.AddParam("isCached", isCached);

        new DDNADesignEvent(deltaEvent);
    }

    public void ChangeElo(int elo)
    {
        // The Elo value is sent as-is, with no user info attached.
        DeltaDNA.GameEvent deltaEvent = new DeltaDNA.GameEvent("eloMultiplayer");
        deltaEvent.AddParam("eloMultiplayerValue", elo);

        new DDNADesignEvent(deltaEvent);
    }
}
