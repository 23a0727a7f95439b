/*
 * A development window for setting up a test fight: it lets the user pick a scene, an optional
 * trap preset and a set of fighters, then starts a dummy combat or replays the last saved result.
 * Open fills both dropdowns, makes one clone of the fighter row template for each fighter in the
 * game data and tracks the clones in garbage, which Close destroys. Every listener added in
 * OnEnable is removed in OnDisable. The trap dropdown puts "None" at index 0, so each preset sits
 * one index above its place in trapPresets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DummyBattleDevelopmentWindow : MonoBehaviour 
{
	public Button closeButton;
	public DummyBattleDevelopmentFighterInfo fighterInfoTemplate;
	/// <summary>
	/// Fighter rows cloned by Open; Close destroys each one and empties the list, so the next Open
	/// does not stack new rows on old ones.
	/// </summary>
	public List<DummyBattleDevelopmentFighterInfo> garbage = new List<DummyBattleDevelopmentFighterInfo>();
	public Button lastCombatReplayButton;
	public MatchResult lastCombatResult;
	public Dropdown sceneDropdown;
	public Image sceneImage;
	public List<string> scenes;
	public Button toCombatButton;
	/// <summary>
	/// Preset i appears as trap option i+1, after the leading "None".
	/// </summary>
	public List<ScenarioTrapPreset> trapPresets = new List<ScenarioTrapPreset>();
	public Dropdown trapsDropdown;

	#region MONOBEHAVIOUR

	/// <summary>
	/// Open activates this object, so these listeners are in place whenever the window is showing.
	/// </summary>
	private void OnEnable () 
	{
		sceneDropdown.onValueChanged.AddListener(SceneDropdownChanged);
		
		trapsDropdown.onValueChanged.AddListener(TrapsDropdownChanged);

		closeButton.onClick.AddListener(CloseButtonClicked);

		toCombatButton.onClick.AddListener(ToCombatButtonClicked);

		lastCombatReplayButton.onClick.AddListener(ToLastCombatReplayClicked);
	}

	private void OnDisable () 
    {
        sceneDropdown.onValueChanged.RemoveListener(SceneDropdownChanged);

        trapsDropdown.onValueChanged.RemoveListener(TrapsDropdownChanged);

		closeButton.onClick.RemoveListener(CloseButtonClicked);	

		toCombatButton.onClick.RemoveListener(ToCombatButtonClicked);	

		lastCombatReplayButton.onClick.RemoveListener(ToLastCombatReplayClicked);	
    }
	#endregion

	public void Open()
    {	
        gameObject.SetActive(true);
		
        List<string> sceneOptions = new List<string>();
        // Options keep the order of scenes, so a dropdown index can be used directly as an index
        // into scenes.
        sceneOptions.AddRange(scenes);
        sceneDropdown.ClearOptions();
        sceneDropdown.AddOptions(sceneOptions);

        // A value of 0 means no traps; ToCombatButtonClicked relies on this offset.
        List<string> trapsOption = new List<string>{ "None" };
        foreach (ScenarioTrapPreset preset in trapPresets)
        {   
            trapsOption.Add(preset.name);
        }
        trapsDropdown.ClearOptions();
        trapsDropdown.AddOptions(trapsOption);

		// The template is switched on so its clones start active, then switched off again so only
		// the clones show.
		fighterInfoTemplate.gameObject.SetActive(true);
        foreach(FighterData fighter in GameFSM.gameData.fighters)
        {   
            DummyBattleDevelopmentFighterInfo fighterInfo = Instantiate(fighterInfoTemplate);

            fighterInfo.Initialize(fighter);

            // The clone goes under the template's parent with its local layout kept rather than
            // its world position.
            fighterInfo.transform.SetParent(fighterInfoTemplate.transform.parent, false);

            garbage.Add(fighterInfo);
        }
        fighterInfoTemplate.gameObject.SetActive(false);

		// The replay button stays disabled unless a saved result loads below.
		lastCombatReplayButton.interactable = false;

		// Called directly so the preview image matches the current selection as soon as the window
		// opens.
		SceneDropdownChanged(sceneDropdown.value);

		lastCombatResult = LocalSaveGame<MatchResult>.Load("DevelopmentLastCombatResultMatchResult", GameFSM.Instance.writeMode, true);

		if(lastCombatResult != null)
		{
			lastCombatReplayButton.interactable = true;
		}
    }
    
    private void Close()
    {
        gameObject.SetActive(false);

        foreach (DummyBattleDevelopmentFighterInfo fighterInfo in garbage)
        {
            // The row's thumbnail is released before the row object itself is destroyed.
            fighterInfo.thumbnail.DestroyThumbnail();
            Destroy(fighterInfo.gameObject);
        }

        garbage.Clear();
    }

	private void SceneDropdownChanged(int _newIndex)
    {
        string sceneName = scenes[_newIndex];
        ScenesInfo.Scene sceneInfo = ScenesInfo.Instance.GetSceneInfo(sceneName);
        // If the scene has no info entry, the previous sprite stays on screen.
        if (sceneInfo == null) return;

        sceneImage.sprite = sceneInfo.sceneSprite;
    }

	private void TrapsDropdownChanged(int _newIndex)
    {
    }

	private void CloseButtonClicked()
	{
		Close();
	}

	private void ToCombatButtonClicked()
	{
		string selectedScene = scenes[sceneDropdown.value];
        
        ScenarioTrapPreset selectedTrapPreset = null; 
        // Example: a dropdown value of 2 selects trapPresets[1]; a value of 0 leaves the preset
        // null.
        if (trapsDropdown.value != 0)
        {
            selectedTrapPreset = trapPresets[trapsDropdown.value - 1];
        }

        List<FighterData> combatFighters = new List<FighterData>();
        // Only active objects are found, so the hidden template is skipped; selection is read from
        // every active row in the scene.
        DummyBattleDevelopmentFighterInfo[] fightersInfo = FindObjectsOfType<DummyBattleDevelopmentFighterInfo>();
        foreach (DummyBattleDevelopmentFighterInfo fighterInfo in fightersInfo)
        {
            if (fighterInfo.selected)
            {
                combatFighters.Add(fighterInfo.fighter);
            }
        }

        MatchSnapshot dummyMatchSnapshot = MatchsFactory.Instance.GenerateDummyMatch(selectedScene, selectedTrapPreset,  combatFighters);

		// The game state is configured before the scene changes.
		DeveloperMenu.instance.ConfigureGameFSMBeforeExitting();

        GameFSM.Instance.GoToCombatScene(dummyMatchSnapshot, false);
	}

	private void ToLastCombatReplayClicked()
	{
		// Replays the result loaded in Open; the button is only interactable when that result was
		// not null.
		GameFSM.Instance.GoToCombatReplay(lastCombatResult);
	}
}
