/*
 * Holds experiment settings for several features and two offer configurations, stored as
 * Unity-serialized private fields. Each field is exposed through a get/set property that reads and
 * writes it directly. Each experiment has an experiment name, a group name and either an on/off
 * flag or a SegmentTypes value, and FTUE and targeting also carry a start date kept as a string.
 * Each offer keeps start and finish days as strings with separate integer hours, an id, a duration
 * string, three in-app strings and two display flags. A list of UnlockedFeature values can be
 * checked for membership.
 */
using UnityEngine;

public class GameSettingsSO : ScriptableObject
{
    #region Serialized
    /// <summary>
    /// PIGGY_BANK
    /// </summary>
    [Header("Piggy Bank")]
    [SerializeField] private string m_piggyBankExperimentName = "";
    /// <summary>
    /// Empty by default; nothing here checks that it pairs with a valid experiment name.
    /// </summary>
    [SerializeField] private string m_piggyBankGroupName = "";
    /// <summary>
    /// Defaults to false, so the piggy bank flag is off until set.
    /// </summary>
    [SerializeField] private bool m_piggyBank = false;

    /// <summary>
    /// FTUE
    /// </summary>
    [Header("FTUE")]
    [SerializeField] private string m_ftueExperimentName = "";
    [SerializeField] private string m_ftueGroupName = "";
    /// <summary>
    /// Unlike the boolean flags, this feature picks a SegmentTypes value and defaults to Variant1.
    /// </summary>
    [SerializeField] private SegmentTypes m_ftue = SegmentTypes.Variant1;
    /// <summary>
    /// Kept as a raw string; this class never parses it, so its format is up to whoever reads
    /// FtueStartDate.
    /// </summary>
    [SerializeField] private string m_ftueStartDate = "";

    /// <summary>
    /// CUSTOMIZATION
    /// </summary>
    [Header("Customization")]
    [SerializeField] private string m_customizationExperimentName = "";
    [SerializeField] private string m_customizationGroupName = "";
    /// <summary>
    /// Also a SegmentTypes choice, defaulting to Variant1.
    /// </summary>
    [SerializeField] private SegmentTypes m_customization = SegmentTypes.Variant1;

    /// <summary>
    /// NEW_STORE
    /// </summary>
    [Header("New Store")]
    [SerializeField] private string m_newStoreExperimentName = "";
    [SerializeField] private string m_newStoreGroupName = "";
    /// <summary>
    /// Defaults to false.
    /// </summary>
    [SerializeField] private bool m_newStore = false;

    /// <summary>
    /// TARGETING
    /// </summary>
    [Header("Targeting")]
    [SerializeField] private string m_targetingExperimentName = "";
    [SerializeField] private string m_targetingGroupName = "";
    [SerializeField] private bool m_targeting = false;
    /// <summary>
    /// Raw string like the FTUE start date; no parsing or validation here.
    /// </summary>
    [SerializeField] private string m_targetingStartDate = "";

    /// <summary>
    /// FREE_BUTTON
    /// </summary>
    [Header("Free Button")]
    [SerializeField] private string m_freeButtonExperimentName = "";
    [SerializeField] private string m_freeButtonGroupName = "";
    /// <summary>
    /// Defaults to false.
    /// </summary>
    [SerializeField] private bool m_freeButton = false;

