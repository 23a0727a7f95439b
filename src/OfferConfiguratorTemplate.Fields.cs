/*
 * Fields of one offer template: quantity inputs with backgrounds for coins, forge stones and
 * wildcards, configurators for items, statues, boosters and consumables, and colours for valid,
 * invalid and regular states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferConfiguratorTemplate
{
    public Image bg;

    public Image customizationWildCardBg;

    public InputField customizationWildCardQuantity;

    /// <summary>
    /// This path and ITEMS_PATH are set in the inspector, unlike the constant statue paths below.
    /// </summary>
    public string FORGESTONE_PATH;

    public InputField forgeStoneQuantity;

    public Image forgeStonesBg;

    public GameObject forgeStonesError;

    public Image hardCoinsBg;

    public InputField hardCoinsQuantity;

    public string ITEMS_PATH;

    public GameOfferContent.GameOffersWindowLayout layout;

    public RebornButton resetButton;

    public OfferEntryBoosterConfigurator boosters;

    public OfferEntryBoosterConfigurator consumables;

    public OfferEntryBoosterConfigurator highlighterBooster;

    public Color invalidColor;

    public OfferEntryConfigurator items;

    public Color regularColor;

    public OfferEntryConfigurator statues;

    public Color validColor;

    /// <summary>
    /// The five statue names below, each prefixed with this base, match the full statue paths held
    /// by OnlineMessageSceneNewMessageWindow.
    /// </summary>
    private const string STATUE_BASE_PATH = "Statues/";

    private const string STATUE_EQUIPPED_PATH = "Fighter_Statue_Equiped";

    private const string STATUE_GOLD_PATH = "Fighter_Statue_Gold";

    private const string STATUE_SILVER_PATH = "Fighter_Statue_Silver";

    private const string STATUE_MARBLE_PATH = "Fighter_Statue_Marble";

    private const string STATUE_WOOD_PATH = "Fighter_Statue_Wood";
}
