using UnityEngine;

/// <summary>
/// Sits on the season event's city piece (the carnival) that CityManager instantiates; Initialize
/// shows it.
/// </summary>
public class SeasonCityConfigurator : MonoBehaviour
{
    public void Initialize()
    {
        gameObject.SetActive(true);
    }
}
