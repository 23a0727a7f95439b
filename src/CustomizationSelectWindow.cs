/*
 * After the base window opens, builds the customization list by cloning a template row for each
 * non-hero gladiator in power order. It then pads the list with "hire more" empty slots up to
 * minSlots and raises OnInitialize only once the list is complete. The two background methods
 * switch the background button's interactable flag.
 */
using DG.Tweening;
using UnityEngine;

public partial class CustomizationSelectWindow : GFFGladiatorsActionWindow
{
    //Open

    public override void Open(Building _building, CityFighter _highlightFighter = null, string _fromWhere = null)
    {
        base.Open(_building, _highlightFighter, _fromWhere);

        // The template is switched on so its clones start active, then hidden again at 193 so only
        // the clones show.
        defaultInfo.gameObject.SetActive(true);
        CityFighter[] gladiators = GetSortedGladiatorsWithoutHeroes(SORTING.POWER);

        foreach (CityFighter cityFighter in gladiators)
        {
            GameObject go = Instantiate(defaultInfo.gameObject);
            go.name = cityFighter.Data.name;
            go.transform.SetParent(defaultInfo.transform.parent, false);
            GFFGladiatorActionInfo item = go.GetComponent<GFFGladiatorActionInfo>().Initialize(cityFighter, _building, this);
            gladiatorListInfo.Add(item);
        }

        defaultInfo.gameObject.SetActive(false);


        // Padding starts from the rows already added. For example, 3 gladiators with minSlots 5
        // add 2 empty slots, and a count of minSlots or more adds none.
        int currentSlots = gladiatorListInfo.Count;
        for (int i = currentSlots; i < minSlots; i++)
        {
            GFFEmptySlot empty = Instantiate(emptyInfo);
            empty.name = "Empty";
            empty.transform.SetParent(defaultInfo.transform.parent, false);
            empty.Initialize(true, RebornLocalization.Get("HIRE_MORE_GLADIATORS"));
            gladiatorListInfo.Add(empty);
        }

        OnInitialize?.Invoke();
    }

    //CustomTrainingSortGladiator

    private CityFighter[] CustomTrainingSortGladiator()
    {
        CityFighter[] fighters = CityManager.Instance.GetAllGladiators().ToArray();

        return fighters;
    }

    //DeActivateBackground

    public void DeActivateBackground()
    {
        instancedBackground.GetComponent<RebornButton>().interactable = false;
    }

    //ActivateBackground

    public void ActivateBackground()
    {
        instancedBackground.GetComponent<RebornButton>().interactable = true;
    }

    //Initialized Event

    public delegate void InitializedHandler();
    public event InitializedHandler OnInitialize;
}
