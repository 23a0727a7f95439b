/*
 * Runs a statue hiring window in which statueIndex selects both the StatueSO from statues and its
 * sprite from statueIcons, so the two lists must line up. Open picks the starting index: the first
 * statue in the tutorial, otherwise statueIndexToStart if configured, otherwise the last scroll
 * index. SetStatueInfo then fills the texts, rarity stars and buttons. A hard-currency purchase
 * adds one statue, refreshes the buttons, records the spent resources and saves. The open button
 * draws a random fighter from the current statue and shows it in the presentation window after
 * closing all windows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class GladiatorsHiringWindow : GFFWindow, IScrollIndex
{
    [SerializeField]
    private RebornText availableStatues;

    [SerializeField]
    private RebornText stauteTypeText;

    [SerializeField]
    private RebornText maxGladiators;
    
    [SerializeField]
    private List<StatueSO> statues;
    
    [SerializeField]
    private List<Sprite> statueIcons;

    /// <summary>
    /// Set only by SetStatue; the purchase and open handlers act on whatever statue was last shown.
    /// </summary>
    private StatueSO currentStatue;
    
    [SerializeField]
    private bool openAlwaysinTheSameStatue = false;

    [SerializeField]
    private int statueIndexToStart = 0;
    
    [SerializeField]
    private int statueIndex = 0;

    [SerializeField]
    private GameObject starsBar;

    [SerializeField]
    private GameObject starTemplate;

    [SerializeField]
    private RectTransform scrollContent;

    [SerializeField]
    public GFFBuyHardButton hardButton;

    [SerializeField]
    private RebornText statsText;

    [SerializeField]
    private Image openStatueImage;

    [SerializeField]
    private List<GladiatorUnlockedUI> gladiatorsType;
    
    [SerializeField]
    private FighterTypeUnlockSO fighterTypesUnlocks;
    
    /// <summary>
    /// Tracks spawned star clones so CleanStars can destroy them before the next redraw.
    /// </summary>
    private List<GameObject> garbage = new List<GameObject>();

    public delegate void Initialize();

    public event Initialize OnInitialize;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Paired with the removal in OnDisable so each enable cycle holds exactly one
        // subscription.
        openButton.OnClickEvent += HandleOnOpenStatue;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        openButton.OnClickEvent -= HandleOnOpenStatue;
    }

    public override void Open()
    {
        base.Open();

        // In the tutorial the first statue is forced and the scroll content is moved to a fixed x,
        // keeping its y and z.
        if (GameFSM.Instance.IsTutorialActive())
        {
            statueIndex = 0;
            scrollContent.localPosition = new Vector3(651, scrollContent.localPosition.y, scrollContent.localPosition.z);
        }
        else if (openAlwaysinTheSameStatue)
        {
            statueIndex = statueIndexToStart;
        }

        // Subscribers run before SetStatueInfo reads statueIndex.
        OnInitialize?.Invoke();

        SetStatueInfo();
        SetUnlockGladiatorsState();
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
    }
    
    void SetStatue()
    {
        // statueIndex must be within statues, or the list indexer throws.
        currentStatue = statues[statueIndex];
    }

    private void SetStatueInfo()
    {
        SetStatue();
        stauteTypeText.text = RebornLocalization.Get(currentStatue.key);
        stauteTypeText.ArabicFix();
        var _quantity = GameFSM.gameData.GetOwnedStatues(currentStatue);
        SetRarity(currentStatue.minRarity, currentStatue.maxRarity);
        statsText.text = currentStatue.stadisticsImprovent;
        statsText.ArabicFix();
        SetStatueButtonsState(_quantity);
    }

    private void SetUnlockGladiatorsState()
    {
        // Groups are matched to gladiatorsType by position, so gladiatorsType needs at least as
        // many entries as there are groups.
        var _unlockGroup = fighterTypesUnlocks.GetUnlocksGroups();

        for (var _i = 0; _i < _unlockGroup.Length; _i++)
        {
            var _currentGroup = _unlockGroup[_i];
            gladiatorsType[_i].Initialize(fighterTypesUnlocks, _currentGroup);
        }
    }

    private void SetStatueButtonsState(uint _quantity)
    {
        // An empty or null string means hiring is allowed; any other string disables opening and
        // its localized text is shown in maxGladiators.
        var _enableButton = CityManager.Instance.CanHireFighter();
        maxGladiators.text = RebornLocalization.Get(_enableButton);
        maxGladiators.ArabicFix();
        availableStatues.text = _quantity.ToString();
        hardButton.gameObject.SetActive(false);

        // The quantity is unsigned, so this check only catches zero owned statues.
        if (!string.IsNullOrEmpty(_enableButton) || _quantity <= 0)
        {
            openButton.interactable = false;
        }
        else
        {
            openButton.interactable = true;
        }

        var _cost = currentStatue.GetCurrentCost();
        hardButton.gameObject.SetActive(true);
        // The buy button gets the current statue's cost quantity and AddBoughtStatue as its
        // callback.
        hardButton.Initialize("STATUE", "TEST_CONTEXT", AddBoughtStatue, _cost.quantity);
        
        openStatueImage.sprite = statueIcons[statueIndex];
    }

    private void SetRarity(Rarity _minRarity, Rarity _maxRarity)
    {
        CleanStars();

        // Enum values are shifted by one into star counts, e.g. equal rarities with value 2 give
        // three stars and hide the bar; min 0 and max 2 give one star, the bar, then three stars.
        int _minRarityValue = (int)_minRarity + 1;
        int _maxRarityValue = (int)_maxRarity + 1;

        if (_minRarityValue == _maxRarityValue)
        {
            for (int _i = 0; _i < _maxRarityValue; _i++)
            {
                InstantiateStar();
            }

            starsBar.SetActive(false);
        }
        else
        {
            for (int _i = 0; _i < _minRarityValue; _i++)
            {
                InstantiateStar();
            }

            starsBar.SetActive(true);
            // The bar becomes the last of its siblings before the max stars are added, so when it
            // shares the template's parent it separates the two groups.
            starsBar.transform.SetAsLastSibling();

            for (int _i = 0; _i < _maxRarityValue; _i++)
            {
                InstantiateStar();
            }
        }
    }

    public void InstantiateStar()
    {
        // The template is activated so its clone starts active, then hidden again so only clones
        // show.
        starTemplate.SetActive(true);

        var _star = Instantiate(starTemplate);

        _star.transform.SetParent(starTemplate.transform.parent);
        _star.transform.localScale = Vector3.one;

        garbage.Add(_star);

        starTemplate.SetActive(false);
    }

    public void CleanStars()
    {
        // The template itself is never in garbage, so it survives cleanup.
        for (int _i = 0; _i < garbage.Count; _i++)
        {
            Destroy(garbage[_i]);
        }

        garbage.Clear();
    }

    private void AddBoughtStatue(bool _bought)
    {
        // A failed purchase changes nothing.
        if (_bought == true)
        {
            GameFSM.gameData.AddStatue(currentStatue, 1);
            var _quantity = GameFSM.gameData.GetOwnedStatues(currentStatue);
            SetStatueButtonsState(_quantity);
            
            // The cost is read after the statue is added, then reported as spent resources before
            // the game is saved.
            var _statueCost = currentStatue.GetCurrentCost();
            EventTracker.Instance.RemoveResources(new[] {_statueCost}, EventTracker.ResourcesEventsTypes.Gladiator, currentStatue.ToString());
            SaveGameManager.Instance.SaveGame();
        }
    }
    
    private void HandleOnOpenStatue(GameObject _source)
    {
        var _hqLevel = GameFSM.gameData.GetHqLevel();
        // Unlike the tester, null is passed as the type filter.
        var _randomFighter = FighterManager.Instance.GetRandomStatueFighter(currentStatue, _hqLevel, null);
        GFFWindow.CloseAll(null);
        CityHud.Instance.OpenGladiatorPresentationWindow(_randomFighter, false, currentStatue, true, false, false);
    }

    public void OnScrollChangeIndex(int _index)
    {
        // Scroll callback; the index must be valid for both statues and statueIcons.
        statueIndex = _index;
        SetStatueInfo();
    }
}