    /// <summary>
    /// OFFER 1
    /// </summary>
    [Header("Offers 1")]
    [SerializeField] private string m_offer1Name = "";
    /// <summary>
    /// The day is a string and the hour a separate int, so a caller must combine both to get a
    /// start moment.
    /// </summary>
    [SerializeField] private string m_offer1StartDay = "";
    /// <summary>
    /// No range check; any int the inspector or a setter supplies is stored as is.
    /// </summary>
    [SerializeField] private int m_offer1StartHour = 0;
    [SerializeField] private string m_offer1FinishDay = "";
    [SerializeField] private int m_offer1FinishHour = 0;
    [SerializeField] private string m_offer1Id = "";
    /// <summary>
    /// Kept as a string, not a number or TimeSpan; conversion is left to readers.
    /// </summary>
    [SerializeField] private string m_offer1Duration = "";
    /// <summary>
    /// Three separate in-app slots; empty strings are stored as is, with nothing marking a slot as
    /// unused.
    /// </summary>
    [SerializeField] private string m_offer1InApp1 = "";
    [SerializeField] private string m_offer1InApp2 = "";
    [SerializeField] private string m_offer1InApp3 = "";
    /// <summary>
    /// Both flags default to false.
    /// </summary>
    [SerializeField] private bool m_offer1ShowDuration = false;
    [SerializeField] private bool m_offer1MultiPurchase = false;

    /// <summary>
    /// OFFER 2
    /// </summary>
    [Header("Offers 2")]
    [SerializeField] private string m_offer2Name = "";
    /// <summary>
    /// Offer 2 mirrors offer 1 field for field, with the same string day and int hour split.
    /// </summary>
    [SerializeField] private string m_offer2StartDay = "";
    [SerializeField] private int m_offer2StartHour = 0;
    [SerializeField] private string m_offer2FinishDay = "";
    [SerializeField] private int m_offer2FinishHour = 0;
    [SerializeField] private string m_offer2Id = "";
    [SerializeField] private string m_offer2Duration = "";
    [SerializeField] private string m_offer2InApp1 = "";
    [SerializeField] private string m_offer2InApp2 = "";
    [SerializeField] private string m_offer2InApp3 = "";
    [SerializeField] private bool m_offer2ShowDuration = false;
    [SerializeField] private bool m_offer2MultiPurchase = false;

    /// <summary>
    /// Features the live settings unlock for this user; none unless the settings list them.
    /// </summary>
    [Header("Unlocked Features")]
    [SerializeField] private System.Collections.Generic.List<UnlockedFeature> m_unlockedFeatures = new System.Collections.Generic.List<UnlockedFeature>();
    #endregion

    #region Properties

    // Experiments

    public string PiggyBankExperimentName { get => m_piggyBankExperimentName; set => m_piggyBankExperimentName = value; }
    /// <summary>
    /// Setters write the serialized field directly, so a value set at runtime replaces the
    /// inspector value for every reader of this instance.
    /// </summary>
    public string PiggyBankGroupName { get => m_piggyBankGroupName; set => m_piggyBankGroupName = value; }
    public string FtueExperimentName { get => m_ftueExperimentName; set => m_ftueExperimentName = value; }
    public string FtueGroupName { get => m_ftueGroupName; set => m_ftueGroupName = value; }
    public string CustomizationExperimentName { get => m_customizationExperimentName; set => m_customizationExperimentName = value; }
    public string CustomizationGroupName { get => m_customizationGroupName; set => m_customizationGroupName = value; }
    public string NewStoreExperimentName { get => m_newStoreExperimentName; set => m_newStoreExperimentName = value; }
    public string NewStoreGroupName { get => m_newStoreGroupName; set => m_newStoreGroupName = value; }
    public string TargetingExperimentName { get => m_targetingExperimentName; set => m_targetingExperimentName = value; }
    public string TargetingGroupName { get => m_targetingGroupName; set => m_targetingGroupName = value; }

    /// <summary>
    /// Offer names sit with the experiment names, apart from the other offer properties further
    /// down.
    /// </summary>
    public string Offer1Name { get => m_offer1Name; set => m_offer1Name = value; }
    public string Offer2Name { get => m_offer2Name; set => m_offer2Name = value; }

    // Enable - Disable

