/*
 * A clan wars tutorial panel with an info text, one button for each war stage, selector objects,
 * and string keys named after the stages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsTutorialComponent
{
    /// <summary>
    /// The value of each key is identical to its constant name.
    /// </summary>
    public const string CLAN_WARS_CALCULATE_TUTORIAL = "CLAN_WARS_CALCULATE_TUTORIAL";
    public const string CLAN_WARS_END_TUTORIAL = "CLAN_WARS_END_TUTORIAL";
    public const string CLAN_WARS_INWAR_TUTORIAL = "CLAN_WARS_INWAR_TUTORIAL";
    public const string CLAN_WARS_PREVIEW_TUTORIAL = "CLAN_WARS_PREVIEW_TUTORIAL";
    public const string CLAN_WARS_SEARCH_TUTORIAL = "CLAN_WARS_SEARCH_TUTORIAL";
    public Text infoText;
    public RebornButton stateCalculateButton;
    public GameObject stateCalculateSelector;
    public RebornButton stateEndButton;
    public GameObject stateEndSelector;
    public RebornButton stateInWarButton;
    public GameObject stateInWarSelector;
    public RebornButton statePreviewButton;
    /// <summary>
    /// Preview has a button but no selector field, while search has two selectors,
    /// stateSearchSelector and stateSearchingSelector.
    /// </summary>
    public RebornButton stateSearchButton;
    public GameObject stateSearchingSelector;
    public GameObject stateSearchSelector;
}
