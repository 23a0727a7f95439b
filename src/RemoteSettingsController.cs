/*
 * Builds a runtime settings asset from remote settings, falling back field by field to a
 * serialized default asset, and reports A/B test groups to EventTracker. Awake publishes the
 * instance and creates an empty live asset. Initialized must run after that, and after
 * GameFSM.gameData holds the user's creation date. FTUE and targeting values come from remote only
 * for users created on or after each group's start date; otherwise the whole group is reset to
 * defaults. The piggy bank flag is also pushed to HardCoinsSavingsController.
 */
using System;using VALVAVEL.Utils;using UnityEngine;
public partial class RemoteSettingsController:MonoBehaviour{
/// <summary>
/// Set in Awake and cleared in OnDestroy, so Instance is null before Awake and after destruction; a
/// later instance overwrites an earlier one.
/// </summary>
static RemoteSettingsController instace;
[SerializeField] GameSettingsSO m_defaultSettings;
/// <summary>
/// Created in Awake as a new asset with its own field values, not taken from m_defaultSettings; it
/// holds remote values only after Initialized runs.
/// </summary>
GameSettingsSO m_liveSettings;
/// <summary>
/// Serialized value exposed through SecondsForFreeButtonToAppear; Initialized leaves it unchanged.
/// </summary>
[SerializeField] int m_secondsForFreeButtonToAppear;
public static RemoteSettingsController Instance{get{return instace;}}public GameSettingsSO LiveSettings{get{return m_liveSettings;}set{m_liveSettings = value;}}public int SecondsForFreeButtonToAppear{get{return m_secondsForFreeButtonToAppear;}set{m_secondsForFreeButtonToAppear = value;}}void Awake(){instace = this;
m_liveSettings = ScriptableObject.CreateInstance<GameSettingsSO>();}void OnDestroy(){instace = null;}public void Initialized(){
// Each Get call returns the remote value for its key, or the default asset's value when the key is
// absent.
m_liveSettings.PiggyBankExperimentName = RemoteSettings.GetString("PiggyBankExperimentName",m_defaultSettings.PiggyBankExperimentName);
m_liveSettings.PiggyBankGroupName = RemoteSettings.GetString("PiggyBankGroupName",m_defaultSettings.PiggyBankGroupName);
m_liveSettings.PiggyBank = RemoteSettings.GetBool("PiggyBankOption",m_defaultSettings.PiggyBank);
m_liveSettings.FtueStartDate = RemoteSettings.GetString("FTUEStartDate",m_defaultSettings.FtueStartDate);
// The start date is read from remote before it is parsed. If parsing fails, the else branch resets
// every FTUE field, including the start date, to its default.
DateTime dateFtue;var success = DateTime.TryParse(m_liveSettings.FtueStartDate,out dateFtue);
// Only users created on or after the start date get remote FTUE values. Their group is reported
// without the NO EXPERIMENT check that is applied later to other groups.
if(success && dateFtue <= GameFSM.gameData.m_createUserDate)
{
	// The default enum goes in as ToString() text because the remote value is a string; ToEnum
	// then turns the result into SegmentTypes.
	m_liveSettings.Ftue = RemoteSettings.GetString("FTUEOption",m_defaultSettings.Ftue.ToString()).ToEnum<SegmentTypes>(SegmentTypes.A);
	m_liveSettings.FtueExperimentName = RemoteSettings.GetString("FTUEExperimentName",m_defaultSettings.FtueExperimentName);
	m_liveSettings.FtueGroupName = RemoteSettings.GetString("FTUEGroupName",m_defaultSettings.FtueGroupName);
	EventTracker.Instance.AbTest(m_liveSettings.FtueGroupName,m_liveSettings.FtueExperimentName);
}
else{
	m_liveSettings.FtueStartDate = m_defaultSettings.FtueStartDate;
	m_liveSettings.Ftue = m_defaultSettings.Ftue;
	m_liveSettings.FtueExperimentName = m_defaultSettings.FtueExperimentName;
	m_liveSettings.FtueGroupName = m_defaultSettings.FtueGroupName;
}
m_liveSettings.TargetingStartDate = RemoteSettings.GetString("TagetingStartDate",m_defaultSettings.TargetingStartDate);
// Reuses dateFtue as the parse target and follows the same rule as FTUE: a parse failure, or a
// start date after the user's creation date, restores all four targeting fields to their defaults.
if(DateTime.TryParse(m_liveSettings.TargetingStartDate,out dateFtue) && dateFtue <= GameFSM.gameData.m_createUserDate)
{
	m_liveSettings.Targeting = RemoteSettings.GetBool("TargetingOption",m_defaultSettings.Targeting);
	m_liveSettings.TargetingExperimentName = RemoteSettings.GetString("TargetingExperimentName",m_defaultSettings.TargetingExperimentName);
	m_liveSettings.TargetingGroupName = RemoteSettings.GetString("TargetingGroupName",m_defaultSettings.TargetingGroupName);
	EventTracker.Instance.AbTest(m_liveSettings.TargetingGroupName,m_liveSettings.TargetingExperimentName);
}else{
	m_liveSettings.TargetingStartDate = m_defaultSettings.TargetingStartDate;
	m_liveSettings.Targeting = m_defaultSettings.Targeting;
	m_liveSettings.TargetingExperimentName = m_defaultSettings.TargetingExperimentName;
	m_liveSettings.TargetingGroupName = m_defaultSettings.TargetingGroupName;
}
// Customization, new store, free button and both offers are read for every user, with no
// start-date check.
m_liveSettings.Customization = RemoteSettings.GetString("CustomizationOption",m_defaultSettings.Customization.ToString()).ToEnum<SegmentTypes>(SegmentTypes.A);
m_liveSettings.CustomizationExperimentName = RemoteSettings.GetString("CustomizationExperimentName",m_defaultSettings.CustomizationExperimentName);
m_liveSettings.CustomizationGroupName = RemoteSettings.GetString("CustomizationGroupName",m_defaultSettings.CustomizationGroupName);
m_liveSettings.NewStore = RemoteSettings.GetBool("NewShopOption",m_defaultSettings.NewStore);
m_liveSettings.NewStoreExperimentName = RemoteSettings.GetString("NewStoreExperimentName",m_defaultSettings.NewStoreExperimentName);
m_liveSettings.NewStoreGroupName = RemoteSettings.GetString("NewShopGroupName",m_defaultSettings.NewStoreGroupName);
m_liveSettings.FreeButton = RemoteSettings.GetBool("FreeButtonOption",m_defaultSettings.FreeButton);
m_liveSettings.FreeButtonExperimentName = RemoteSettings.GetString("FreeButtonExperimentName",m_defaultSettings.FreeButtonExperimentName);
m_liveSettings.FreeButtonGroupName = RemoteSettings.GetString("FreeButtonGroupName",m_defaultSettings.FreeButtonGroupName);
m_liveSettings.Offer1Name = RemoteSettings.GetString("Offer1Name",m_defaultSettings.Offer1Name); 
m_liveSettings.Offer1Id = RemoteSettings.GetString("Offer1Id",m_defaultSettings.Offer1Id);
m_liveSettings.Offer1StartDay = RemoteSettings.GetString("Offer1StartDay",m_defaultSettings.Offer1StartDay);
// Start and finish hours are ints, while days and durations stay unparsed strings here.
m_liveSettings.Offer1StartHour = RemoteSettings.GetInt("Offer1StartHour",m_defaultSettings.Offer1StartHour);
m_liveSettings.Offer1FinishDay = RemoteSettings.GetString("Offer1FinishDay",m_defaultSettings.Offer1FinishDay);
m_liveSettings.Offer1FinishHour = RemoteSettings.GetInt("Offer1FinishHour",m_defaultSettings.Offer1FinishHour);
m_liveSettings.Offer1Duration = RemoteSettings.GetString("Offer1Duration",m_defaultSettings.Offer1Duration);
m_liveSettings.Offer1InApp1 = RemoteSettings.GetString("Offer1InApp1",m_defaultSettings.Offer1InApp1);
m_liveSettings.Offer1InApp2 = RemoteSettings.GetString("Offer1InApp2",m_defaultSettings.Offer1InApp2);
m_liveSettings.Offer1InApp3 = RemoteSettings.GetString("Offer1InApp3",m_defaultSettings.Offer1InApp3);
m_liveSettings.Offer1ShowDuration = RemoteSettings.GetBool("Offer1ShowDuration",m_defaultSettings.Offer1ShowDuration);
m_liveSettings.Offer1MultiPurchase = RemoteSettings.GetBool("Offer1Multipurchase",m_defaultSettings.Offer1MultiPurchase);
m_liveSettings.Offer2Name = RemoteSettings.GetString("Offer2Name",m_defaultSettings.Offer2Name);
m_liveSettings.Offer2Id = RemoteSettings.GetString("Offer2Id",m_defaultSettings.Offer2Id);
m_liveSettings.Offer2StartDay = RemoteSettings.GetString("Offer2StartDay",m_defaultSettings.Offer2StartDay);
m_liveSettings.Offer2StartHour = RemoteSettings.GetInt("Offer2StartHour",m_defaultSettings.Offer2StartHour);
m_liveSettings.Offer2FinishDay = RemoteSettings.GetString("Offer2FinishDay",m_defaultSettings.Offer2FinishDay);
m_liveSettings.Offer2FinishHour = RemoteSettings.GetInt("Offer2FinishHour",m_defaultSettings.Offer2FinishHour);
m_liveSettings.Offer2Duration = RemoteSettings.GetString("Offer2Duration",m_defaultSettings.Offer2Duration);
m_liveSettings.Offer2InApp1 = RemoteSettings.GetString("Offer2InApp1",m_defaultSettings.Offer2InApp1);
m_liveSettings.Offer2InApp2 = RemoteSettings.GetString("Offer2InApp2",m_defaultSettings.Offer2InApp2);
m_liveSettings.Offer2InApp3 = RemoteSettings.GetString("Offer2InApp3",m_defaultSettings.Offer2InApp3);
m_liveSettings.Offer2ShowDuration = RemoteSettings.GetBool("Offer2ShowDuration",m_defaultSettings.Offer2ShowDuration);
m_liveSettings.Offer2MultiPurchase = RemoteSettings.GetBool("Offer2MultiPurchase",m_defaultSettings.Offer2MultiPurchase);
// Runs after all values are loaded, so the savings state uses the remote piggy bank flag when one
// exists.
HardCoinsSavingsController.SetSavingsState(m_liveSettings.PiggyBank);
// Groups whose experiment name contains NO EXPERIMENT are not reported. Contains is a
// case-sensitive substring test, so "X NO EXPERIMENT" is also skipped.
if(!m_liveSettings.PiggyBankExperimentName.Contains("NO EXPERIMENT"))
	EventTracker.Instance.AbTest(m_liveSettings.PiggyBankGroupName,m_liveSettings.PiggyBankExperimentName);
if(!m_liveSettings.NewStoreExperimentName.Contains("NO EXPERIMENT"))
	EventTracker.Instance.AbTest(m_liveSettings.NewStoreGroupName,m_liveSettings.NewStoreExperimentName);
if(!m_liveSettings.CustomizationExperimentName.Contains("NO EXPERIMENT"))
	EventTracker.Instance.AbTest(m_liveSettings.CustomizationGroupName,m_liveSettings.CustomizationExperimentName);
if(!m_liveSettings.FreeButtonExperimentName.Contains("NO EXPERIMENT"))
	EventTracker.Instance.AbTest(m_liveSettings.FreeButtonGroupName,m_liveSettings.FreeButtonExperimentName);
}}
