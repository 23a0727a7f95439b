/*
 * Edits and checks one offer's reward contents in a Unity editor panel, then builds a
 * ChestReward.ChestRewardInfo from what the user entered. Initialize sets the window layout and
 * can preload the sections and quantity fields from an existing reward. CreateContent reads the
 * sections and the text fields on each call, and each layout has a validator that checks those
 * counts and colors every part valid, invalid or neutral. Any edit resets every color to neutral
 * and raises OnSomethingChange. Validation only colors the current input; the panel keeps no other
 * reward state between calls.
 */
using static GameOfferContent;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferConfiguratorTemplate : MonoBehaviour
{
    /// <summary>
    /// Parameterless notification that OnValueChange raises after any section or quantity field
    /// changes, once every highlight color is back to neutral.
    /// </summary>
    public delegate void SomethingChange();
    public event SomethingChange OnSomethingChange;

    /// <summary>
    /// Subscribes OnValueChange to all five sections and the reset handler to the button, and
    /// routes the three quantity fields through one shared listener. The hard-coin and forge-stone
    /// backgrounds are reset to the neutral color on each enable.
    /// </summary>
    public void OnEnable()
    {
        statues.OnSomethingChange += OnValueChange;
        boosters.OnSomethingChange += OnValueChange;
        highlighterBooster.OnSomethingChange += OnValueChange;
        consumables.OnSomethingChange += OnValueChange;
        items.OnSomethingChange += OnValueChange;
        forgeStoneQuantity.onValueChanged.AddListener(OnHardCoinsForgeStoneQuantityChange);
        RegularHardCoins();
        RegularForgeStones();
        resetButton.OnClickEvent += OnResetButtonClicked;
        hardCoinsQuantity.onValueChanged.AddListener(OnHardCoinsForgeStoneQuantityChange);
        customizationWildCardQuantity.onValueChanged.AddListener(OnHardCoinsForgeStoneQuantityChange);
    }
    /// <summary>
    /// Removes every handler that OnEnable added. Without this, each disable and enable cycle would
    /// add another subscription, and one edit would then run OnValueChange several times.
    /// </summary>
    public void OnDisable()
    {
        statues.OnSomethingChange -= OnValueChange;
        boosters.OnSomethingChange -= OnValueChange;
        highlighterBooster.OnSomethingChange -= OnValueChange;
        consumables.OnSomethingChange -= OnValueChange;
        items.OnSomethingChange -= OnValueChange;
        resetButton.OnClickEvent -= OnResetButtonClicked;
        hardCoinsQuantity.onValueChanged.RemoveListener(OnHardCoinsForgeStoneQuantityChange);
        customizationWildCardQuantity.onValueChanged.RemoveListener(OnHardCoinsForgeStoneQuantityChange);
        forgeStoneQuantity.onValueChanged.RemoveListener(OnHardCoinsForgeStoneQuantityChange);
    }
    /// <summary>
    /// Stores the layout that ValidateOffer and CreateContent branch on, and clears the panel
    /// background to white. The highlighted-booster section is shown only for THREEOFFERS and is
    /// emptied for every other layout.
    /// </summary>
    public void Initialize(GameOffersWindowLayout _layout)
    {
        layout = _layout;

        bg.color = Color.white;
        if (layout == GameOffersWindowLayout.THREEOFFERS)
        {
            highlighterBooster.gameObject.SetActive(true);
        }
        else
        {
            highlighterBooster.gameObject.SetActive(false);
            highlighterBooster.ClearTemplates();
        }
        // For this layout the forge-stone field is hidden and its text is blanked. The empty text
        // fails to parse in GetForgeStones, so no forge-stone entry is built, which
        // ValidateEquippedStatueBooster requires.
        if (layout == GameOffersWindowLayout.HIGHLITEDSTATUEBOOSTER)
        {
            forgeStoneQuantity.gameObject.SetActive(false);
            forgeStonesError.SetActive(true);
            forgeStoneQuantity.text = string.Empty;
        }
        else
        {
            forgeStoneQuantity.gameObject.SetActive(true);
            forgeStonesError.SetActive(false);
        }
        // Only consumables and statues receive the layout; the other sections are set up without
        // it.
        consumables.Initialize(_layout);
        statues.InitializeStatues(_layout);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Fills every section and quantity field from an existing reward, then applies the layout.
    /// Statues get true as the second SetContent argument, while equipables get false.
    /// </summary>
    public void Initialize(GameOffersWindowLayout _layout, ChestReward.ChestRewardInfo _content)
    {
        items.SetContent(_content.guaranteeEquipable, false);
        statues.SetContent(_content.guaranteeStatues, true);
        highlighterBooster.SetContent(_content.highlightedItem);
        boosters.SetContent(_content.guaranteeBoosters);
        consumables.SetContent(_content.guaranteeConsumables);
        hardCoinsQuantity.text = _content.hardCoinsContent.ToString();
        customizationWildCardQuantity.text = _content.guaranteeCustomizationWildCard.ToString();
        // A forge-stone value is copied only when the list has at least one entry, and then only
        // the quantity of the first entry is shown.
        if (_content.guaranteeForgeStone.Count > 0)
        {
            forgeStoneQuantity.text = _content.guaranteeForgeStone[0].quantityOrRolls.ToString();
        }
        // The layout is applied last, so it can undo part of the loaded content. With
        // HIGHLITEDSTATUEBOOSTER the forge-stone text set above is blanked again, and with any
        // layout other than THREEOFFERS the highlighted item just loaded is cleared.
        Initialize(_layout);
    }

    /// <summary>
    /// Sends the check to the validator for the stored layout; ITEMSSCROOL and THREEOFFERSCROLL
    /// share ValidateItems. A layout with no case stays invalid. The panel background shows the
    /// overall result, while the validator itself colors the single sections.
    /// </summary>
    public bool ValidateOffer()
    {
        bool valid = false;

        switch (layout)
        {
            case GameOffersWindowLayout.HIGHLITEDSTATUECONTENT:
                valid = ValidateEquippedStatue();
                break;
            case GameOffersWindowLayout.HIGHLITEDSTATUEBOOSTER:
                valid = ValidateEquippedStatueBooster();
                break;
            case GameOffersWindowLayout.ITEMSSCROOL:
                valid = ValidateItems();
                break;
            case GameOffersWindowLayout.ITEMSSCROLLWITHBOOSTER:
                valid = ValidateItemsBooster();
                break;
            case GameOffersWindowLayout.THREEOFFERS:
                valid = Validate3Offers();
                break;
            case GameOffersWindowLayout.THREEOFFERSCROLL:
                valid = ValidateItems();
                break;
            case GameOffersWindowLayout.UNLOCKCLASS:
                valid = ValidateUnlockClass();
                break;
            case GameOffersWindowLayout.CUSTOMIZABLE:
                valid = ValidateCustomizable();
                break;
        }
        if (valid)
        {
            bg.color = validColor;
        }
        else
        {
            bg.color = invalidColor;
        }
        return valid;
    }

    /// <summary>
    /// Builds a fresh reward from the current UI state on every call, so each validator sees the
    /// latest edits.
    /// </summary>
    public ChestReward.ChestRewardInfo CreateContent()
    {
        ChestReward.ChestRewardInfo rewardInfo = new ChestReward.ChestRewardInfo();
        rewardInfo.guaranteeEquipable = GetItems();
        rewardInfo.guaranteeStatues = GetStatues();
        rewardInfo.guaranteeConsumables = GetConsumables();
        rewardInfo.guaranteeBoosters = GetBoosters();
        rewardInfo.guaranteeForgeStone = GetForgeStones();
        int value = 0;
        // Text that does not parse, such as an empty field or "abc", leaves hardCoinsContent at
        // whatever a new ChestRewardInfo starts with. The same holds for the wild-card count
        // below.
        bool parsed = int.TryParse(hardCoinsQuantity.text, out value);
        if (parsed)
        {
            rewardInfo.hardCoinsContent = value;
        }
        parsed = int.TryParse(customizationWildCardQuantity.text, out value);
        if (parsed)
        {
            rewardInfo.guaranteeCustomizationWildCard = value;
        }
        // Only the first highlighted entry is taken, and only for THREEOFFERS. Validate3Offers
        // relies on this, so for that layout the highlighted count is 0 or 1.
        if (layout == GameOffersWindowLayout.THREEOFFERS && highlighterBooster.GetItems().Count > 0)
        {
            rewardInfo.highlightedItem.Add(highlighterBooster.GetItems()[0]);
        }

        return rewardInfo;
    }
    /// <summary>
    /// Empties all five sections and writes "0" into the three quantity fields. The hard-coin and
    /// wild-card backgrounds return to neutral, and the forge-stone background keeps its color.
    /// </summary>
    public void ResetTemplate()
    {
        items.ClearTemplates();
        statues.ClearTemplates();
        boosters.ClearTemplates();
        highlighterBooster.ClearTemplates();
        consumables.ClearTemplates();
        hardCoinsQuantity.text = "0";
        forgeStoneQuantity.text = "0";
        RegularCustomizationWildCard();
        RegularHardCoins();
        customizationWildCardQuantity.text = "0";
    }
    #region  1_private methods

    /// <summary>
    /// Turns each equipable row into an entry with the shared items path. The rarity comes from the
    /// row's dropdown index, and the quantity comes from its text. A row is added even when its
    /// quantity does not parse; the quantity then stays at the entry's starting value.
    /// </summary>
    List<ChestReward.ItemOrLootTable> GetItems()
    {
        List<ChestReward.ItemOrLootTable> items = new List<ChestReward.ItemOrLootTable>();
        List<OfferEntry> offerEntries = this.items.GetContet();
        for (int i = 0; i < offerEntries.Count; i++)
        {
            ChestReward.ItemOrLootTable ilt = new ChestReward.ItemOrLootTable();
            ilt.itemOrPath = ITEMS_PATH;
            // The dropdown index is cast straight to Rarity, so the order of the dropdown options
            // must match the order of the enum.
            ilt.rarity = (Rarity)offerEntries[i].value.value;
            int value = 0;
            bool parsed = int.TryParse(offerEntries[i].quantity.text, out value);
            if (parsed)
            {
                ilt.quantityOrRolls = value;
            }
            items.Add(ilt);
        }
        return items;
    }
    /// <summary>
    /// Turns each statue row into an entry whose path is STATUE_BASE_PATH joined with a per-type
    /// suffix chosen by the row's dropdown index.
    /// </summary>
    List<ChestReward.ItemOrLootTable> GetStatues()
    {
        List<ChestReward.ItemOrLootTable> items = new List<ChestReward.ItemOrLootTable>();
        List<OfferEntry> offerEntries = statues.GetContet();
        for (int i = 0; i < offerEntries.Count; i++)
        {
            ChestReward.ItemOrLootTable ilt = new ChestReward.ItemOrLootTable();
            int value = offerEntries[i].value.value;
            // Index 0 maps to the equipped statue at R5, 1 to gold at R5, 2 to silver at R4, 3 to
            // marble at R3 and 4 to wood at R2. For example, index 2 with quantity "3" gives the
            // silver path, R4 and quantityOrRolls 3.
            switch (value)
            {
                case 0:
                    ilt.itemOrPath = string.Format("{0}{1}", STATUE_BASE_PATH, STATUE_EQUIPPED_PATH);
                    ilt.rarity = Rarity.R5;
                    break;
                case 1:
                    ilt.itemOrPath = string.Format("{0}{1}", STATUE_BASE_PATH, STATUE_GOLD_PATH);
                    ilt.rarity = Rarity.R5;
                    break;
                case 2:
                    ilt.itemOrPath = string.Format("{0}{1}", STATUE_BASE_PATH, STATUE_SILVER_PATH);
                    ilt.rarity = Rarity.R4;
                    break;
                case 3:
                    ilt.itemOrPath = string.Format("{0}{1}", STATUE_BASE_PATH, STATUE_MARBLE_PATH);
                    ilt.rarity = Rarity.R3;
                    break;
                case 4:
                    ilt.itemOrPath = string.Format("{0}{1}", STATUE_BASE_PATH, STATUE_WOOD_PATH);
                    ilt.rarity = Rarity.R2;
                    break;
            }
            int quantityValue = 0;
            bool parsed = int.TryParse(offerEntries[i].quantity.text, out quantityValue);
            if (parsed)
            {
                ilt.quantityOrRolls = quantityValue;
            }
            items.Add(ilt);
        }
        return items;
    }
    /// <summary>
    /// Takes the consumable entries straight from the consumables section; the list created first
    /// is replaced right away. GetBoosters below works the same way.
    /// </summary>
    List<ChestReward.ItemOrLootTable> GetConsumables()
    {
        List<ChestReward.ItemOrLootTable> items = new List<ChestReward.ItemOrLootTable>();
        items = consumables.GetItems();
        return items;
    }

    List<ChestReward.ItemOrLootTable> GetBoosters()
    {
        List<ChestReward.ItemOrLootTable> items = new List<ChestReward.ItemOrLootTable>();
        items = boosters.GetItems();
        return items;
    }

    /// <summary>
    /// Gives at most one forge-stone entry, built from the single quantity field.
    /// </summary>
    List<ChestReward.ItemOrLootTable> GetForgeStones()
    {
        var fItems = new List<ChestReward.ItemOrLootTable>();
        var itemLootTable = new ChestReward.ItemOrLootTable();
        int value = 0;
        var hasValue = int.TryParse(forgeStoneQuantity.text, out value);
        if (hasValue)
        {
            itemLootTable.quantityOrRolls = value;
            itemLootTable.itemOrPath = FORGESTONE_PATH;
        }
        // The entry is kept only for a positive quantity. For example, "5" gives one entry with 5
        // rolls on FORGESTONE_PATH, while "0", "-2" or blank text gives an empty list.
        if (itemLootTable.quantityOrRolls > 0)
        {
            fItems.Add(itemLootTable);
        }
        return fItems;
    }
    /// <summary>
    /// For HIGHLITEDSTATUECONTENT: needs at least one equipable and at least one statue. The
    /// optional extras are colored valid when present and neutral when absent, and the check below
    /// then demands that at least one of them is present.
    /// </summary>
    bool ValidateEquippedStatue()
    {
        bool valid = true;
        var rewardInfo = CreateContent();
        if (rewardInfo.guaranteeEquipable.Count < 1)
        {
            valid = false;
            items.NotValid();
        }
        else
        {
            items.Valid();
        }
        if (rewardInfo.guaranteeStatues.Count < 1)
        {
            valid = false;
            statues.NotValid();
        }
        else
        {
            statues.Valid();
        }
        if (rewardInfo.hardCoinsContent > 0)
        {
            ValidHardCoins();
        }
        else
        {
            RegularHardCoins();
        }
        if(rewardInfo.guaranteeForgeStone.Count> 0)
        {
            ValidForgeStones();
        }
        else
        {
            RegularForgeStones();
        }
        if (rewardInfo.guaranteeBoosters.Count > 0)
        {
            boosters.Valid();
        }
        else
        {
            boosters.RestartColor();
        }
        if (rewardInfo.guaranteeConsumables.Count > 0)
        {
            consumables.Valid();
        }
        else
        {
            consumables.RestartColor();
        }
        if (rewardInfo.guaranteeCustomizationWildCard > 0)
        {
            ValidCustomizationWildCard();
        }
        else
        {
            RegularCustomizationWildCard();
        }

        // Covers the case with no extras. For example, one item, one statue and zero coins,
        // boosters, forge stones, consumables and wild cards passes the two checks above, but ends
        // up invalid here with every extra field marked.
        if (rewardInfo.guaranteeBoosters.Count <= 0 && 
            rewardInfo.hardCoinsContent <= 0 && 
            rewardInfo.guaranteeForgeStone.Count <= 0 &&
            rewardInfo.guaranteeConsumables.Count <= 0 &&
            rewardInfo.guaranteeCustomizationWildCard == 0)
        {
            valid = false;
            InvalidHardCoins();
            InvalidForgeStones();
            consumables.NotValid();
            boosters.NotValid();
            InvalidCustomizationWildCard();
        }

        return valid;
    }
    /// <summary>
    /// For HIGHLITEDSTATUEBOOSTER: needs at least one equipable and exactly one statue. The extras
    /// must be exactly one booster and a positive number of hard coins, with no consumables, forge
    /// stones or wild cards.
    /// </summary>
    bool ValidateEquippedStatueBooster()
    {
        bool valid = true;
        ChestReward.ChestRewardInfo _info = CreateContent();
        if (_info.guaranteeEquipable.Count < 1)
        {
            valid = false;
            items.NotValid();
        }
        else
        {
            items.Valid();
        }
        // The statue count must be exactly 1; for example, 0 or 2 statues both fail.
        if (_info.guaranteeStatues.Count < 1 || _info.guaranteeStatues.Count > 1)
        {
            valid = false;
            statues.NotValid();
        }
        else
        {
            statues.Valid();
        }
        // If any extra rule fails, the whole offer is invalid and only some fields are marked.
        // When all of them hold, every extra field is colored valid together.
        if (_info.guaranteeBoosters.Count != 1 ||  _info.hardCoinsContent <= 0 || _info.guaranteeConsumables.Count != 0 || _info.guaranteeForgeStone.Count != 0 || _info.guaranteeCustomizationWildCard != 0)
        {
            if (_info.guaranteeBoosters.Count != 1)
            {
                boosters.NotValid();
            }
            if (_info.hardCoinsContent == 0)
            {
                InvalidHardCoins();
            }
            if (_info.guaranteeForgeStone.Count > 0)
            {
                InvalidForgeStones();
            }
            if (_info.guaranteeConsumables.Count > 0)
            {
                consumables.NotValid();
            }
            if (_info.guaranteeCustomizationWildCard == 0)
            {
                InvalidCustomizationWildCard();
            }
            valid = false;
        }
        else
        {
            ValidHardCoins();
            boosters.Valid();
            consumables.Valid();
            ValidForgeStones();
            ValidCustomizationWildCard();
        }

        return valid;
    }
    /// <summary>
    /// Used for ITEMSSCROOL and THREEOFFERSCROLL. Needs at least one equipable and a positive
    /// hard-coin amount. Forge stones, wild cards, boosters and consumables are optional and are
    /// only colored valid or neutral.
    /// </summary>
    bool ValidateItems()
    {
        bool valid = true;
        ChestReward.ChestRewardInfo _rewardInfo = CreateContent();
        if (_rewardInfo.guaranteeEquipable.Count < 1)
        {
            valid = false;
            items.NotValid();
        }
        else
        {
            items.Valid();
        }
        if (_rewardInfo.guaranteeStatues.Count < 1 && _rewardInfo.guaranteeStatues.Count > 1)
        {
            valid = false;
            statues.NotValid();
        }
        else
        {
            statues.Valid();
        }
        // Hard coins are required here, so a missing amount makes the offer invalid and is marked
        // invalid instead of neutral.
        if (_rewardInfo.hardCoinsContent > 0)
        {
            ValidHardCoins();
        }
        else
        {
            InvalidHardCoins();
            valid = false;
        }
        if (_rewardInfo.guaranteeForgeStone.Count > 0)
        {
            ValidForgeStones();
        }
        else
        {
            RegularForgeStones();
        }
        if (_rewardInfo.guaranteeCustomizationWildCard > 0)
        {
            ValidCustomizationWildCard();
        }
        else
        {
            RegularCustomizationWildCard();
        }
        if (_rewardInfo.guaranteeBoosters.Count > 0)
        {
            boosters.Valid();
        }
        else
        {
            boosters.RestartColor();
        }
        if (_rewardInfo.guaranteeConsumables.Count > 0)
        {
            consumables.Valid();
        }
        else
        {
            consumables.RestartColor();
        }

        return valid;
    }

    /// <summary>
    /// For ITEMSSCROLLWITHBOOSTER: needs at least one equipable, at least one booster and no
    /// statues. Coins, forge stones, wild cards and consumables are optional.
    /// </summary>
    bool ValidateItemsBooster()
    {
        bool valid = true;
        ChestReward.ChestRewardInfo _info = CreateContent();
        if (_info.guaranteeEquipable.Count < 1)
        {
            valid = false;
            items.NotValid();
        }
        else
        {
            items.Valid();
        }
        // Here an empty statue section is the passing case, and any statue makes the offer
        // invalid.
        if (_info.guaranteeStatues.Count == 0)
        {
            statues.Valid();
        }
        else
        {
            valid = false;
            statues.NotValid();
        }
        if (_info.guaranteeBoosters.Count > 0)
        {
            boosters.Valid();
        }
        else
        {
            boosters.NotValid();
            valid = false;
        }
        if (_info.hardCoinsContent > 0)
        {
            ValidHardCoins();
        }
        else
        {
            RegularHardCoins();
        }
        if (_info.guaranteeForgeStone.Count > 0)
        {
            ValidForgeStones();
        }
        else
        {
            RegularForgeStones();
        }
        if (_info.guaranteeCustomizationWildCard > 0)
        {
            ValidCustomizationWildCard();
        }
        else
        {
            RegularCustomizationWildCard();
        }
        if (_info.guaranteeConsumables.Count > 0)
        {
            consumables.Valid();
        }
        else
        {
            consumables.RestartColor();
        }
        return valid;
    }

    /// <summary>
    /// For THREEOFFERS: passes or fails only on having exactly one highlighted entry. Every other
    /// section is optional and is colored valid when filled and neutral when empty.
    /// </summary>
    bool Validate3Offers()
    {
        bool valid = true;

        ChestReward.ChestRewardInfo _rewardInfo = CreateContent();
        // CreateContent adds at most one highlighted entry, so in practice this fails only when
        // the highlighted section is empty.
        if (_rewardInfo.highlightedItem.Count != 1)
        {
            valid = false;
            highlighterBooster.NotValid();
        }
        else
        {
            highlighterBooster.Valid();
        }
        if (_rewardInfo.guaranteeEquipable.Count > 0)
        {
            items.Valid();
        }
        else
        {
            items.RestartColor();
        }
        if (_rewardInfo.guaranteeStatues.Count > 0)
        {
            statues.Valid();
        }
        else
        {
            statues.RestartColor();
        }
        if (_rewardInfo.hardCoinsContent > 0)
        {
            ValidHardCoins();
        }
        else
        {
            RegularHardCoins();
        }
        if (_rewardInfo.guaranteeForgeStone.Count > 0)
        {
            ValidForgeStones();
        }
        else
        {
            RegularForgeStones();
        }
        if (_rewardInfo.guaranteeCustomizationWildCard > 0)
        {
            ValidCustomizationWildCard();
        }
        else
        {
            RegularCustomizationWildCard();
        }
        if (_rewardInfo.guaranteeBoosters.Count > 0)
        {
            boosters.Valid();
        }
        else
        {
            boosters.RestartColor();
        }
        if (_rewardInfo.guaranteeConsumables.Count > 0)
        {
            consumables.Valid();
        }
        else
        {
            consumables.RestartColor();
        }

        return valid;
    }

    /// <summary>
    /// For UNLOCKCLASS: equipables and statues must be empty. At least one of boosters, hard coins,
    /// forge stones or consumables must be present; wild cards are not checked. Empty equipable and
    /// statue sections keep their current color, which the last OnValueChange set to neutral.
    /// </summary>
    bool ValidateUnlockClass()
    {
        bool valid = true;
        ChestReward.ChestRewardInfo _rewardInfo = CreateContent();
        if (_rewardInfo.guaranteeEquipable.Count > 0)
        {
            valid = false;
            items.NotValid();
        }
        if (_rewardInfo.guaranteeStatues.Count > 0)
        {
            valid = false;
            statues.NotValid();
        }
        // When at least one extra is present, each extra is colored valid or neutral on its own.
        // When none is present, the offer is invalid and all four are marked.
        if (_rewardInfo.guaranteeBoosters.Count > 0 || _rewardInfo.hardCoinsContent > 0 || _rewardInfo.guaranteeForgeStone.Count > 0 || _rewardInfo.guaranteeConsumables.Count > 0)
        {
            if (_rewardInfo.hardCoinsContent > 0)
            {
                ValidHardCoins();
            }
            else
            {
                RegularHardCoins();
            }
            if (_rewardInfo.guaranteeForgeStone.Count > 0)
            {
                ValidForgeStones();
            }
            else
            {
                RegularForgeStones();
            }
            if (_rewardInfo.guaranteeBoosters.Count >0)
            {
                boosters.Valid();
            }
            else
            {
                boosters.RestartColor();
            }
            if (_rewardInfo.guaranteeConsumables.Count > 0)
            {
                consumables.Valid();
            }
            else
            {
                consumables.RestartColor();
            }
        }
        else
        {
            valid = false;
            InvalidHardCoins();
            InvalidForgeStones();
            consumables.NotValid();
            boosters.NotValid();
        }

        return valid;
    }

    /// <summary>
    /// For CUSTOMIZABLE: equipables, statues, boosters, consumables and forge stones must all be
    /// empty. Both hard coins and wild cards must be positive. For example, 10 coins and 1 wild
    /// card with everything else empty passes; adding one booster fails.
    /// </summary>
    public bool ValidateCustomizable()
    {
        bool valid = true;
        ChestReward.ChestRewardInfo rewardInfo = CreateContent();
        if (rewardInfo.guaranteeEquipable.Count > 0)
        {
            valid = false;
            items.NotValid();
        }
        else
        {
            items.RestartColor();
        }
        if (rewardInfo.guaranteeStatues.Count > 0)
        {
            valid = false;
            statues.NotValid();
        }
        else
        {
            statues.RestartColor();
        }
        if (rewardInfo.guaranteeBoosters.Count > 0)
        {
            valid = false;
            boosters.NotValid();
        }
        else
        {
            boosters.RestartColor();
        }
        if (rewardInfo.guaranteeConsumables.Count > 0)
        {
            valid = false;
            consumables.NotValid();
        }
        else
        {
            consumables.RestartColor();
        }
        if (rewardInfo.guaranteeForgeStone.Count > 0)
        {
            valid = false;
            InvalidForgeStones();
        }
        else
        {
            RegularForgeStones();
        }
        if (rewardInfo.hardCoinsContent > 0)
        {
            ValidHardCoins();
        }
        else
        {
            valid = false;
            InvalidHardCoins();
        }
        if (rewardInfo.guaranteeCustomizationWildCard > 0)
        {
            ValidCustomizationWildCard();
        }
        else
        {
            valid = false;
            InvalidCustomizationWildCard();
        }

        return valid;
    }
    /// <summary>
    /// Each of the three quantity fields has three helpers that set its background to invalidColor,
    /// validColor or regularColor. The validators use them to show the state of each field.
    /// </summary>
    void InvalidHardCoins()
    {
        hardCoinsBg.color = invalidColor;
    }
    void ValidHardCoins()
    {
        hardCoinsBg.color = validColor;
    }
    void RegularHardCoins()
    {
        hardCoinsBg.color = regularColor;
    }
    void InvalidCustomizationWildCard()
    {
        customizationWildCardBg.color = invalidColor;
    }
    void ValidCustomizationWildCard()
    {
        customizationWildCardBg.color = validColor;
    }
    void RegularCustomizationWildCard()
    {
        customizationWildCardBg.color = regularColor;
    }
    void InvalidForgeStones()
    {
        forgeStonesBg.color = invalidColor;
    }
    void ValidForgeStones()
    {
        forgeStonesBg.color = validColor;
    }
    void RegularForgeStones()
    {
        forgeStonesBg.color = regularColor;
    }

    /// <summary>
    /// Runs on any section change or quantity edit. It puts every highlight back to neutral and the
    /// panel background to white, so a result from an earlier validation is not shown for edited
    /// content. Listeners are told afterwards.
    /// </summary>
    void OnValueChange()
    {
        highlighterBooster.RestartColor();
        RegularHardCoins();
        RegularForgeStones();
        RegularCustomizationWildCard();
        items.RestartColor();
        statues.RestartColor();
        boosters.RestartColor();
        consumables.RestartColor();
        bg.color = Color.white;

        // Raised only when at least one listener is subscribed, because invoking a null event
        // would throw.
        if (OnSomethingChange != null)
        {
            OnSomethingChange();
        }
    }
    /// <summary>
    /// The clicked source object is ignored; any click resets the whole template.
    /// </summary>
    void OnResetButtonClicked(GameObject _source)
    {
        ResetTemplate();
    }
    /// <summary>
    /// Shared listener for the hard-coin, wild-card and forge-stone fields. The new text is
    /// ignored, because CreateContent reads the fields again when validation runs.
    /// </summary>
    void OnHardCoinsForgeStoneQuantityChange(string _s)
    {
        OnValueChange();
    }

    #endregion
}
