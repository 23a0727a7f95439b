using UnityEngine;

/// <summary>
/// Sits on the season event's city piece (the carnival) that CityManager instantiates; Initialize
/// shows it, its buildings (the season's merchant and spin) set up as built, as the city's special
/// buildings are, so that a touch selects them.
/// </summary>
public class SeasonCityConfigurator : MonoBehaviour
{
    public void Initialize()
    {
        foreach (Building building in GetComponentsInChildren<Building>(true))
        {
            if (!building.IsPlaced())
                building.ManuallyInitializeBuilding(building.name);
        }
        gameObject.SetActive(true);
    }
}
