/*
 * Holds the forge window's UI and data and drives it with an FSM and four nested states: select
 * main item, select secondary items, forge and forge result. The window keeps the main item and
 * the secondary items to forge, the experience bars and level labels, the forge button and five
 * item buttons. Each nested state extends the window with its own data: ForgeState holds the cost,
 * particle systems, fill images, materials and timing floats for the forge sequence, and
 * SelectSecondaryItemsState holds the next level, stats and cost for the pending forge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeWindow
{
    public GFFItemSlotBase mainItem;
    public GFFForgeExperienceBar experienceBar;
    public Slider expGainedBar;
    public Slider expBar;
    public List<GFFItemSlotBase> forgedItems;
    public Image typeOfWeapon;
    public GameObject separatorStats;
    public GameObject separatorLevel;
    public GameObject selecSecondaryMessage;
    public List<EquipableItemData> secondaryItemsToForge;
    public GameObject plusExpToSumTxt;
    public int oldItemLevel;
    public Text nextLevelStat;
    public GameObject nextLevelExperience;
    public Text nextLevel;
    public GameObject maxLevelReach;
    public GameObject mainItemInfo;
    public GameObject initialMessage;
    public AudioClip forgeSound;
    public string forgeButtonLocalization;
    public GameObject expToSum;
    public GameObject expBarGameObject;
    public Text currentExpNextLevelExp;
    public Text actualLevelStat;
    public Text actualLevel;
    /// <summary>
    /// A list of buttons, alongside the five buttons held in separate fields.
    /// </summary>
    public List<RebornButton> cachedBtns;
    public Forge forgeBuilding;
    public GFFMultiResourceButton forgeButton;
    /// <summary>
    /// The four nested state objects are fields of the window, kept next to the fsm, the same
    /// pattern FighterWindow uses for its views.
    /// </summary>
    public GFFForgeWindow.ForgeResultState forgeResultState;
    public GFFForgeWindow.ForgeState forgeState;
    public RebornButton forgedItem1Button;
    public RebornButton forgedItem2Button;
    public RebornButton forgedItem3Button;
    public RebornButton forgedItem4Button;
    public FSM fsm;
    public bool isTutorial;
    public RebornButton mainItemButton;
    public EquipableItemData mainItemData;
    public GFFForgeWindow.SelectMainItemState selectMainItemState;
    public GFFForgeWindow.SelectSecondaryItemsState selectSecondaryItemState;
    public EquipableItemData tutorialMainItem;
    public EquipableItemData[] tutorialSecondaryItems;
    public bool useTutorialMainItem;

    public partial class CommonForgeState
    {
        /// <summary>
        /// Back-reference from a nested state to its window; a nested C# class has no implicit
        /// access to an outer instance, so state code reaches the window's fields through this.
        /// </summary>
        public GFFForgeWindow myOwner;
    }

    public partial class ForgeResultState
    {
    }

    public partial class ForgeState
    {
        public GFFResourcesCollection[] cost;
        public float delayMainFilled;
        /// <summary>
        /// Kept as an int beside the cost array.
        /// </summary>
        public int hardCost;
        public EquipableItemPrefab itemInfoPrefab;
        public Image mainFilled;
        public Material mainMaterial;
        public ParticleSystem mainParticles;
        public EquipableItemData mainWeapon;
        public float percentageOfArrowParticles;
        public float percentageOfMainParticlesToStartSequence;
        /// <summary>
        /// Fill images, kept in a List like secondaryParticlesArrow, while secondaryParticles is a
        /// fixed array.
        /// </summary>
        public List<Image> secondaryFilled;
        public int secondaryItemsAvailable;
        public int secondaryItemsUsed;
        public Material secondaryMaterial;
        public ParticleSystem[] secondaryParticles;
        public List<ParticleSystem> secondaryParticlesArrow;
        public List<EquipableItemData> secondaryWeapons;
        public float secondsToAlphaMain;
        public float secondsToMainFilled;
        public float secondsToSecondaryFilled;
    }

    public partial class SelectSecondaryItemsState
    {
        public string hardCoinNeededWhenForgeLocalization;
        public int nextWeaponStats;
        /// <summary>
        /// Same type as ForgeState.cost.
        /// </summary>
        public GFFResourcesCollection[] costForForge;
        public int nextWeaponLevel;
    }
}
