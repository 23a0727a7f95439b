/*
 * Decides which timed special offer is live, fetches the attribution gift, and keeps the
 * bought-offer state that purchase code sets and later reads back. Initialize either saves an
 * editor debug offer or works out, from the remote live settings, which of two weekly day/hour
 * windows holds the current server time, builds its GameOfferProperties and passes it to
 * SaveSpecialOffer. SaveSpecialOffer stores the properties in GameFSM.gameData and initializes
 * m_currentSpecialOffer if it has not expired. Only in that asynchronous callback does it set
 * isSpecialOfferSet and raise OnOfferConfigure for subscribed offers. The attribution gift path
 * requests a DeltaDNA engagement, turns its parameters into GameOfferProperties, initializes a
 * GameOffer and queues the generated reward as a pending gift.
 */
using DeltaDNA;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This script will manage when an offer can be shown, and forward this informations to the offers on itself
/// And also will allow configuration of this offer to a visual interface
/// </summary>
public partial class ShopOffersManager : MonoBehaviour
{
    /// <summary>
    /// Delegate event for the configure ofer method, any offer can subscribe to it and will be configured when the event be called
    /// </summary>
    public event OfferConfigure OnOfferConfigure;

    /// <summary>
    /// Singleton of the script
    /// </summary>
	public static ShopOffersManager Instance
    {
        // Lazily finds the scene instance on first access and caches it; if no ShopOffersManager
        // is in the scene, FindObjectOfType returns null and so does this property.
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ShopOffersManager>();
            }
            return instance;
        }
    }

    private void OnDestroy()
    {
        // Clearing the cache on destroy makes the next access search the scene again instead of
        // returning a destroyed object.
        instance = null;
    }

    /// <summary>
    /// Method for initialize the script and configure the offers, and the different states of each offer
    /// </summary>
    public void Initialize()
    {
        // The debug offer is used only inside the editor and only when it has an id; builds and
        // editor runs with an empty debug id always take the remote-settings path.
        if (Application.isEditor && !string.IsNullOrEmpty(m_debugSpecialOffer.id))
        {
            // DateTime.Parse throws on a string it cannot read, and ToUniversalTime treats the
            // parsed value as local time when converting it to UTC.
            m_debugSpecialOffer.expireDate = DateTime.Parse(m_debugSpecialOfferEndDate).ToUniversalTime();
            SaveSpecialOffer(m_debugSpecialOffer);
        }
        else
        {
            DownloadSpecialOffer();
        }
    }

    /// <summary>
    /// Check from deltadna the IAP config for the given decisionPintName
    /// Create the attribution gift if exists
    /// </summary>
    /// <param name="callback">Notify callback when the offer has finished</param>
    public void DownloadAtributionGift(Action<bool> callback)
    {
        // The DeltaDNA request is skipped once the gift has been claimed, so the gift is granted
        // at most once per saved game data.
        if (!GameFSM.gameData.isClaimedAttributionGift)
        {
            GetGameOfferPropertiesFromDeltaDna("Trophit",
                (gameOfferProperties, requestError) =>
                {
                    // Runs even when no properties were parsed, because SaveAtributionGift returns
                    // at once on null.
                    SaveAtributionGift(gameOfferProperties);

                    if (callback != null)
                    {
                        // The callback reports only whether properties came back, not whether the
                        // gift's GameOffer initialized, which finishes later in its own callback.
                        callback(gameOfferProperties != null);
                    }
                });
        }
        else if (callback != null)
        {
            // An already claimed gift counts as success for the caller.
            callback(true);
        }
    }

    /// <summary>
    /// Check if there is a starter offer
    /// </summary>
    /// <returns>True if there is a valid starter offer</returns>
    public static bool ThereIsAStarterPack()
    {
        return GameFSM.gameData.isStarterPackSet;
    }

    /// <summary>
    /// Return the starter offer
    /// </summary>
    /// <returns>The starter offer</returns>
    public GameOffer GetStarterPack()
    {
        return m_currentStarterPack;
    }

    /// <summary>
    /// Check if there is a special offer
    /// </summary>
    /// <returns>True if there is a valid special offer</returns>
    public static bool ThereIsASpecialOffer()
    {
        // The flag is reset to false at the start of SaveSpecialOffer and set again only by the
        // offer's Initialize callback, so this reads false until that asynchronous setup has
        // finished.
        return GameFSM.gameData.isSpecialOfferSet;
    }

    /// <summary>
    /// Return the special offer
    /// </summary>
    /// <returns>The special offer</returns>
    public GameOffer GetSpecialOffer()
    {
        return m_currentSpecialOffer;
    }

    /// <summary>
    /// Stores the id of the bought offer
    /// </summary>
    /// <param name="offerId">the bought offer id</param>
    public void SetBoughtOfferId(string offerId)
    {
        m_bougthOfferId = offerId;
    }

    /// <summary>
    /// Returns the id of the bought offer
    /// </summary>
    /// <returns>the bought offer id</returns>
    public string GetBoughtOfferId()
    {
        // Normalizes a null id to an empty string, so callers always get a non-null value.
        return !string.IsNullOrEmpty(m_bougthOfferId) ? m_bougthOfferId : string.Empty;
    }

    public void SetConsumeOfferId(string offerConsumeId)
    {
        // Unlike the bought offer id, this value is returned as stored, so the getter can give
        // back null.
        m_bougthOfferConsumeCampaingId = offerConsumeId;
    }

    public string GetConsumeOfferId()
    {
        return m_bougthOfferConsumeCampaingId;
    }

    /// <summary>
    /// Stores the chest reward info of the bought offer
    /// </summary>
    /// <param name="offer">the chest reward info</param>
    public void SetBoughtOfferContent(ChestReward.ChestRewardInfo offer)
    {
        m_bougthOfferContent = offer;
    }

    /// <summary>
    /// Returns the chest reward info of the bought offer
    /// </summary>
    /// <returns>the chest reward info</returns>
    public ChestReward.ChestRewardInfo GetBoughtOfferContent()
    {
        return m_bougthOfferContent;
    }

    /// <summary>
    /// Method that requests the IAP from DeltaDNA
    /// </summary>
    /// <param name="decisionPoint">Offer to query</param>
    /// <param name="onComplete">Callback function</param>
    private static void GetGameOfferPropertiesFromDeltaDna(string decisionPoint, Action<GameOfferProperties, bool> onComplete)
    {
        //Create new engagement
        DeltaDNA.Engagement engagement = new Engagement(decisionPoint);

        //Request engagement from DeltaDNA
        DDNA.Instance.RequestEngagement(engagement, (Dictionary<string, object> response, bool requestError) =>
        {
            // Stays null unless the response has both a non-empty "parameters" dictionary and an
            // "eventParams" entry.
            GameOfferProperties gameOfferProperties = null;

            object engagemntParameters;
            // When the response has no "parameters" key, the request error flag is forwarded;
            // every other path below reports false for it.
            bool result = response.TryGetValue("parameters", out engagemntParameters);
            if (result)
            {
                Dictionary<string, string> offerParams = new Dictionary<string, string>();
                Dictionary<string, object> parameters = (Dictionary<string, object>)engagemntParameters;
                if (parameters != null)
                {
                    foreach (KeyValuePair<string, object> kvp in parameters)
                    {
                        // A key present in both "parameters" and "eventParams" takes the
                        // "eventParams" value.
                        offerParams.Add(kvp.Key, kvp.Value.ToString());
                    }

                    // An empty parameters dictionary is treated as no offer.
                    if (offerParams.Count > 0)
                    {
                        object engagementEventParams;
                        bool eventResult = response.TryGetValue("eventParams", out engagementEventParams);
                        // Without an "eventParams" entry the properties stay null, so onComplete
                        // still runs, but with null.
                        if (eventResult)
                        {
                            var engagementEventParamsDict = (Dictionary<string, object>)engagementEventParams;
                            foreach (KeyValuePair<string, object> kvp in engagementEventParamsDict)
                            {
                                offerParams[kvp.Key] = kvp.Value.ToString();
                            }
                            //Offer is active, so the client is allowed to display it
                            gameOfferProperties = GetGameOfferPropertiesFromDictionary(offerParams);
                        }

                        if (onComplete != null)
                        {
                            onComplete(gameOfferProperties, false);
                        }
                    }
                    else if (onComplete != null)
                    {
                        onComplete(null, false);
                    }
                }
                else if (onComplete != null)
                {
                    onComplete(null, false);
                }
            }
            else if (onComplete != null)
            {
                onComplete(null, requestError);
            }
        });
    }

    /// <summary>
    /// Method for create an special offer with all the configs
    /// </summary>
    /// <param name="offerParameters">offer parameters</param>
    /// <returns>GameOfferProperties with the configs</returns>
    private static GameOfferProperties GetGameOfferPropertiesFromDictionary(Dictionary<string, string> offerParameters)
    {
        string value;
        // Each field is set only when its key is present and, for booleans, parses; any other
        // field keeps the default of a new GameOfferProperties.
        GameOfferProperties gameOfferProperties = new GameOfferProperties();

        bool offerInfoIdResult = offerParameters.TryGetValue("offerInfoId", out value);
        if (offerInfoIdResult)
        {
            gameOfferProperties.id = value;
        }

        // The duration has the form of days followed by 'd' and/or hours followed by 'h'. For
        // example "2d5h": the 'd' is at index 1 and gives 2 days, the 'h' is at index 3, so the
        // hours are read from Substring(2, 1) = "5", and the expiry becomes server time plus 2
        // days and 5 hours.
        bool offerInfoDurationResult = offerParameters.TryGetValue("offerInfoDuration", out value);
        if (offerInfoDurationResult)
        {
            int days = 0;
            int hours = 0;
            int addedDays = 0;
            if (value.Contains("d"))
            {
                addedDays = value.IndexOf('d');
                // A failed TryParse sets the out value to 0, so an unreadable part adds nothing to
                // the expiry.
                int.TryParse(value.Substring(0, addedDays), out days);
            }

            if (value.Contains("h"))
            {
                int endHours = value.IndexOf('h');
                string hoursString;
                // When there is no day part, for example "12h", the hours are everything before
                // the 'h'.
                if (addedDays > 0)
                {
                    hoursString = value.Substring(addedDays + 1, endHours - addedDays  - 1);
                }
                else
                {
                    hoursString = value.Substring(0, endHours);
                }
                int.TryParse(hoursString, out hours);
            }

            DateTime t_offerEndTime = TimeManager.Instance.GetServerTime();
            t_offerEndTime = t_offerEndTime.AddDays(days);
            t_offerEndTime = t_offerEndTime.AddHours(hours);
            gameOfferProperties.expireDate = t_offerEndTime;
        }

        bool offerInfoShowDurationResult = offerParameters.TryGetValue("offerInfoShowDuration", out value);
        if (offerInfoShowDurationResult)
        {
            bool showDuration;
            // bool.TryParse accepts "true" or "false" in any letter case; any other text leaves
            // the field at its default.
            bool showDurationResult = bool.TryParse(value, out showDuration);
            if (showDurationResult)
            {
                gameOfferProperties.showDuration = showDuration;
            }
        }

        bool offerInfoInApp1IdResult = offerParameters.TryGetValue("offerInfoInApp1Id", out value);
        if (offerInfoInApp1IdResult)
        {
            gameOfferProperties.inApp1Id = value;
        }

        bool offerInfoInApp2IdResult = offerParameters.TryGetValue("offerInfoInApp2Id", out value);
        if (offerInfoInApp2IdResult)
        {
            gameOfferProperties.inApp2Id = value;
        }

        bool offerInfoInApp3IdResult = offerParameters.TryGetValue("offerInfoInApp3Id", out value);
        if (offerInfoInApp3IdResult)
        {
            gameOfferProperties.inApp3Id = value;
        }

        bool offerInfoAllowMultiplePurchasesResult = offerParameters.TryGetValue("offerInfoAllowMultiplePurchases", out value);
        if (offerInfoAllowMultiplePurchasesResult)
        {
            bool allowMultiplePurchases;
            bool allowMultiplePurchasesResult = bool.TryParse(value, out allowMultiplePurchases);
            if (allowMultiplePurchasesResult)
            {
                gameOfferProperties.allowMultiplePurchases = allowMultiplePurchases;
            }
        }

        // Without this key the duration-based expiry, if any, is final.
        bool responseEngagementNameResult = offerParameters.TryGetValue("responseEngagementName", out value);
        if (!responseEngagementNameResult)
        {
            return gameOfferProperties;
        }
        // The full engagement name is kept as the consume id, even when the date suffix that
        // follows cannot be parsed.
        gameOfferProperties.consumeId = value;
        DateTime t_offerEndTime2;

        // The expiry can be overridden only when the name holds exactly one '#'; the text after it
        // is a date with '-' separators, optionally followed by a space and a time with ':'
        // separators.
        string[] splitedOfferId = value.Split('#');

        if (splitedOfferId.Length != 2)
        {
            return gameOfferProperties;
        }

        string[] day_hour = splitedOfferId[1].Split(' ');

        // With exactly one space, date and time are both required. Any other number of
        // space-separated pieces falls to the else branch, which reads only the first piece as a
        // date.
        if (day_hour.Length == 2)
        {
            string[] offerDayString = day_hour[0].Split('-');
            string[] offerHourString = day_hour[1].Split(':');

            if (offerDayString.Length == 3 && offerHourString.Length == 3)
            {
                int year;
                int month;
                int day;
                int hour;
                int minute;
                int second;
                // Any non-numeric component abandons the override and keeps the expiry taken from
                // the duration.
                if (!int.TryParse(offerDayString[0], out year) || !int.TryParse(offerDayString[1], out month) || !int.TryParse(offerDayString[2], out day) ||
                    !int.TryParse(offerHourString[0], out hour) || !int.TryParse(offerHourString[1], out minute) || !int.TryParse(offerHourString[2], out second))
                {
                    return gameOfferProperties;
                }

                // The new DateTime has an unspecified Kind; it replaces any expiry computed from
                // offerInfoDuration.
                t_offerEndTime2 = new DateTime(year, month, day, hour, minute, second);
                gameOfferProperties.expireDate = t_offerEndTime2;
            }
        }
        else
        {
            string[] offerDayString = day_hour[0].Split('-');
            if (offerDayString.Length == 3)
            {
                int year;
                int month;
                int day;

                if (!int.TryParse(offerDayString[0], out year) || !int.TryParse(offerDayString[1], out month) || !int.TryParse(offerDayString[2], out day))
                {
                    return gameOfferProperties;
                }

                // With a date alone, the expiry is midnight at the start of that day.
                t_offerEndTime2 = new DateTime(year, month, day);
                gameOfferProperties.expireDate = t_offerEndTime2;
            }
        }

        return gameOfferProperties;
    }

    /// <summary>
    /// Create reward from the given chest reward
    /// </summary>
    /// <param name="chestReward">the offer reward</param>
    /// <param name="chestModelPath">the offer chest model</param>
    /// <returns>the generated reward from the offer</returns>
    private RewardsRegistry CreateReward(ChestReward.ChestRewardInfo chestReward, string chestModelPath)
    {
        // The reward is scaled to the player's tweaked fighter metalevel; the two trailing flags
        // are passed to the generator unchanged.
        int playerLevel = GameFSM.gameData.GetFightersTweakedMetalevel();
        var rewardEvent = m_rewardGenerator.GenerateReward(
           chestReward,
           playerLevel,
           chestModelPath,
           false,
           true);

        return rewardEvent;
    }

    /// <summary>
    /// Method for download the special offer from the cloud
    /// </summary>
    private void DownloadSpecialOffer()
    {

        GameOfferProperties currentOfferProperties;

        int startDayOfTheWeek;
        int endDayOfTheWeek;
        int currentDayOfTheWeek;
        int hourOfTheDay;

        // All day, hour, name and in-app values for both weekly windows come from the live remote
        // settings.
        var offerSettings = RemoteSettingsController.Instance.LiveSettings;

        DateTime universalTime = TimeManager.Instance.GetServerTime();
        // Day names are turned into DayOfWeek values and then into their positions in
        // m_daysOfTheWeek, so the window comparisons below use those positions.
        startDayOfTheWeek = GetDayOfTheWeekIndex(GetDayOfTheWeek(offerSettings.Offer1StartDay));
        endDayOfTheWeek = GetDayOfTheWeekIndex(GetDayOfTheWeek(offerSettings.Offer1FinishDay));

        currentDayOfTheWeek = GetDayOfTheWeekIndex(universalTime.DayOfWeek);
        hourOfTheDay = universalTime.Hour;

        // A window that wraps past the end of the week gets its end moved one week later, since
        // start + (Length - start) equals Length. For example, with seven entries, start 5 and end
        // 1, the end becomes 8.
        if (endDayOfTheWeek < startDayOfTheWeek)
        {
            endDayOfTheWeek += startDayOfTheWeek + (m_daysOfTheWeek.Length - startDayOfTheWeek);
        }

        // Offer 1
        if ((currentDayOfTheWeek > startDayOfTheWeek || (currentDayOfTheWeek == startDayOfTheWeek && hourOfTheDay > offerSettings.Offer1StartHour)) &&
            currentDayOfTheWeek <= endDayOfTheWeek)
        {
            currentOfferProperties = GetOfferFromData(startDayOfTheWeek, endDayOfTheWeek, offerSettings.Offer1StartHour, offerSettings.Offer1FinishHour,
                offerSettings.Offer1Name, offerSettings.Offer1Id, offerSettings.Offer1ShowDuration,
                offerSettings.Offer1InApp1, offerSettings.Offer1InApp2, offerSettings.Offer1InApp3, offerSettings.Offer1MultiPurchase);
        }
        // Offer 2
        else
        {
            // Offer 2 is considered only when offer 1's window does not match, so offer 1 wins
            // whenever both windows hold the current time.
            int secondStartDayOfTheWeek = GetDayOfTheWeekIndex(GetDayOfTheWeek(offerSettings.Offer2StartDay));
            int secondEndDayOfTheWeek = GetDayOfTheWeekIndex(GetDayOfTheWeek(offerSettings.Offer2FinishDay));

            if (secondEndDayOfTheWeek < secondStartDayOfTheWeek)
            {
                secondEndDayOfTheWeek += secondStartDayOfTheWeek + (m_daysOfTheWeek.Length - secondStartDayOfTheWeek);
            }

            if ((currentDayOfTheWeek > secondStartDayOfTheWeek || (currentDayOfTheWeek == secondStartDayOfTheWeek && hourOfTheDay > offerSettings.Offer2StartHour)) &&
                currentDayOfTheWeek <= secondEndDayOfTheWeek)
            {
                currentOfferProperties = GetOfferFromData(secondStartDayOfTheWeek, secondEndDayOfTheWeek, offerSettings.Offer2StartHour, offerSettings.Offer2FinishHour,
                    offerSettings.Offer2Name, offerSettings.Offer2Id, offerSettings.Offer2ShowDuration,
                    offerSettings.Offer2InApp1, offerSettings.Offer2InApp2, offerSettings.Offer2InApp3, offerSettings.Offer2MultiPurchase);
            }
            else
            {
                // With neither window active, an empty properties object is saved; whether it then
                // counts as an offer is decided by gameData in SaveSpecialOffer.
                currentOfferProperties = new GameOfferProperties();
            }
        }

        SaveSpecialOffer(currentOfferProperties);
    }

    /// <summary>
    /// Method for get a special offer from the given paramenters
    /// </summary>
    private GameOfferProperties GetOfferFromData(int offerStartDayIndex, int offerEndDayIndex, int offerStartHour, int offerEndHour, string offerName, string offerId,
            bool offerShowDuration, string offerInApp1, string offerInApp2, string offerInApp3, bool offerMultipurchase)
    {
        DateTime currentTime = TimeManager.Instance.GetServerTime();
        int currentDayIndex = GetDayOfTheWeekIndex(currentTime.DayOfWeek);
        GameOfferProperties offerProperties = new GameOfferProperties();
        offerProperties.id = offerId;

        // The expiry is the end day of this week at the finish hour on the hour. For example,
        // current index 2, end index 4 and finish hour 20 give two days from now at 20:00:00.
        offerProperties.expireDate = currentTime.AddDays(offerEndDayIndex - currentDayIndex);
        offerProperties.expireDate = new DateTime(offerProperties.expireDate.Year, offerProperties.expireDate.Month, offerProperties.expireDate.Day, offerEndHour, 0, 0);

        offerProperties.consumeId = offerName;

        // Steps back from today to the window's start day and sets the start hour, which gives the
        // window's first moment.
        TimeSpan difference = new TimeSpan((currentDayIndex - offerStartDayIndex), 0, 0, 0);
        DateTime firstDay = currentTime.Subtract(difference);
        firstDay = new DateTime(firstDay.Year, firstDay.Month, firstDay.Day, offerStartHour, 0, 0);
        // The campaign label joins the window's start and end times, formatted with the current
        // culture's DateTime.ToString.
        string campaign = string.Format("{0}_SpecialOffer_{1}", firstDay.ToString(), offerProperties.expireDate.ToString());
        // The A/B test event is sent each time the offer is built, under the offer name that is
        // also used as the consume id.
        EventTracker.Instance.AbTest(offerName, campaign);

        offerProperties.showDuration = offerShowDuration;
        offerProperties.inApp1Id = offerInApp1;
        offerProperties.inApp2Id = offerInApp2;
        offerProperties.inApp3Id = offerInApp3;
        offerProperties.allowMultiplePurchases = offerMultipurchase;

        return offerProperties;
    }

    /// <summary>
    /// Method for save an special offer
    /// </summary>
    /// <param name="gameOfferProperties">offer config</param>
    private void SaveSpecialOffer(GameOfferProperties gameOfferProperties)
    {
        // Cleared first so that callers see no special offer until the Initialize callback below
        // sets the flag again.
        GameFSM.gameData.isSpecialOfferSet = false;

        //Check if there is an special offer
        if (gameOfferProperties != null)
        {
            GameFSM.gameData.SetSpecialOfferInfo(gameOfferProperties);
        }

        if (GameFSM.gameData.ThereIsASpecialOffer())
        {
            m_currentSpecialOffer.properties = GameFSM.gameData.GetSpecialOfferProperties();

            // An expired stored offer is not initialized and its saved properties are cleared.
            if (m_currentSpecialOffer.properties.expireDate > TimeManager.Instance.GetServerTime())
            {
                //Initialice the offer
                m_currentSpecialOffer.Initialize((bool obj) =>
                {
                    // The flag takes the success value from Initialize, but subscribers and the
                    // engagement event are notified whether it succeeded or not.
                    GameFSM.gameData.isSpecialOfferSet = obj;

                    if (OnOfferConfigure != null)
                    {
                        OnOfferConfigure();
                    }

                    EventTracker.Instance.EngageCustom(m_currentSpecialOffer.properties);
                });
            }
            else
            {
                GameFSM.gameData.specialOfferProperties = null;
            }
        }
    }

    /// <summary>
    /// Method for save an attribution gift
    /// </summary>
    /// <param name="gameOfferProperties">offer config</param>
    private void SaveAtributionGift(GameOfferProperties gameOfferProperties)
    {
        //Initialice the offer
        if (gameOfferProperties == null)
        {
            // With no properties, nothing is recorded, so the gift stays unclaimed and
            // DownloadAtributionGift will request it again next time.
            return;
        }

        GameOffer attributionGift = new GameOffer();
        attributionGift.properties = gameOfferProperties;
        attributionGift.Initialize((bool succes) =>
        {
            if (succes)
            {
                // The gift reward is built from the offer's first content entry and shown with the
                // "Gift_Chest" model.
                var reward = CreateReward(attributionGift.content.offer1, "Gift_Chest");
                reward.isAGift = true;

                // The claimed flag and the pending reward are set only after successful
                // initialization; on failure the gift can be requested again.
                GameFSM.gameData.isClaimedAttributionGift = true;
                GameFSM.gameData.StorePendingReward(reward);

                EventTracker.Instance.EngageCustom(gameOfferProperties);
            }
        });
    }

    /// <summary>
    /// Method that returns a dayOfTheWeek as a DayOfWeek
    /// </summary>
    /// <param name="dayOfTheWeek">a day of the week</param>
    /// <returns>Returns a dayOfTheWeek as a DayOfWeek</returns>
    private static DayOfWeek GetDayOfTheWeek(string dayOfTheWeek)
    {
        // Friday is the fallback for a null or unrecognized name.
        DayOfWeek daysOfTheWeek = DayOfWeek.Friday;
        if (dayOfTheWeek != null)
        {
            // The static lookup is built once on first use and shared by all later calls.
            if (dayOfTheWeekDictionary == null)
            {
                dayOfTheWeekDictionary = new Dictionary<string, int>(7);
                dayOfTheWeekDictionary.Add("Monday", 0);
                dayOfTheWeekDictionary.Add("Tuesday", 1);
                dayOfTheWeekDictionary.Add("Wednesday", 2);
                dayOfTheWeekDictionary.Add("Thursday", 3);
                dayOfTheWeekDictionary.Add("Friday", 4);
                dayOfTheWeekDictionary.Add("Saturday", 5);
                dayOfTheWeekDictionary.Add("Sunday", 6);
            }

            int dayOfTheWeekInt;
            // Lookup uses the dictionary's default comparer, so names must match in case exactly,
            // for example "Monday" and not "monday".
            if (dayOfTheWeekDictionary.TryGetValue(dayOfTheWeek, out dayOfTheWeekInt))
            {
                switch (dayOfTheWeekInt)
                {
                    case 0:
                        {
                            daysOfTheWeek = DayOfWeek.Monday;
                            break;
                        }

                    case 1:
                        {
                            daysOfTheWeek = DayOfWeek.Tuesday;
                            break;
                        }

                    case 2:
                        {
                            daysOfTheWeek = DayOfWeek.Wednesday;
                            break;
                        }

                    case 3:
                        {
                            daysOfTheWeek = DayOfWeek.Thursday;
                            break;
                        }

                    case 4:
                        {
                            daysOfTheWeek = DayOfWeek.Friday;
                            break;
                        }

                    case 5:
                        {
                            daysOfTheWeek = DayOfWeek.Saturday;
                            break;
                        }

                    case 6:
                        {
                            daysOfTheWeek = DayOfWeek.Sunday;
                            break;
                        }
                }
            }
        }

        return daysOfTheWeek;
    }

    /// <summary>
    /// Method that returns the index of a dayOfTheWeek
    /// </summary>
    /// <param name="day">A day of the week</param>
    /// <returns>index of the day</returns>
    private int GetDayOfTheWeekIndex(DayOfWeek day)
    {
        // Returns 0 when the day is absent from m_daysOfTheWeek, which is the same result as a
        // match at the first entry.
        int startDayIndex = 0;

        for (int i = 0; i < m_daysOfTheWeek.Length; i++)
        {
            // No break, so if a day appears more than once the last matching index is kept.
            if (day == m_daysOfTheWeek[i])
            {
                startDayIndex = i;
            }
        }

        return startDayIndex;
    }

    /// <summary>
    /// Method that returns path for an unlocked statue
    /// </summary>
    /// <param name="unlock">an unlocked content</param>
    public static string GetUnlockClassStatuePath(FighterTypeUnlockSO.UnlockGroupSerializableContent unlock)
    {
        // Unlock groups without a case here return an empty path.
        string result = string.Empty;

        switch (unlock.unlockGroup)
        {
            case FighterTypeUnlockSO.UnlockGroup.SS_FEMALE:
                result = "Statues/Fighter_Statue_SS_Female";
                break;
            case FighterTypeUnlockSO.UnlockGroup.TH_DUMB:
                result = "Statues/Fighter_Statue_TH_Dumb";
                break;
            case FighterTypeUnlockSO.UnlockGroup.TH_FEMALE:
                result = "Statues/Fighter_Statue_TH_Female";
                break;
            case FighterTypeUnlockSO.UnlockGroup.DW_MALE:
                result = "Statues/Fighter_Statue_DW_Male";
                break;
            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Editor-only test offer: Initialize saves it instead of downloading when its id is not empty.
    /// </summary>
    [Header("Debug")]

    [SerializeField]
    private GameOfferProperties m_debugSpecialOffer;

    /// <summary>
    /// Parsed with DateTime.Parse and converted to UTC, then used as the debug offer's expiry; the
    /// parse throws when the text cannot be read.
    /// </summary>
    [SerializeField]
    private string m_debugSpecialOfferEndDate;
}
