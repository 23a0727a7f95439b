/*
 * Fills one division row: the logo shows the division's name and emblem, and the fame label shows
 * what the division below needs to ascend.
 */
using UnityEngine;
using UnityEngine.UI;
public partial class MultiplayerEventDetailWindowDivision : MonoBehaviour
{
	public void Initialize(LeagueEvent _league, int _division, string _fame, string _localizationKey)
	{
		logo.divisionNamekey = _localizationKey;
		logo.Initialize(_league, _division);
	}

	public void SetFameToAscension(int _index, LeagueEvent _leagueEvent)
	{
		// Index 0 has no division below it, so its fame label is left unchanged.
		if (_index > 0)
		{
			LeagueEvent.DivisionInfo divisionInfo = _leagueEvent.GetDivisionInfoAtIndex(_index - 1);
			fame.text = divisionInfo.fameToAscendDivision.ToString();
		}
	}
}
