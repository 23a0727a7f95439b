/*
 * A Unity developer panel that shows one fighter and lets the user edit it live: name, rarity,
 * rank and level, initial rank, health, training, XP, skills and equipped items. Open spawns a
 * rotating preview fighter under the anchor, fills the UI from the FighterData and attaches
 * listeners that write straight back into that same object. Close removes those listeners,
 * destroys the preview and hides the window. Edits that change derived state (level, skills,
 * items) end in the static Reset, which closes and reopens on the same data so every label, slot
 * and skill widget is rebuilt. Heroes get a reduced view: no rarity, pending skills,
 * fill/clear/item buttons or equipment slots, and a read-only name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System;

public partial class FighterDeveloperWindow : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static Reset works through it, so it assumes a single window that has
    /// already awoken.
    /// </summary>
    private static FighterDeveloperWindow instance;
    public Transform fighterAnchor;
    public InputField fighterName;
    public Text levelRankLabel;
    public Text powerLabel;
    public Text pendingSkills;
    public Text rarity;
    public Dropdown rarityDropdown;
    public Dropdown rankDropdown;
    public Dropdown levelDropdown;
    public Dropdown initialRankDropDown;
    public Slider healthBar;
    public Slider trainingBar;
    public Slider xpBar;
    public Button closeButton;
    public Button changeLevelButton;
    public Button fillSkills;
    public Button clearSkills;
    public Button fillItems;
    public Button setSkillsLevel;
    public Button removeFighterButton;
    public GameObject slots;
    public Thumbnail slot1Th;
    public Thumbnail slot2Th;
    public Thumbnail slot3Th;
    public Thumbnail slot4Th;
    public Thumbnail slot5Th;
    public Button rightSlotButton;
    public Button leftSlotButton;
    public Button helmetSlotButton;
    public Button util1SlotButton;
    public Button util2SlotButton;
    public GameObject leftSlotLocked;
    public GameObject helmetSlotLocked;
    public GameObject util1SlotLocked;
    public GameObject util2SlotLocked;
    public SkillDevelopmentInfo activeSkill1;
    public SkillDevelopmentInfo activeSkill2;
    public SkillDevelopmentInfo passiveSkill1;
    public SkillDevelopmentInfo passiveSkill2;
    public SkillDevelopmentInfo passiveSkill3;
    public ItemsDeveloperWindow itemsWindow;
    public SkillSelectionDevelopmentWindow skillsWindow;
    /// <summary>
    /// Preview model built in Open and destroyed in Close; null while the window is closed.
    /// </summary>
    private CityFighter myCityFighter;

	#region Fields

	/// <summary>
	/// The fighter being edited; every listener mutates this object directly, so changes take
	/// effect immediately with no apply step.
	/// </summary>
	public FighterData MyFighterData { get; private set; }
	#endregion

	#region Properties

	/// <summary>
	/// The menu given to Open; its heroes panel is closed when this window opens.
	/// </summary>
	public DeveloperMenu MyDeveloperMenu { get; private set; }


    #endregion

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The data is captured before Close and reopened with DeveloperMenu.instance rather than the
    /// stored menu. Closing first matters: it strips the listeners, so the following Open does not
    /// register each handler a second time.
    /// </summary>
    public static void Reset()
    {
        FighterData fighterData = instance.MyFighterData;
        instance.Close();
        instance.Open(fighterData, DeveloperMenu.instance);
    }

	/// <summary>
	/// Expects the window to be closed; a second Open without Close would stack another set of
	/// listeners and spawn another preview.
	/// </summary>
	public void Open( FighterData _fighter, DeveloperMenu _developerMenu)
	{
		MyDeveloperMenu = _developerMenu;
        MyDeveloperMenu.heroesPanel.Close();

		gameObject.SetActive(true);

		MyFighterData = _fighter;

		myCityFighter = FighterManager.Instance.InstantiateFighter(MyFighterData, true, null, new FIGHTER_PREFABS[] {  FIGHTER_PREFABS.STATS, FIGHTER_PREFABS.CITY, FIGHTER_PREFABS.VISUAL }).GetComponent<CityFighter>();
        myCityFighter.transform.SetParent(fighterAnchor, true);
        // Places the preview at local (0, 0, -15) relative to the anchor, with its rotation
        // matching the anchor.
        myCityFighter.transform.localPosition = Vector3.forward * -15;
        myCityFighter.transform.localRotation = Quaternion.identity;
        // The orbit component lives on the preview object, so it goes away when Close destroys the
        // preview.
        OrbitalObject orbitalObject = myCityFighter.gameObject.AddComponent<OrbitalObject>();
        orbitalObject.ToggleRotateArroundCenterOfMass();
        orbitalObject.autoRotation = true;

        // Uses the menu passed to this call, so the menu that opened the window is the one
        // refreshed.
        closeButton.onClick.AddListener(() =>
                                                {
                                                    Close();
                                                    _developerMenu.RefreshFightersInfos();
                                                });

        // Information
        if (_fighter.type != FighterTypes.HERO)
        {
            // Non-hero names are shown and edited as raw text; hero names are localization keys
            // and are displayed translated.
            fighterName.text = _fighter.name;
        } else
        {
            fighterName.text = RebornLocalization.Get(_fighter.name);
        }

        levelRankLabel.text = FighterManager.Instance.GetReadableRankAndMetaLevel(MyFighterData.GetMetaLevel());

        if (MyFighterData.type != FighterTypes.HERO)
        {
            rarity.gameObject.SetActive(true);
            pendingSkills.gameObject.SetActive(true);
            rarityDropdown.gameObject.SetActive(true);
            fillSkills.gameObject.SetActive(true);
            clearSkills.gameObject.SetActive(true);
            fillItems.gameObject.SetActive(true);
            fighterName.interactable = true;
            setSkillsLevel.gameObject.SetActive(false);

            // Rarity is zero-based in the enum but shown one-based: the first enum value reads
            // "Rarity 1".
            rarity.text = "Rarity " + (((int)MyFighterData.rarity) + 1);
            var skills = GameFSM.gameData.GetPendingSkills(MyFighterData.id);
            var lvl = GameFSM.gameData.GetPendingSkillsLevel();
            if (skills != null && skills.Length > 0)
            {
                // Each pending skill is appended as space, name, space, shared level; skills
                // ["A","B"] at level 3 give "Pending:  A 3 B 3". All skills show the same level
                // from GetPendingSkillsLevel.
                var pendingSkillsText = "Pending: ";
                for (var i = 0; i < skills.Length; i++)
                {
                    var skill = skills[i];
                    var skillsTXT = pendingSkillsText;
                    pendingSkillsText = skillsTXT + ' ' + skill + ' ' + lvl;
                }
                pendingSkills.text = pendingSkillsText;
            }
            else
                pendingSkills.text = "Pending: NO";

            // Set before its listener is attached below, so this initial value does not write back
            // into the data.
            rarityDropdown.value = (int)_fighter.rarity;
        }
        else
        {
            rarity.gameObject.SetActive(false);
            pendingSkills.gameObject.SetActive(false);
            rarityDropdown.gameObject.SetActive(false);
            fillSkills.gameObject.SetActive(false);
            clearSkills.gameObject.SetActive(false);
            fillItems.gameObject.SetActive(false);
            fighterName.interactable = false;
            setSkillsLevel.gameObject.SetActive(true);
        }

		// Runs after MyFighterData is assigned, because slot and skill setup read it.
		ConfigureWeaponsSlotsAndSkills();

        // Power is read from the preview's stats, so it reflects the fighter as just instantiated.
        powerLabel.text = myCityFighter.GladiatorStats.GetPower().ToString();

		// Force ui update
		rankDropdown.value = _fighter.GetCurrentRank();
		// These assignments happen before the listeners below are added, so setting
		// initialRankDropDown here does not call ChangeInitialFighterRank.
		levelDropdown.value = _fighter.GetRelativeLevel();
		initialRankDropDown.value = _fighter.initialRank;

		//Listeners
		changeLevelButton.onClick.AddListener( () =>
        {
            // Rank and level changes apply only on this button press; moving the dropdowns alone
            // changes nothing.
            ChangeFighterLevel(rankDropdown.value, levelDropdown.value);
        });
		// Applied immediately, but unlocks are only rebuilt from the initial rank when
		// ChangeFighterLevel runs.
		initialRankDropDown.onValueChanged.AddListener( (_arg0) => {ChangeInitialFighterRank(_arg0); });
        	
        rarityDropdown.onValueChanged.AddListener((_rarityIndex) =>
        {
            // Casts the dropdown index straight to Rarity, so option order must match the enum
            // order. The rarity label is not refreshed here.
            MyFighterData.rarity = (Rarity)_rarityIndex;
        });

		fillSkills.onClick.AddListener(() =>
        {
			FillSkills(MyFighterData, true);
		});

        // Same action as fillSkills; setSkillsLevel is the visible button for heroes, fillSkills
        // for everyone else.
        setSkillsLevel.onClick.AddListener(() =>
        {
			FillSkills(MyFighterData, true);
		});

        clearSkills.onClick.AddListener(() =>
        {
			ClearSkills();
		});

        fillItems.onClick.AddListener(() =>
        {
            // A ref argument cannot be a property, so the reference is copied to a local. Fields
            // are assigned through MyFighterData, which makes FighterData a reference type, so fd
            // is the same object.
            FighterData fd = MyFighterData;
            // The old inventory is discarded and reinitialized before random customization, so
            // items are replaced rather than added.
            MyFighterData.inventory = new Inventory<EquipableItemData>();
            MyFighterData.InitializeInventory();
            FighterManager.Instance.RandomCustomizationForFighterData(ref fd, false, true, false, false);

            // Rebuilds the window so the slot thumbnails show the new items.
            FighterDeveloperWindow.Reset();
        });

        // Sliders are seeded before their listeners are added, so seeding does not fire the
        // handlers below.
        healthBar.value = _fighter.normalizedHealth;
        trainingBar.value = _fighter.training;
        xpBar.value = _fighter.GetExpProgress();

        healthBar.onValueChanged.AddListener((arg0) =>
        {
            MyFighterData.normalizedHealth = healthBar.value;
        });

        trainingBar.onValueChanged.AddListener((arg0) =>
        {
            // The float slider value is truncated: 3.9 becomes 3.
            MyFighterData.training = (int)trainingBar.value;
            // Called after every training change, keeping the lost-training state in step with the
            // new value.
            FighterManager.Instance.ResetTrainingLost(MyFighterData);
        });

        xpBar.onValueChanged.AddListener((arg0) =>
        {
            // The slider value is passed as the fraction of XP toward the next level within the
            // current meta level.
            MyFighterData.SetCurrentMetalevelXPToLevelPercentaje(arg0);
        });

        removeFighterButton.onClick.AddListener(() =>
        {
            // Removes from game data, refreshes the menu list, then closes; the window's data
            // reference is not cleared.
            GameFSM.gameData.RemoveFighter(MyFighterData);
            DeveloperMenu.instance.RefreshFightersInfos();
            Close();
        });

        // Commits only when editing ends, not on each keystroke; added as a method group so Close
        // can remove exactly this handler.
        fighterName.onEndEdit.AddListener(ChangeFighterName);
	}

	/// <summary>
	/// Undoes Open: removes every listener it added, destroys the preview and hides the window. The
	/// slot-button listeners are also cleared, so reopening does not open the items window several
	/// times.
	/// </summary>
	public void Close()
    {
		closeButton.onClick.RemoveAllListeners();

		if( myCityFighter != null)
        {
			// Nulling the reference means a repeated Close skips destruction.
			Destroy(myCityFighter.gameObject);
            myCityFighter = null;
		}

		changeLevelButton.onClick.RemoveAllListeners();
		leftSlotButton.onClick.RemoveAllListeners();
		rightSlotButton.onClick.RemoveAllListeners();
		helmetSlotButton.onClick.RemoveAllListeners();
		util1SlotButton.onClick.RemoveAllListeners();
		util2SlotButton.onClick.RemoveAllListeners();

		// Skill widgets get their own Close, matching the Initialize calls made in
		// ConfigureWeaponsSlotsAndSkills.
		activeSkill1.Close();
		activeSkill2.Close();
		passiveSkill1.Close();
		passiveSkill2.Close();
		passiveSkill3.Close();

        fillSkills.onClick.RemoveAllListeners();
        clearSkills.onClick.RemoveAllListeners();
        fillItems.onClick.RemoveAllListeners();
        setSkillsLevel.onClick.RemoveAllListeners();
        removeFighterButton.onClick.RemoveAllListeners();

        rankDropdown.onValueChanged.RemoveAllListeners();
        initialRankDropDown.onValueChanged.RemoveAllListeners();
        rarityDropdown.onValueChanged.RemoveAllListeners();
        levelDropdown.onValueChanged.RemoveAllListeners();

        healthBar.onValueChanged.RemoveAllListeners();
        trainingBar.onValueChanged.RemoveAllListeners();
        xpBar.onValueChanged.RemoveAllListeners();
        // Removes only this handler, since it was added by method group rather than as a lambda.
        fighterName.onEndEdit.RemoveListener(ChangeFighterName);

        gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows one equipment slot button, starts an async thumbnail of the equipped item and adds a
	/// click handler that opens the item picker for that slot. An empty slot gets no thumbnail but
	/// still gets the handler.
	/// </summary>
	private void ConfigureSlotButton( Thumbnail _slotTh, Button _slotButton, SlotType _slotType)
    {
		_slotButton.gameObject.SetActive(true);

		EquipableItemData fighterItem = MyFighterData.GetItem(_slotType);

		// Button image
        if (fighterItem != null)
        {
			// Make snapshot of the model inside hero 
            GFFEquipableItemManager.Instance.CreateItemAsync(fighterItem, (obj) =>
                                                                    {
                                                                            // A failed item creation leaves the thumbnail as it
                                                                            // was.
                                                                            if (obj == null)
                                                                            {
                                                                                return;
                                                                            }
                                                                            else if (obj.itemPrefab.equipmentInfo.is2D)
                                                                            {
                                                                                // 2D items are snapshotted from their sprite texture
                                                                                // and the temporary object is destroyed; 3D objects
                                                                                // are handed to TakeSnapshot under the key objPath +
                                                                                // "_Inventory" and are not destroyed here.
                                                                                _slotTh.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture, 1f);
                                                                                Destroy(obj.gameObject);
                                                                            }
                                                                            else
                                                                            {
                                                                                _slotTh.TakeSnapshot(fighterItem.objPath + "_Inventory", obj.gameObject, "DEFAULT_SLOT");
                                                                            }                                                                        
                                                                    },
		                                                            true);
		}

        // Button callback
        _slotButton.onClick.AddListener(() =>
                                            {
			                                    // Only weapon, utility and head slot types fill this
			                                    // list; any other type leaves it null.
			                                    List<EquipableItemPrefab> allWeapons = null;

			                                    if( _slotType == SlotType.LeftWeapon || _slotType == SlotType.RightWeapon)
                                                {
				                                    allWeapons = GFFEquipableItemManager.Instance.GetWeapons(MyFighterData.type, _slotType);
			                                    }
                                                else if (_slotType == SlotType.Utility1 || _slotType == SlotType.Utility2)
                                                {
				                                    allWeapons = GFFEquipableItemManager.Instance.GetUtils(MyFighterData.type, _slotType);
			                                    }
                                                else if (_slotType == SlotType.Head)
                                                {
				                                    allWeapons = GFFEquipableItemManager.Instance.GetHelmets(MyFighterData.type);
			                                    }

                                                // Orders by loot meta level, then rarity, ascending:
                                                // (2,1), (1,3), (1,0) become (1,0), (1,3), (2,1).
                                                allWeapons.Sort((x, y) => {
                                                    if (x.equipmentInfo.lootMetalevel == y.equipmentInfo.lootMetalevel)
                                                        return x.equipmentInfo.rarity - y.equipmentInfo.rarity;
                                                    return x.equipmentInfo.lootMetalevel - y.equipmentInfo.lootMetalevel;
                                                });
                                                                                                                                                                                           
			                                    itemsWindow.Open(MyFighterData, _slotType, allWeapons);
		                                    });
	}

    /// <summary>
    /// Sets rank and level, then rebuilds XP and unlocks to match. Meta level is rank *
    /// LEVELS_PER_RANK + level; with 10 levels per rank, rank 2 level 3 is 23.
    /// </summary>
    private void ChangeFighterLevel(int _rank, int _level)
    {
        int newLevel = (_rank * FighterManager.LEVELS_PER_RANK) + _level;

        // Level data is replaced wholesale, and the paid-packages count is reset to zero.
        MyFighterData.lvlData = new FighterData.LevelData();
        MyFighterData.lvlData.lvl = _level;
        MyFighterData.lvlData.rank = _rank;
        MyFighterData.lvlData.metaLvl = newLevel;
        MyFighterData.heroNumberOfPackagesPayed = 0;

        // Total XP is set to the total for the new meta level, from the hero or the regular
        // experience module, truncated to int.
        if (MyFighterData.type == FighterTypes.HERO)
            MyFighterData.totalExperience = (int)GameFSM.Instance.prefabs.fighterExperienceModuleHero.GetLevelTotalExp(newLevel);
        else
            MyFighterData.totalExperience = (int)GameFSM.Instance.prefabs.fighterExperienceModule.GetLevelTotalExp(newLevel);

        // Unlocks are rebuilt from scratch by replaying every meta level from 0 through newLevel
        // inclusive for the current initial rank, so initial rank changes take effect here.
        MyFighterData.unlocks.Clear();

        for (int i = 0; i <= newLevel; i++)
        {
            FighterManager.UnlockInfo.UnlockEntry[] unlocks =
                FighterManager.Instance.GetUnlocks(MyFighterData.initialRank, i, MyFighterData.type == FighterTypes.HERO);
            if (unlocks != null && unlocks.Length > 0)
            {
                foreach (var unlock in unlocks)
                {
                    MyFighterData.AddOrUpgradeUnlock(unlock.unlockType, unlock.value);
                }
            }
        }

        Reset();
    }

	private void ChangeInitialFighterRank(int _rank)
    {
        // Only stores the value; unlocks and labels are unchanged until the level is applied
        // again.
        MyFighterData.initialRank = _rank;
        
	}

    private void ChangeFighterName(string _newName)
    {
        MyFighterData.name = _newName;
    }

	/// <summary>
	/// Empties both skill lists and rebuilds the window so the skill widgets show empty slots.
	/// </summary>
	private void ClearSkills()
    {
		MyFighterData.activeSkills.Clear();
		MyFighterData.passiveSkills.Clear();
		Reset();
	}

	/// <summary>
	/// Maps each skill unlock to its slot: ActiveSkill1/2 to active slots 0/1 and PassiveSkill1-3
	/// to passive slots 0-2, using the unlock value as the skill level. Other unlock kinds are
	/// ignored. Pass _reset false to skip rebuilding the window.
	/// </summary>
	public void FillSkills( FighterData _fighter, bool _reset)
	{
		foreach(var unlock in _fighter.unlocks)
		{
            if (unlock.Key == UnlockTypes.ActiveSkill1)
            {
                FixSkill(_fighter, UnlockTypes.ActiveSkill1, unlock.Value, 0, false);
            }
            else if (unlock.Key == UnlockTypes.ActiveSkill2)
            {
                FixSkill(_fighter, UnlockTypes.ActiveSkill2, unlock.Value, 1, false);
            }
            else if (unlock.Key == UnlockTypes.PassiveSkill1)
            {
                FixSkill(_fighter, UnlockTypes.PassiveSkill1, unlock.Value, 0, true);
            }
            else if (unlock.Key == UnlockTypes.PassiveSkill2)
            {
                FixSkill(_fighter, UnlockTypes.PassiveSkill2, unlock.Value, 1, true);
            }
            else if (unlock.Key == UnlockTypes.PassiveSkill3)
            {
                FixSkill(_fighter, UnlockTypes.PassiveSkill3, unlock.Value, 2, true);
            }
        }

		if( _reset)
			Reset(); 
	}

    /// <summary>
    /// An empty slot gets the first of two random skills at the unlock level. A filled slot is
    /// raised to the unlock level only when it is below it, never lowered.
    /// </summary>
    private void FixSkill(FighterData _fighter, UnlockTypes _type, int _unlockLevel, int _skillIndex, bool _passive)
    {
        string currentSkill = _fighter.GetSkillAtIndex(_skillIndex, _passive);
        bool empty = String.IsNullOrEmpty(currentSkill);
        if (empty)
        {
            var skills = FighterManager.Instance.GetRandomSkills(_passive, _fighter, 2);
            var skillNames = new string[skills.Length];
            for (int i = 0; i < skills.Length; i++)
            {
                skillNames[i] = skills[i].name;
            }
            currentSkill = skillNames[0];
            _fighter.AddNewSkill(currentSkill, _passive, _unlockLevel);
        }
        else
        {
            if (_fighter.GetSkillLevel(currentSkill, _passive) < _unlockLevel)
                _fighter.LevelUpSkill(currentSkill, _passive, _unlockLevel);
        }
    }

    /// <summary>
    /// Non-heroes see the slots panel: the right weapon is always configured, the left only for
    /// gladiators, and the helmet when a Helmet unlock exists. Utility slots come from the unlock
    /// whose key numerically equals SlotType.Utility1: value 0 opens one, value 1 opens both, and
    /// any other value opens neither.
    /// </summary>
    public void ConfigureWeaponsSlotsAndSkills()
    {
		if( MyFighterData.type != FighterTypes.HERO)
        {
			slots.gameObject.SetActive( true);

			bool hasHelm = false;
			bool hasTalis1 = false;
			bool hasTalis2 = false;
			bool hasLeftWeapon = false;

			if( MyFighterData.type == FighterTypes.GLADIATOR)
            {
				hasLeftWeapon = true;
			}

			Dictionary<UnlockTypes, int> unlocks = MyFighterData.unlocks;
			foreach( KeyValuePair<UnlockTypes, int> kvp in unlocks)
            {
				if( kvp.Key == UnlockTypes.Helmet)
					hasHelm = true;
				else if( (int)kvp.Key == (int)SlotType.Utility1 && kvp.Value == 0)
					hasTalis1 = true;
				else if( (int)kvp.Key == (int)SlotType.Utility1 && kvp.Value == 1)
                {
					hasTalis1 = true;
					hasTalis2 = true;
                }
			}

			// Weapons
			
			ConfigureSlotButton( slot1Th, rightSlotButton, SlotType.RightWeapon);

			if( hasLeftWeapon)
            {
				ConfigureSlotButton( slot2Th, leftSlotButton, SlotType.LeftWeapon);
				// An unavailable slot shows its locked overlay and hides its button, so it cannot
				// be clicked.
				leftSlotLocked.SetActive( false);
			}
            else
            {
				leftSlotLocked.SetActive( true);
				leftSlotButton.gameObject.SetActive( false);
			}
            
			// Head
			if( hasHelm)
            {
				ConfigureSlotButton( slot3Th, helmetSlotButton, SlotType.Head);
				helmetSlotLocked.SetActive( false);
			}
            else
            {
				helmetSlotLocked.SetActive( true);
				helmetSlotButton.gameObject.SetActive( false);
			}
            
			// Talisman 1
			if( hasTalis1)
            {
				ConfigureSlotButton( slot4Th, util1SlotButton, SlotType.Utility1);
				util1SlotLocked.SetActive( false);
			}
            else
            {
				util1SlotLocked.SetActive( true);
				util1SlotButton.gameObject.SetActive( false);
			}

			// Talisman 2
			if( hasTalis2)
            {
				ConfigureSlotButton( slot5Th, util2SlotButton, SlotType.Utility2);
				util2SlotLocked.SetActive( false);
			}
            else
            {
				util2SlotLocked.SetActive( true);
				util2SlotButton.gameObject.SetActive( false);
			}

			// Skills
			activeSkill1.Initialize(MyFighterData, this, true);
			// Non-heroes pass true as the third argument; heroes below use the two-argument
			// overload.
			activeSkill2.Initialize(MyFighterData, this, true);
			passiveSkill1.Initialize(MyFighterData, this, true);
			passiveSkill2.Initialize(MyFighterData, this, true);
            passiveSkill3.Initialize(MyFighterData, this, true);
        }
        else
        {
			// Heroes have no equipment slots, so the whole slots panel is hidden.
			slots.gameObject.SetActive( false);

			activeSkill1.Initialize(MyFighterData, this);
			activeSkill2.Initialize(MyFighterData, this);
			passiveSkill1.Initialize(MyFighterData, this);
			passiveSkill2.Initialize(MyFighterData, this);
            passiveSkill3.Initialize(MyFighterData, this);
		}
	}
}
