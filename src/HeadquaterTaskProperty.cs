/*
 * Adds a city-level requirement to the base upgrade check for the headquarters. The base checks
 * must pass first; then the current city level plus one must reach the value in `neededCityLevels`
 * for the requested level.
 */
using UnityEngine;

public partial class HeadquaterTaskProperty : BuildingTaskProperty
{
	public override bool CanCreateTask (AbstractEntity _target, int _level, out string _errorMsg)
	{
        bool canUpgrade = base.CanCreateTask(_target, _level, out _errorMsg);
        if (canUpgrade)
        {
            int currentCityLevel = CityManager.GetCityLevel();
            int neededCityLevel = neededCityLevels[_level];
            // If 5 is needed, city level 4 passes but city level 3 fails and sets the city-level
            // message.
            if (currentCityLevel + 1 < neededCityLevel)
            {
                canUpgrade = false;
                _errorMsg = RebornLocalization.Get("CITY_LVL_REQUIRED",
                    new string[] {neededCityLevel.ToString() }
                    );
            }
        }
		return canUpgrade;
	}
}
