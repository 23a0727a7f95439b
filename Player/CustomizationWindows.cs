using UnityEngine;
using UnityEngine.UI;

// The looks' windows of the City HUD prefab, art blank: the customization building's list of gladiators and the
// customization window (its body parts, colour slots, tints, offers and cost), with the calls its prefab holds; and the
// heroes' instructions window with the city's lesson that shows it.
public static partial class Scenes
{
    static void CustomizationWindows(CityHud _hud)
    {
        // The list: a row a gladiator, as the training building's; its close button is the window's.
        CustomizationSelectWindow select = _hud.customizationSelectWindow;
        Object.DestroyImmediate(select.closeButton.gameObject);
        select.closeButton = ((GFFWindow)select).closeButton.Button;
        ArtDeep(select, 3);
        GFFGladiatorCustomizationInfo row = Row<GFFGladiatorCustomizationInfo>(select, select.defaultInfo);
        select.emptyInfo.transform.SetParent(row.transform.parent);
        select.emptyInfo.gameObject.SetActive(false);
        // Only an action building's list tells its building's bonus.
        Object.DestroyImmediate(select.bonusText.gameObject);

        CustomizationWindow window = _hud.customizationWindow;
        ArtDeep(window, 3);
        States(window);
        // The window's selections are the player's, not art; it opens in its shop mode.
        foreach (Component state in new Component[] { window.m_selectedColorToggle, window.m_selectedTintToggle, window.m_selectedToggle, window.m_defaultPart })
            Object.DestroyImmediate(state.gameObject);
        window.m_selectedColorToggle = window.m_selectedTintToggle = window.m_selectedToggle = null;
        window.m_mode = CustomizationWindow.UIMode.ShopMode;
        window.m_tintManager = Resources.Load<TintsRewardManager>("Customization/TintsManager");
        window.m_customizationDetailView.m_fighterImg.gameObject.AddComponent<DragButton>();
        Widget<ContentSizeFitter>(window.m_scrollRect, "content");
        // The arrows to the previous and next gladiator, and to the selected part's previous and next style.
        window.m_prevNextButtons = new[] { Arrow(window, window.transform, "prevButton", "OnPrevButton"), Arrow(window, window.transform, "nextButton", "OnNextButton") };
        window.m_styleChangeUI = new[] { Arrow(window, window.m_moduleCustomizationStyle.transform, "prevStyleButton", "OnPrevStyleButton"),
            Arrow(window, window.m_moduleCustomizationStyle.transform, "nextStyleButton", "OnNextStyleButton") };
        window.m_highlightInventory = new GameObject[0];
        window.m_offerInventory = window.m_offerInventory2 = new ColorSlot[0];
        // The shop's offer, three tints, which a later start reads back from the save.
        window.m_currentSpecialOffer = new TintReward[3];
        window.m_styleSprites = new Sprite[0];
        window.m_offerTimerText = new[] { Widget<Text>(window.m_moduleCustomizationOffers.transform, "offerTimer") };
        window.m_resetPartButton.AddComponent<Button>();
        Group(window.m_wildcardCost);
        Call(window.m_applyButton, window, "OnApplyButton", null);
        Call(window.m_resetButton, window, "OnResetButton", null);
        Call(window.m_resetPartButton.GetComponent<Button>(), window, "OnResetPartButton", null);

        // The body parts, each a toggle named as its part; the colour slots of a part, in the set colours' module.
        ToggleGroup parts = Widget<ToggleGroup>(window.m_maleSlots.transform, "parts");
        foreach (BodyPartType part in new[] { BodyPartType.Armor, BodyPartType.Skin, BodyPartType.Hair, BodyPartType.Beard, BodyPartType.Tattoo })
        {
            Toggle toggle = Widget<Toggle>(parts, part.ToString());
            toggle.group = parts;
            Call(toggle, window, "OnPartSelected", toggle);
            if (part == BodyPartType.Armor)
                window.m_defaultPart = toggle;
        }
        window.m_toggleBlock = ColorSlots(window, window.m_moduleCustomizationSetColors, 6);
        window.m_toggleBlockSmall = ColorSlots(window, window.m_moduleCustomizationStyle, 2);

        // The tints' inventory (a slot a tint, copied from its template), with the bottom offer; the offers' module.
        window.m_basicColors.transform.SetParent(window.m_moduleCustomizationInventaryColors.transform);
        window.m_skinColors.transform.SetParent(window.m_moduleCustomizationInventaryColors.transform);
        window.m_offerInventoryBottom.transform.SetParent(window.m_moduleCustomizationInventaryColors.transform);
        window.m_inventoryTemplate.name = "tint";
        ColorSlot tint = Slot(window.m_inventoryTemplate, window.m_moduleCustomizationInventaryColors.transform, false);
        tint.group = window.m_moduleCustomizationInventaryColors.AddComponent<ToggleGroup>();
        tint.group.allowSwitchOff = true;
        Call(tint, window, "OnTintSelected", tint);
        foreach (GameObject offer in new[] { window.m_offerTemplate, window.m_offerTemplate2 })
        {
            offer.name = "offer";
            ColorSlot slot = Slot(offer, offer == window.m_offerTemplate ? window.m_moduleCustomizationOffers.transform : window.m_offerInventoryBottom.transform, false);
            Call(Widget<Button>(slot, "buyButton"), window, "OnBuyOfferButton", slot.m_item);
        }
        // The cost's line, copied for each tint or coins it asks.
        Item(window.m_itemTemplate.AddComponent<UICustomizationItem>());
        window.m_itemTemplate.SetActive(false);

        // The heroes' instructions, shown once the heroes' residence is built (HeroesLesson).
        Art(_hud.heroesTutorialWindow, 1);
        foreach (GFFWindow looks in new GFFWindow[] { select, window, _hud.heroesTutorialWindow })
        {
            Widgets(looks);
            Rects(looks.transform);
            looks.transform.SetParent(EngineLoop.CreatePrefab(looks.name).transform);
            looks.gameObject.SetActive(true);
        }
    }

