using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeWindow
{
    public List<RebornButton> cachedBtns;
    public Forge forgeBuilding;
    public RebornButton forgeButton;
    public GFFForgeWindow.ForgeResultState forgeResultState;
    public GFFForgeWindow.ForgeState forgeState;
    public Button forgedItem1Button;
    public Button forgedItem2Button;
    public Button forgedItem3Button;
    public Button forgedItem4Button;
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
        public GFFForgeWindow myOwner;
    }

    public partial class ForgeResultState
    {
        public GFFForgeWindow myOwner;
    }

    public partial class ForgeState
    {
        public GFFResourcesCollection[] cost;
        public float delayMainFilled;
        public int hardCost;
        public EquipableItemPrefab itemInfoPrefab;
        public Image mainFilled;
        public Material mainMaterial;
        public ParticleSystem mainParticles;
        public EquipableItemData mainWeapon;
        public GFFForgeWindow myOwner;
        public ParticleSystem percentageOfArrowParticles;
        public float percentageOfMainParticlesToStartSequence;
        public Image[] secondaryFilled;
        public int secondaryItemsAvailable;
        public int secondaryItemsUsed;
        public Material secondaryMaterial;
        public ParticleSystem[] secondaryParticles;
        public ParticleSystem[] secondaryParticlesArrow;
        public List<EquipableItemData> secondaryWeapons;
        public float secondsToAlphaMain;
        public float secondsToMainFilled;
        public float secondsToSecondaryFilled;
    }

    public partial class SelectSecondaryItemsState
    {
        public GameObject GFFBuyHardWindow;
        public int nextWeaponLevel;
    }
}
