/*
 * Wraps the game's GameSparks server calls for clan data, clan rankings, chat, orb donations,
 * purchases and attack, PvE and war events, and handles messages the server pushes to the client.
 * Most methods build a LogEventRequest with an event key and attributes, send it, and in the
 * response lambda turn HasErrors into a success flag for an Action callback; some also pass on the
 * error JSON as a string. Results reach callers only through these callbacks, since every public
 * method returns void. RetrieveClanData and StartClanWar also act on the result themselves: the
 * first writes Clan.Current and drives menus, scenes and the blocking loader, and the second shows
 * localized error popups.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Messages;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameSparksManager : MonoBehaviour
{
    /// <summary>
    /// Members take the implicit values None = 0, Bronze = 1, Silver = 2 and Gold = 3.
    /// </summary>
    public enum PlayerPrestige
    {
        None,
        Bronze,
        Silver,
        Gold
    }

    public static void RetrieveClanData()
    {
        #pragma warning disable 0618
        // The reply is handled by ClanDataResponseHandler, which sets Clan.Current, so other code
        // sees the new clan only after the response arrives.
        new GetClanDataRequest().Send(ClanDataResponseHandler);
        #pragma warning restore 0618
    }
    static void ClanDataResponseHandler(GetClanDataResponse response)
    {
        // A fresh Clan is the fallback for the tolerated error cases below, so Clan.Current still
        // gets a non-null value when the server returns no clan data.
        Clan clan = new Clan();

        if (!response.HasErrors)
        {
            // If ClanData is missing on a successful reply, the text loader is shown but the
            // default Clan still goes on to become Clan.Current.
            GSData scriptData = response.ScriptData.GetGSData("ClanData");
            if (scriptData != null)
                clan.FromGSData(scriptData);
            else
                BlockingLoader.Instance.Create("Server error, please contact support@game.example", BlockingLoader.Type.Text, 0.0f);
        }
        else
        {
            // An error is treated as tolerable when it mentions DAILY_REWARDS or arrives while the
            // "Updating Clan Information" loader is showing. The loader text is read here, before
            // the branch below may destroy it.
            if (response.Errors.JSON.Contains("DAILY_REWARDS") || (BlockingLoader.Instance.Active && BlockingLoader.Instance.textField.text.Contains("Updating Clan Information")))
            {
                // The placeholder clan counts as new only in these three menu states; the flag
                // later decides whether the Results panel opens.
                if (MenuController.CurrentState == MenuState.CLAN_DISBANDED_CHAIN_OF_EVENTS || MenuController.CurrentState == MenuState.RECEIVING_REWARD || MenuController.CurrentState == MenuState.Startup)
                    clan.isNew = true;

                if (BlockingLoader.Instance.Active && BlockingLoader.Instance.textField.text.Contains("Updating Clan Information"))
                    BlockingLoader.Instance.Destroy();

                if (MenuController.CurrentState == MenuState.LoadingScreen)
                    Debug.LogError("ClanData response error: " + response.Errors.JSON);
            }
            else
            {
                // Any other error is fatal for the clan view. Clan.Current is left untouched,
                // because the early return skips the assignment, and the player is sent to the
                // SelectClan scene.
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_MISSING_CLAN"), false);
                clan = null;

                if (BlockingLoader.Instance.Active && BlockingLoader.Instance.textField.text.Contains("Updating Clan Information"))
                    BlockingLoader.Instance.Destroy();

                SceneManager.LoadScene("SelectClan", LoadSceneMode.Single);
                return;
            }
        }

        // Reached on success or on a tolerated error; a fatal error has already returned above.
        Clan.Current = clan;

        // With a live menu controller outside Startup, the result drives navigation directly.
        // Otherwise the clan data is fetched again through RTUtils.DownloadClanData.
        if (MenuController.Controller != null && MenuController.CurrentState != MenuState.Startup)
        {
            // A new clan opens Results after a 2-second argument with a true flag. An existing
            // clan opens ActiveClan or ProfileStats, depending on whether clan rank stats are
            // present.
            if (clan.isNew)
            {
                MenuController.Controller.ChangeMenuPanel(MenuState.Results, 2f, args: new object[] { true });
            }
            else
            {
				if (GameManager.Instance.HaveClanRankStats)
					MenuController.Controller.ChangeMenuPanel(MenuState.ActiveClan);
				else
					MenuController.Controller.ChangeMenuPanel(MenuState.ProfileStats);
            }

            SceneLoader.Instance.SetReady(true);

            if (PopUpManager.NumPopUps > 0)
                PopUpManager.DestroyAll();
        }
        else
        {
            RTUtils.DownloadClanData();
        }

        // The loader is closed only if it still shows the clan-update text, so a loader opened for
        // another purpose stays up.
        if (BlockingLoader.Instance.Active && BlockingLoader.Instance.textField.text.Contains("Updating Clan Information"))
            BlockingLoader.Instance.Destroy();
    }
    
    /// <summary>
    /// amount is 0 whenever success is false.
    /// </summary>
    public delegate void ReceiveTotalDonatedAmountCallback(int amount, bool success);

    /// <summary>
    /// playerRanking is -1 when the request fails, or when the player's clan is absent and no
    /// extraData came back.
    /// </summary>
    public delegate void ReceiveClanCallback(List<Clan> clans, int playerRanking, bool success);

    public static void RequestClanRanking(string teamId, ReceiveClanCallback callback)
    {
        // The leaderboard page comes from BaseData "data". Per-clan power, banner and member count
        // come separately from ScriptData "extraData", keyed by team id.
        LeaderboardDataRequest_CLAN_RANKING_QUARANTINE request = new LeaderboardDataRequest_CLAN_RANKING_QUARANTINE();
        request.Send((response) =>
        {
            List<Clan> clans = new List<Clan>();
            int playerRanking = -1;
            bool success = !response.HasErrors;
            bool playerClanFound = false;

            if(success) {
                GSData extraData = response.ScriptData.GetGSData("extraData");
                List<GSData> data = response.BaseData.GetGSDataList("data");
                int listSize = data.Count;

                for (int i = 0; i < listSize; i++)
                {
                    GSData entry = data[i];
                    string clanId = entry.GetString("teamId");
                    string clanName = entry.GetString("teamName");
                    // A missing rank, fame or xp value becomes 0 through the null-coalescing
                    // default.
                    int rank = entry.GetInt("rank") ?? 0;
                    int totalFame = entry.GetInt("LAST-totalFame") ?? 0;
                    int xp = entry.GetInt("LAST-xp") ?? 0;

                    int totalPower = 0;
                    string banner = string.Empty;
                    // Defaults to 1 but is overwritten whenever full clan info exists. A clan
                    // counts as having info only if all three keys are present and memberCount is
                    // above 0.
                    int memberCount = 1;
                    bool hasClanInfo = false;

                    if (extraData != null)
                    {
                        GSData clanInfo = extraData.GetGSData(clanId);
                        if (clanInfo != null && clanInfo.ContainsKey("totalPower") && clanInfo.ContainsKey("banner") && clanInfo.ContainsKey("memberCount"))
                        {
                            totalPower = clanInfo.GetInt("totalPower") ?? 0;
                            banner = clanInfo.GetString("banner");
                            memberCount = clanInfo.GetInt("memberCount") ?? 0;
                            if (memberCount > 0)
                                hasClanInfo = true;
                        }
                    }

                    // The player's rank is taken from the page even if that entry is later skipped
                    // for lacking clan info.
                    if (clanId == teamId)
                    {
                        playerRanking = rank;
                        playerClanFound = true;
                    }

                    if (hasClanInfo)
                    {
                        // Only leaderboard entries with complete extra info become Clan objects.
                        // Entries without it are dropped from the list returned to the callback.
                        Clan clan = new Clan(clanId, clanName, null, null, banner, null, null, 0, true, totalFame, totalPower, rank, 0, ClanWarState.None, xp, 0, 0f, 0f, 0, 0, 0, 0);
                        // Empty ClanMember placeholders are added so members.Count equals the
                        // reported memberCount; for example, a count of 12 adds 12 blank members.
                        for (int m = 0; m < memberCount; m++)
                            clan.members.Add(new ClanMember());
                        clans.Add(clan);
                    }
                }

                // When the player's clan is not on the returned page, the rank comes from
                // extraData "playerTeamRanking", or 0 if it is absent. Clan.Current is then
                // appended as-is, after the ranked entries.
                if (!playerClanFound && extraData != null)
                {
                    playerRanking = extraData.GetInt("playerTeamRanking") ?? 0;
                    if (Clan.Current != null)
                        clans.Add(Clan.Current);
                }
            }

            if(callback != null)
                callback(clans, playerRanking, success);
        });
    }
    
    public static void RequestTotalDonatedAmount(ReceiveTotalDonatedAmountCallback callback)
    {
        RequestOrbsDonated requestOrbsDonated = new RequestOrbsDonated();
        requestOrbsDonated.Send(response =>
        {
            int amount = 0;
           
            // amount keeps 0 unless the reply succeeds and carries ScriptData. Otherwise
            // "orbsDonated" is read and unwrapped with .Value.
            if(!response.HasErrors)
            {      
                GSData data = response.ScriptData;  
                if(data != null) {
                    var scriptData = response.ScriptData.GetInt("orbsDonated");
                    amount =  scriptData.Value;
                }
            }
            
            if(callback != null)
                callback(amount, !response.HasErrors);
        });
    }

    /// <summary>
    /// Sends the team chat message to the server.
    /// </summary>
    /// <param name="msg">Message.</param>
    /// <param name="callback">Callback.</param>
    public static void SendTeamChatMessageToServer(string msg, Action<bool> callback)
    {
        SendTeamChatMessageRequest request = new SendTeamChatMessageRequest();
        request.SetMessage( msg );
        // Only success or failure is reported; the reply content is not read.
        request.Send((response) =>
        {
            if(callback != null) callback(!response.HasErrors);
        });      
    }

    public static void RetrieveClanChatData(Action<List<ClanMessage>, bool> callback)
    {
        ListTeamChatRequest request = new ListTeamChatRequest();
        // The request asks for at most 50 team chat entries.
        request.SetEntryCount(50);
        request.Send((response) =>
        {
            List<ClanMessage> clanMessageList = new List<ClanMessage>();
            if(!response.HasErrors) {

                List<GSData> data = response.BaseData.GetGSDataList("messages");
                if (data != null)
                {
                    int listSize = data.Count;
                    if (listSize > 0)
                    {
                        // Iterates from the last entry to the first, so clanMessageList holds the
                        // messages in the reverse of the order received.
                        for (int i = listSize - 1; i >= 0; i--)
                        {
                            GSData clanMessageInfo = data[i];

                            string who = clanMessageInfo.GetString("who");
                            string message = clanMessageInfo.GetString("message");
                            string fromId = clanMessageInfo.GetString("fromId");
                            string id = clanMessageInfo.GetString("id");
                            // "when" is read as milliseconds since the Unix epoch and unwrapped
                            // with .Value.
                            long timestamp = clanMessageInfo.GetLong("when").Value; //UTC-time!
                            
                            DateTime dateFromUnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                            // For example, a "when" of 86,400,000 gives 1970-01-02 00:00 UTC. The
                            // resulting DateTime is of kind Utc, and any local-time conversion is
                            // left to the caller.
                            DateTime dateWhenTimeHappened = dateFromUnixEpoch.AddMilliseconds(timestamp);
                            
                            clanMessageList.Add(new ClanMessage(who, message, fromId, id, dateWhenTimeHappened));
                        }
                        
                    }
                }  
            }

            if(callback != null)
                callback(clanMessageList, !response.HasErrors);
        });
    }
    #region REBORN GAME MODE GAMESPARKS INTERNAL FUNCTIONS

    public static void CancelBackground(Action<bool, string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("CANCEL_BACKGROUND");
        request.Send((response) =>
        {
            if(callback != null) {
                if(response.HasErrors) {
                    // Failures pass the full error JSON to the callback; success passes an empty
                    // string.
                    callback(false, response.Errors.JSON);
                } else {
                    callback(true, string.Empty);
                }
            }
        });

        #pragma warning restore 0618
    }

    public static void DonateOrbsToClan(int amount, Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("DONATE_ORBS");
        // The orb amount is sent as the "amount" attribute; the reply content is not read beyond
        // HasErrors.
        request.SetEventAttribute("amount", amount);
        request.Send((response) =>
        {
            if(callback != null) {
                if(response.HasErrors) {
                    callback(false, response.Errors.JSON);
                } else {
                    callback(true, string.Empty);
                }
            }
        });

        #pragma warning restore 0618
    }

    public static void JoinUserChat(Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        // Joining, leaving and sending user chat all use the SEND_CHAT_MESSAGE event. An "action"
        // attribute marks join or leave, and a "message" attribute marks a chat line.
        request.SetEventKey("SEND_CHAT_MESSAGE");
        request.SetEventAttribute("action", "join");
        request.Send((response) =>
        {

            if(callback != null) callback(!response.HasErrors, string.Empty);

        });

        #pragma warning restore 0618
    }

    public static void SendUserChatMessageToServer(string msg, Action<bool> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("SEND_CHAT_MESSAGE");
        request.SetEventAttribute("message", msg);
        request.Send((response) =>
        {

            if(callback != null) callback(!response.HasErrors);

        });

        #pragma warning restore 0618

    }

    public static void StartBackgroundForUser(Action<bool,string> callback)
    {
       LogEventRequest request = new LogEventRequest();
       request.SetEventKey("START_BACKGROUND");
       request.Send((response) =>
           {
               string errors = string.Empty;
               if(response.HasErrors) {
                   // Only the REQUEST_PENDING entry of the error object is passed on, not the full
                   // error JSON.
                   errors = response.Errors.GetString("REQUEST_PENDING");
               }
               if(callback != null) callback(!response.HasErrors, errors);

           });
    }

    public static void TestAttackTimers(Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("ADMIN_TEST_ATTACK");
        // Sends a fixed multiplier of 5.
        request.SetEventAttribute("multiplier", 5);
        request.Send((response) =>
            {
                string errors = string.Empty;
                if(response.HasErrors) {
                    errors = response.Errors.JSON;
                }
                // The callback is invoked without a null check, so callers must supply one.
                callback(!response.HasErrors, errors);

            });

        #pragma warning restore 0618
    }

    public static void RecaptureZone(string zoneId, Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("RECAPTURE_ZONE");
        // The zone to recapture is identified only by zoneId; failures return the error JSON.
        request.SetEventAttribute("zoneId", zoneId);
        request.Send((response) =>
        {
            if(callback != null) {
                if(response.HasErrors) {
                    callback(false, response.Errors.JSON);
                } else {
                    callback(true, string.Empty);
                }
            }
        });

        #pragma warning restore 0618
    }

    public static void ReduceUpgradePower(Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("ADMIN_REDUCE_UPGRADE_POWER");
        request.Send((response) =>
            {
                string errors = string.Empty;
                if(response.HasErrors) {
                    errors = response.Errors.JSON;
                }
                // The callback is invoked directly, so a non-null callback is required.
                callback(!response.HasErrors, errors);
            });

        #pragma warning restore 0618
    }

    public static void ReduceDailyRewards(Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("ADMIN_REDUCE_DAILY_REWARDS");
        request.Send((response) =>
        {
            string errors = string.Empty;
            if(response.HasErrors) {
                errors = response.Errors.JSON;
            }
            // As with the other admin events, the callback must not be null, and failures carry
            // the error JSON.
            callback(!response.HasErrors, errors);
        });

        #pragma warning restore 0618
    }
    #endregion

    #region GAMESPARKS HELPERS

    #endregion   
    #region "LOADERS"
    public static void AddEvent(GameSparksManager.GameEvent eventData, Action<bool,string> callback, bool nonPlayer = false)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        // The event key is built from the boss id, so each boss maps to its own server event; for
        // example, a BossId of "X" sends "ADD_EVENT_X".
        request.SetEventKey("ADD_EVENT_" + eventData.BossId);
        // A missing zone is sent as an empty string rather than omitted, so both zone attributes
        // are always present.
        request.SetEventAttribute("attackerZoneId", eventData.AttackerZone != null ? eventData.AttackerZone.ZoneId : "");
        request.SetEventAttribute("defenderZoneId", eventData.DefenderZone != null ? eventData.DefenderZone.ZoneId : "");
        // The player's campaign level is attached to every added event.
        request.SetEventAttribute("playerLevel", PlayerDataManager.CampaignPlayerData.level);
        request.Send((response) => {

            string errors = string.Empty;
            if(response.HasErrors) {
                errors = response.Errors.JSON;
            }
            callback(!response.HasErrors, errors);

        });

        #pragma warning restore 0618
    }

    public static void ConfirmPurchase(string transactionToken, Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("CONFIRM_PURCHASE");
        // The store identifier from AppSettings accompanies the transaction token so the server
        // can tell which store issued it.
        request.SetEventAttribute("storeId", AppSettings.StoreIdentifier());
        request.SetEventAttribute("transactionToken", transactionToken);
        request.Send((response) =>
        {

            // Only success is reported; the error string is always empty, even on failure.
            if(callback != null) callback(!response.HasErrors, string.Empty);

        });

        #pragma warning restore 0618
    }

    public static void CancelPurchase(string transactionToken, Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("CANCEL_PURCHASE");
        request.SetEventAttribute("transactionToken", transactionToken);
        request.Send((response) =>
        {

            // As with ConfirmPurchase, failure details are not forwarded.
            if(callback != null) callback(!response.HasErrors, string.Empty);

        });

        #pragma warning restore 0618
    }

    #pragma warning disable 0618
    public static void GetClanPurchases(Action<GSData, bool> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("GET_CLAN_PURCHASES");
        request.Send((response) =>
        {
            // On error the callback is still invoked, with success false.
            if(callback != null) callback(response.BaseData, !response.HasErrors);
        });

        #pragma warning restore 0618
    }
    #pragma warning restore 0618

    public static void StartFirstAttack(GameSparksManager.GameEvent eventData, Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        // Uses the same per-boss key pattern as AddEvent, with a START_PVE_EVENT_ prefix, and
        // sends the player's current cube theme SKU as the skin.
        request.SetEventKey("START_PVE_EVENT_" + eventData.BossId);
        request.SetEventAttribute("cubeSkinId", GameManager.Instance.GameOptions.CubeTheme.SkuId);
        request.SetEventAttribute("attackerZoneId", eventData.AttackerZone != null ? eventData.AttackerZone.ZoneId : "");
        request.SetEventAttribute("defenderZoneId", eventData.DefenderZone != null ? eventData.DefenderZone.ZoneId : "");
        // Elapsed milliseconds since DateTime.MinValue (year 1), not since the Unix epoch used for
        // chat timestamps. TimeExploit.TimeRiftOffset is added before sending.
        System.TimeSpan forFear = System.DateTime.UtcNow.Subtract(DateTime.MinValue);
        long time = (long)forFear.TotalMilliseconds;
        request.SetEventAttribute("locTS", time + TimeExploit.TimeRiftOffset);
        request.Send((response) => {

            string errors = string.Empty;
            if(response.HasErrors) {
                errors = response.Errors.JSON;
            }
            // The callback is called unconditionally, so callers must pass a non-null one.
            callback(!response.HasErrors, errors);

        });

        #pragma warning restore 0618
    }

    public static void RequestPve(Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("REQUEST_PVE");
        request.Send((response) =>
        {

            string errors = string.Empty;
            if(response.HasErrors) {
                errors = response.Errors.JSON;
            }
            // A null callback is not guarded against here.
            callback(!response.HasErrors, errors);
        });

        #pragma warning restore 0618
    }

    public static void SendDebugLog(string debugString)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
            request.SetEventKey("REPORT_SMA_DEBUG_LOG");
            request.SetEventAttribute("log", debugString);
        // Fire-and-forget: the empty handler ignores both success and failure.
        request.Send((response) => { });
        #pragma warning restore 0618
    }

    public static void StartAttack(string zoneId, Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("START_ATTACK");
        request.SetEventAttribute("zoneId", zoneId);
        request.SetEventAttribute("cubeSkinId", GameManager.Instance.GameOptions.CubeTheme.SkuId);
        // Same timestamp scheme as StartFirstAttack: milliseconds since DateTime.MinValue plus
        // TimeExploit.TimeRiftOffset.
        System.TimeSpan forFear = System.DateTime.UtcNow.Subtract(DateTime.MinValue);
        long time = (long)forFear.TotalMilliseconds;
        request.SetEventAttribute("locTS", time + TimeExploit.TimeRiftOffset);
        request.Send((response) =>
        {

            string errors = string.Empty;
            if(response.HasErrors) {
                errors = response.Errors.JSON;
            }
            callback(!response.HasErrors, errors);

        });

        #pragma warning restore 0618
    }

    public static void SetPlayerFlags(Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("SET_PLAYER_FLAGS");
        request.Send((response) =>
        {
            // The server reply carries no data that is read here; only success is reported.
            if(callback != null) callback(!response.HasErrors, string.Empty);

        });

        #pragma warning restore 0618
    }

    public static void UpdateClanInfo(Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        // The event is sent only to report success back to the caller; no clan data is read from
        // the reply or stored.
        request.SetEventKey("RETRIEVE_CLAN_INFO");

        request.Send((response) =>
        {
            #pragma warning restore 0618
            if(callback != null) callback(!response.HasErrors, string.Empty);

        });
    }

    public static void AcceptWarEvent(GameEvent eventData, string actionForString, Action<bool> callback, bool check = false, bool nonPlayer = false)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        // The boss id, the action string and the attacker zone are sent, with the zone falling
        // back to an empty string when there is no attacker zone.
        request.SetEventKey("ACCEPT_WAR_EVENT");
        request.SetEventAttribute("bossId", eventData.BossId);
        request.SetEventAttribute("action", actionForString);
        request.SetEventAttribute("zoneId", eventData.AttackerZone != null ? eventData.AttackerZone.ZoneId : "");
        request.Send((response) =>
        {
            if(callback != null) callback(response.HasErrors == false);
        });

        #pragma warning restore 0618
    }

    /// <summary>
    /// The callback receives (isWar, success, alreadyInWar). isWar is true only when ScriptData
    /// "Result" equals "WAR".
    /// </summary>
    public static void StartClanWar(Action<bool,bool,bool> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("START_CLAN_WAR");
        request.Send((response) =>
        {
            bool isWar = false;

            if(!response.HasErrors) {
                GSData scriptData = response.ScriptData;
                if(scriptData != null && scriptData.ContainsKey("Result") && scriptData.GetString("Result") == "WAR")
                    isWar = true;
            } else if(response.Errors.ContainsKey("MIN_CLAN_SIZE")) {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_WAR_MIN_CLAN_SIZE"), true);
            } else if(response.Errors.ContainsKey("WAR_COOLDOWN")) {
                long cooldown = response.Errors.GetLong("WAR_COOLDOWN") ?? 0L;
                // The cooldown is clamped to 0..2147483646 so the cast to int below cannot
                // overflow or go negative.
                if(cooldown < 0L)
                    cooldown = 0L;
                if(cooldown > 2147483646L)
                    cooldown = 2147483646L;

                TimeSpan cooldownTime = MSToTimeSpan((int)cooldown);
                int hours = Mathf.RoundToInt((float)cooldownTime.TotalHours);
                // Minutes round up and hours round to the nearest whole hour. For example, 30.2
                // minutes gives 31 and the minutes message. A 90-minute span gives 90, which is
                // not below 60, so the hours message is used with 1.5 rounded to 2.
                int minutes = Mathf.CeilToInt((float)cooldownTime.TotalMinutes);
                string message = minutes < 60
                    ? RebornLocalization.Get("ERROR_WAR_COOLDOWN_MINS", new string[] { minutes.ToString() })
                    : RebornLocalization.Get("ERROR_WAR_COOLDOWN", new string[] { hours.ToString() });
                ErrorMessageManager.Instance.ShowError(message, true);
            }

            if(callback != null) {
                // alreadyInWar is detected by text search in the error JSON, and is only checked
                // when the request failed.
                bool alreadyInWar = response.HasErrors && response.Errors.JSON.Contains("ALREADY_IN_A_WAR");
                callback(isWar, !response.HasErrors, alreadyInWar);
            }
        });

        #pragma warning restore 0618
    }

    public static void EndPveAttack(string winLoss, List<string> killedMobs, Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("END_PVE_EVENT");
        request.SetEventAttribute("winner", winLoss);
        // The list is sent as an array under "survivingZones"; it must not be null, because
        // ToArray is called on it.
        request.SetEventAttribute("survivingZones", killedMobs.ToArray());
        request.Send((response) =>
        {
            string error = string.Empty;

            if(response.HasErrors) {
                // A MAX_EVENTS error message is preferred; if it is absent or empty, the full
                // error JSON is used instead.
                error = response.Errors.GetString("MAX_EVENTS");

                if(string.IsNullOrEmpty(error)) {
                    error = response.Errors.JSON;
                }
            }
            
            if (callback != null) 
                callback(!response.HasErrors, error);

        });

        #pragma warning restore 0618
    }

    public static void EndAttack(string winLoss, List<string> reconquerZones, Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("END_ATTACK");
        request.SetEventAttribute("winner", winLoss);
        // reconquerZones must be non-null for ToArray. The callback gets an empty error string
        // even on failure.
        request.SetEventAttribute("reconquerZones", reconquerZones.ToArray());
        request.Send((response) =>
        {
            if(callback != null)
                callback(!response.HasErrors, string.Empty);

        });

        #pragma warning restore 0618
    }

    public static void StartBossTreasureAttack(GameSparksManager.GameEvent eventData, Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("START_PVE_TREASURE");
        // Unlike StartFirstAttack and StartAttack, the skin comes from the event's MobCubeSkin,
        // not the player's cube theme.
        request.SetEventAttribute("cubeSkinId", eventData.MobCubeSkin);
        request.SetEventAttribute("boss_profile", eventData.BossId);
        request.SetEventAttribute("attackerZoneId", eventData.AttackerZone != null ? eventData.AttackerZone.ZoneId : "");
        System.TimeSpan forFear = System.DateTime.UtcNow.Subtract(DateTime.MinValue);
        long time = (long)forFear.TotalMilliseconds;
        // The same offset timestamp as the other attack starts is attached.
        request.SetEventAttribute("locTS", time + TimeExploit.TimeRiftOffset);
        request.Send((response) => {

            string errors = string.Empty;
            if(response.HasErrors) {
                errors = response.Errors.JSON;
            }
            callback(!response.HasErrors, errors);

        });

        #pragma warning restore 0618
    }

    public static void RegisterNotifications(string deviceID, Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("REGISTER_DEVICE_NOTIFICATIONS");
        request.SetEventAttribute("deviceId", deviceID);
        // The device type from AppSettings is sent with the id so the server can register it for
        // push notifications.
        request.SetEventAttribute("deviceType", AppSettings.DeviceType);
        request.Send((response) =>
        {

            if(callback != null) callback(!response.HasErrors, string.Empty);

        });

        #pragma warning restore 0618
    }

    public static void LeaveChat(Action<bool,string> callback)
    {
        #pragma warning disable 0618
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey("SEND_CHAT_MESSAGE");
        request.SetEventAttribute("action", "leave");
        request.Send((response) =>
        {

            // Same event as JoinUserChat, distinguished only by the "leave" action.
            if(callback != null) callback(!response.HasErrors, string.Empty);

        });

        #pragma warning restore 0618
    }
    #endregion


    #region GET SERVER EVENTS - THESE ARE SENT BY THE SERVER TO THE CLIENT
    private void ReceivedSparkMessage(SparkEvent e)
    {
        // Dispatches on the numeric type of the pushed event. Heartbeats are ignored, clan
        // messages are forwarded to ReceivedClanMessage, and any other type is only logged.
        switch(e._type)
        {
            case (int)SparkMessages.HEARTBEAT :
                break;
            case (int)SparkMessages.CLAN_MESSAGE :
                ReceivedClanMessage(e);
                break;
            default:
                Debug.Log("ReceivedSparkMessage default => " + e._type);
                break;
        }
    }

    // RELAYED EVENT FROM PLAYER
    private void ReceivedPlayerEvent(GSData data)
    {
        // The relayed payload's "event" object carries a subType. The listed subtypes are accepted
        // and do nothing, and any other value logs a warning.
        GSData eventDataJson = data.GetGSData("event");

        string subType = eventDataJson.GetString("subType");
        switch(subType)
        {
            case "CONFIRM_PURCHASE":
                break;
            case "START_PVE_EVENT_DEFAULT" :
            case "CANCEL_BACKGROUND":
                break;
            default:
                Debug.LogWarning("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! ==> ELSE IS HIT!! NOT IMPLEMENTED : " + subType);
                break;
        }
    }
    #endregion
}
