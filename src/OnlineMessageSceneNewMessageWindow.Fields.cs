/*
 * Form for composing an online message: type and target dropdowns, text key inputs, and auto-show
 * and push toggles. A gift options group holds resources, booster and consumable configurators,
 * item counts R1 to R5, a currency amount and five statue counts. A URL options group holds a link
 * input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OnlineMessageSceneNewMessageWindow : MonoBehaviour
{
    // Resource paths of the rewards the window can add.
    const string ITEMS_PATH = "LootTables/InitialTable/EquipableItemTable";
    /// <summary>
    /// These are full resource paths, whereas OfferConfiguratorTemplate keeps the base folder and
    /// the statue name apart.
    /// </summary>
    const string WOOD_STATUE = "Statues/Fighter_Statue_Wood";
    const string MARBLE_STATUE = "Statues/Fighter_Statue_Marble";
    const string SILVER_STATUE = "Statues/Fighter_Statue_Silver";
    const string GOLD_STATUE = "Statues/Fighter_Statue_Gold";
    const string EQUIPPED_STATUE = "Statues/Fighter_Statue_Equiped";

    public RebornButton createMessageButton;
    public RebornButton resetBtn;
    public RebornButton returnBtn;
    public OnlineMessagesSceneMessageNameWindow messageNameWindow;

    public Dropdown type;
    public Dropdown target;
    public InputField titleKey;
    public InputField messageKey;
    public InputField sourceKey;
    public Toggle autoShow;
    public Toggle pushNotification;

    public GameObject giftOptions;
    public List<OnlineMessageGiftResource> resources = new List<OnlineMessageGiftResource>();
    public OfferEntryBoosterConfigurator boosters;
    public OfferEntryBoosterConfigurator consumables;
    public InputField itemsR1;
    public InputField itemsR2;
    public InputField itemsR3;
    public InputField itemsR4;
    public InputField itemsR5;
    public InputField orichalchus;
    public InputField statueWood;
    public InputField statueMarble;
    public InputField statueSilver;
    public InputField statueGold;
    public InputField statueEquipable;

    public GameObject urlOptions;
    public InputField url;

    /// <summary>
    /// This field is private and not serialised by Unity, so it is never filled in from the scene.
    /// </summary>
    OnlineMessagesAdminMenu scene;
}
