/*
 * Holds the state of a fighter customization window: the fighter's original data, the selected
 * body part, style and color slot, style lists for hair and beard, color slot inventories, special
 * tint offers with their timer, and the wildcard cost. Its modes are nested state objects with one
 * field each, and every state keeps m_own, a reference back to the window. Lists and dictionaries
 * start empty rather than null, so they can be filled or searched right away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CustomizationWindow
{
    public List<GameObject> m_specialOfferItemsList = new List<GameObject>();
    public List<TintReward> m_realTintCost = new List<TintReward>();
    public TintsRewardManager m_tintManager;
    /// <summary>
    /// Color slots by string key; a dictionary, so each key holds at most one slot.
    /// </summary>
    public Dictionary<string, ColorSlot> m_inventoryDict = new Dictionary<string, ColorSlot>();
    /// <summary>
    /// Keeps order and can hold the same slot more than once, unlike m_inventoryDict.
    /// </summary>
    public List<ColorSlot> m_inventory = new List<ColorSlot>();
    public List<FighterManager.CharacterInfo> m_prefabVariants = new List<FighterManager.CharacterInfo>();
    /// <summary>
    /// Owned inventory items by string key, at most one item per key.
    /// </summary>
    public Dictionary<string, TintReward.InventoryItem> m_itemsOwned = new Dictionary<string, TintReward.InventoryItem>();
    /// <summary>
    /// Unlike the lists above, these arrays have no initializer and stay null until assigned.
    /// </summary>
    public ColorSlot[] m_offerInventory2;
    public ColorSlot[] m_offerInventory;
    public CustomizationDetailView m_customizationDetailView;
    public string fighterAsyncId;
    public CustomizationWindow.InitState initState;
    public Button m_applyButton;
    public bool m_autoScrollToOffer;
    public GameObject m_basicColors;
    /// <summary>
    /// Like m_hairIndex and m_tattooIndex, this starts at 0 until set.
    /// </summary>
    public int m_beardIndex;
    public string[] m_beardStyles;
    public List<UICustomizationItem> m_costItems;
    public Text m_costText;
    /// <summary>
    /// Null until assigned, as it has no initializer.
    /// </summary>
    public TintReward[] m_currentSpecialOffer;
    public Button m_debugGroup;
    public Toggle m_defaultPart;
    public Sprite m_femaleBodySprite;
    public GameObject m_femaleSlots;
    public Text m_fighterName;
    public int m_hairIndex;
    public string[] m_hairStyles;
    public HighLightsStats m_highlightApply;
    public GameObject[] m_highlightInventory;
    public Button m_inventoryGroup;
    public GameObject m_inventoryTemplate;
    public bool m_isFemale;
    public GameObject m_itemTemplate;
    public GameObject m_maleSlots;
    public CustomizationWindow.UIMode m_mode;
    public GameObject m_moduleCustomizationInventaryColors;
    public GameObject m_moduleCustomizationOffers;
    public GameObject m_moduleCustomizationSetColors;
    public GameObject m_moduleCustomizationStyle;
    public GameObject m_moduleUnselectInfo;
    /// <summary>
    /// A DateTime field starts at DateTime.MinValue until set.
    /// </summary>
    public System.DateTime m_nextOffer;
    /// <summary>
    /// A float field, 0 until set.
    /// </summary>
    public float m_nextOfferTimerUpdate;
    public GameObject m_offerInventoryBottom;
    public GameObject m_offerTemplate;
    public GameObject m_offerTemplate2;
    public Text[] m_offerTimerText;
    /// <summary>
    /// Null until assigned; kept apart from m_currentFighter in the detail view.
    /// </summary>
    public FighterData m_originalData;
    public Text m_partTitle;
    public Text m_partTitleSmall;
    public GameObject[] m_prevNextButtons;
    public Button m_resetButton;
    public GameObject m_resetPartButton;
    public Button m_rootGroup;
    /// <summary>
    /// False by default, as are the other bool flags here such as m_isFemale and m_showDebugGroup.
    /// </summary>
    public bool m_saveOnClose;
    public ScrollRect m_scrollRect;
    public int m_selectedColorSlot;
    public Toggle m_selectedColorToggle;
    public BodyPartType m_selectedPart;
    public int m_selectedStyleIndex;
    public Toggle m_selectedTintToggle;
    public Toggle m_selectedToggle;
    public bool m_showDebugGroup;
    public GameObject m_skinColors;
    public ToggleGroup m_slotGroup;
    public GameObject[] m_styleChangeUI;
    public int m_styleCount;
    public Text m_styleCounterText;
    public Image m_styleImage;
    public Sprite[] m_styleSprites;
    public int m_tattooIndex;
    public ColorSlot[] m_toggleBlock;
    public ColorSlot[] m_toggleBlockSmall;
    public int m_variantIndex;
    public Text m_wildcardCost;
    /// <summary>
    /// An int that starts at 0; m_wildcardCost is the text that can show it.
    /// </summary>
    public int m_wildcardsRequired;
    /// <summary>
    /// One field per state type, each null until assigned, as none has an initializer.
    /// </summary>
    public CustomizationWindow.SelectedColorState selectedColorState;
    public CustomizationWindow.SelectedStyleState selectedStyleState;
    public CustomizationWindow.SetColorState setColorState;
    public CustomizationWindow.SetStyleState setStyleState;

    public partial class CustomizationAbstractState
    {
        /// <summary>
        /// The window this state works on, the same kind of back reference each state class holds.
        /// </summary>
        public CustomizationWindow m_own;
        /// <summary>
        /// A Hashtable holds object keys and values, so whatever is read from it must be cast to
        /// its type.
        /// </summary>
        public System.Collections.Hashtable m_parameters;
    }

    public partial class InitState
    {
        public CustomizationWindow m_own;
    }

    public partial class SelectedColorState
    {
        public CustomizationWindow m_own;
    }

    public partial class SelectedStyleState
    {
        public CustomizationWindow m_own;
    }

    public partial class SetColorState
    {
        public CustomizationWindow m_own;
    }

    public partial class SetStyleState
    {
        public CustomizationWindow m_own;
    }
}