    public bool PiggyBank { get => m_piggyBank; set => m_piggyBank = value; }
    public SegmentTypes Ftue { get => m_ftue; set => m_ftue = value; }
    public SegmentTypes Customization { get => m_customization; set => m_customization = value; }
    public bool NewStore { get => m_newStore; set => m_newStore = value; }
    public bool Targeting { get => m_targeting; set => m_targeting = value; }

    // Offers

    public string Offer1StartDay { get => m_offer1StartDay; set => m_offer1StartDay = value; }
    /// <summary>
    /// Returned unchanged, with no clamping to a day's hours.
    /// </summary>
    public int Offer1StartHour { get => m_offer1StartHour; set => m_offer1StartHour = value; }
    public string Offer1FinishDay { get => m_offer1FinishDay; set => m_offer1FinishDay = value; }
    public int Offer1FinishHour { get => m_offer1FinishHour; set => m_offer1FinishHour = value; }

    public string Offer1Id { get => m_offer1Id; set => m_offer1Id = value; }
    /// <summary>
    /// Returns the raw duration string.
    /// </summary>
    public string Offer1Duration { get => m_offer1Duration; set => m_offer1Duration = value; }
    public string Offer1InApp1 { get => m_offer1InApp1; set => m_offer1InApp1 = value; }
    public string Offer1InApp2 { get => m_offer1InApp2; set => m_offer1InApp2 = value; }
    public string Offer1InApp3 { get => m_offer1InApp3; set => m_offer1InApp3 = value; }
    public bool Offer1ShowDuration { get => m_offer1ShowDuration; set => m_offer1ShowDuration = value; }
    public bool Offer1MultiPurchase { get => m_offer1MultiPurchase; set => m_offer1MultiPurchase = value; }

    public string Offer2StartDay { get => m_offer2StartDay; set => m_offer2StartDay = value; }
    /// <summary>
    /// Same unchecked int as the offer 1 hours.
    /// </summary>
    public int Offer2StartHour { get => m_offer2StartHour; set => m_offer2StartHour = value; }
    public string Offer2FinishDay { get => m_offer2FinishDay; set => m_offer2FinishDay = value; }
    public int Offer2FinishHour { get => m_offer2FinishHour; set => m_offer2FinishHour = value; }

    public string Offer2Id { get => m_offer2Id; set => m_offer2Id = value; }
    public string Offer2Duration { get => m_offer2Duration; set => m_offer2Duration = value; }
    public string Offer2InApp1 { get => m_offer2InApp1; set => m_offer2InApp1 = value; }
    public string Offer2InApp2 { get => m_offer2InApp2; set => m_offer2InApp2 = value; }
    public string Offer2InApp3 { get => m_offer2InApp3; set => m_offer2InApp3 = value; }
    public bool Offer2ShowDuration { get => m_offer2ShowDuration; set => m_offer2ShowDuration = value; }
    public bool Offer2MultiPurchase { get => m_offer2MultiPurchase; set => m_offer2MultiPurchase = value; }

    /// <summary>
    /// The free button settings are exposed here, after the offers, even though their fields sit
    /// before them.
    /// </summary>
    public string FreeButtonExperimentName { get => m_freeButtonExperimentName; set => m_freeButtonExperimentName = value; }
    public string FreeButtonGroupName { get => m_freeButtonGroupName; set => m_freeButtonGroupName = value; }
    public bool FreeButton { get => m_freeButton; set => m_freeButton = value; }

    /// <summary>
    /// Both start dates are returned as the stored strings.
    /// </summary>
    public string FtueStartDate { get => m_ftueStartDate; set => m_ftueStartDate = value; }
    public string TargetingStartDate { get => m_targetingStartDate; set => m_targetingStartDate = value; }

    /// <summary>
    /// Returns true only if the feature is in the serialized list, by Contains equality; with the
    /// default empty list it returns false for every feature.
    /// </summary>
    public bool UnlockedFeaturesIfInitialSetup(UnlockedFeature _feature)
    {
        return m_unlockedFeatures.Contains(_feature);
    }


    #endregion
}