    /// <summary>The city's lesson that shows the heroes' instructions once the heroes' residence is first built.</summary>
    static void HeroesLesson()
    {
        Object.FindObjectOfType<Tutorial>().stages.Add(ScriptableObject.CreateInstance<HeroesTutorialShowInstructions>());
    }

    /// <summary>An arrow of the customization window under _parent, calling its _method.</summary>
    static GameObject Arrow(CustomizationWindow _window, Transform _parent, string _name, string _method)
    {
        RebornButton arrow = Button(_parent, _name);
        Call(arrow, _window, _method);
        return arrow.gameObject;
    }

    /// <summary>_count colour slots in a module (the set colours' or, for a part with styles, the style's), one toggle group.</summary>
    static ColorSlot[] ColorSlots(CustomizationWindow _window, GameObject _module, int _count)
    {
        Transform block = Widget<RectTransform>(_module.transform, "slots");
        ColorSlot[] slots = new ColorSlot[_count];
        for (int i = 0; i < _count; i++)
        {
            slots[i] = Slot(Widget<RectTransform>(block, "slot").gameObject, block, true);
            slots[i].group = _window.m_slotGroup;
            Call(slots[i], _window, "OnColorSlotSelected", slots[i]);
        }
        return slots;
    }

    /// <summary>A colour slot on _object (a toggle), its bottle and (_named) its name, under _parent.</summary>
    static ColorSlot Slot(GameObject _object, Transform _parent, bool _named)
    {
        _object.transform.SetParent(_parent);
        ColorSlot slot = _object.AddComponent<ColorSlot>();
        slot.m_item = Widget<UICustomizationItem>(slot, "item");
        if (_named)
            SetField(slot, "m_name", Widget<Text>(slot, "name"));
        Item(slot.m_item);
        return slot;
    }

    /// <summary>A tint's bottle, or coins: its images (a sprite a bottle type, blank), its number.</summary>
    static void Item(UICustomizationItem _item)
    {
        Art(_item, 1);
        _item.m_liquidImage.gameObject.AddComponent<GradientV2>();
        _item.m_bottleSprites = new Sprite[5];
        _item.m_liquidSprites = new Sprite[5];
    }

    /// <summary>A call its prefab holds: the method _method of _target, with _argument (a part, found again in a copy).</summary>
    static void Call(Selectable _control, MonoBehaviour _target, string _method, Object _argument)
    {
        PrefabArgumentCall call = _control.gameObject.AddComponent<PrefabArgumentCall>();
        call.target = _target;
        call.method = _method;
        call.argument = _argument;
    }
}

/// <summary>
/// A toggle's or button's call that its prefab holds (a persistent listener with its argument): the method of that name
/// on its target, given the argument (or nothing), in the prefab and in each copy of it.
/// </summary>
public class PrefabArgumentCall : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;
    public Object argument;

    void Awake()
    {
        System.Reflection.MethodInfo call = target.GetType().GetMethod(method);
        object[] arguments = argument == null ? new object[0] : new object[] { argument };
        Toggle toggle = GetComponent<Toggle>();
        if (toggle != null)
            toggle.onValueChanged.AddListener(on => call.Invoke(target, arguments));
        else
            GetComponent<Button>().onClick.AddListener(() => call.Invoke(target, arguments));
    }
}
