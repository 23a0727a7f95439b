/*
 * Opens the match results window in one of two modes: freshly processed new results with the fame
 * total and change, or the stored results log without fame. Either way a row is cloned from a
 * template for each summary and placed after that mode's separator. Close, also triggered when the
 * app pauses, closes and destroys every row.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MultiplayerResultsWindow : GFFWindow
{
	public void Open(bool _newResults)
	{
		base.Open();
		List<MatchResultSummary> newResults = new List<MatchResultSummary>();
		List<MatchResultSummary> oldResults = new List<MatchResultSummary>();
		MultiplayerEventsController instance = MultiplayerEventsController.Instance;
		if (_newResults)
		{
			if (instance.ThereAreNewMatchResults())
			{
				noResultsError.gameObject.SetActive(false);
				// Set by the processing call; +7 shows "+7" in positiveFameColor, -3 shows "-3" in
				// negativeFameColor, and 0 hides the label.
				int fameDifference = 0;
				newResults = instance.ProcessAndRetrieveNewMultiplayerResults(true, out oldResults, out fameDifference);
				// The HUD fame is refreshed after processing, before the window reads the current
				// fame.
				CityHud.Instance.RefreshFame();
				InstanceMatchResultsInfoRows(newResultsSeparator, newResults, _showFame: true);
				newResultsSeparator.gameObject.SetActive(true);
				oldResultsSeparator.gameObject.SetActive(false);
				fameDifferenceLabel.gameObject.SetActive(true);
				int currentFame = GameFSM.userSaveGame.GetUserInfo().GetFame(false);
				currentFameLabel.text = currentFame.ToString();
				fameParent.gameObject.SetActive(true);
				if (fameDifference != 0)
				{
					fameDifferenceLabel.text = ((fameDifference > 0) ? $"+{fameDifference}" : fameDifference.ToString());
					fameDifferenceLabel.color = ((fameDifference > 0) ? positiveFameColor : negativeFameColor);
					fameDifferenceLabel.gameObject.SetActive(true);
				}
				else
				{
					fameDifferenceLabel.gameObject.SetActive(false);
				}
			}
			else
			{
				noResultsError.gameObject.SetActive(true);
			}
		}
		else
		{
			fameParent.gameObject.SetActive(false);
			oldResults = GameFSM.gameData.GetMatchResultsLog();
			InstanceMatchResultsInfoRows(oldResultsSeparator, oldResults, _showFame: false);
			newResultsSeparator.gameObject.SetActive(false);
			oldResultsSeparator.gameObject.SetActive(true);
			if (oldResults.Count > 0)
			{
				noResultsError.gameObject.SetActive(false);
			}
			else
			{
				noResultsError.gameObject.SetActive(true);
			}
		}
		// A y value of 1 or more on the scroll's normalized position shows the top of the list.
		scroll.normalizedPosition = new Vector2(1f, 1.0001f);
	}

	private void InstanceMatchResultsInfoRows(Transform _separator, List<MatchResultSummary> _results, bool _showFame)
	{
		// Rows are inserted directly after the separator in list order: a separator at sibling 3
		// puts rows at 4, 5, 6.
		int siblingIndex = _separator.GetSiblingIndex();
		// The template is active while cloning so each clone starts active, then it is deactivated
		// again.
		multiplayerResultInfoTemplate.gameObject.SetActive(true);
		for (int i = 0; i < _results.Count; i++)
		{
			int index = siblingIndex + 1 + i;
			MultiplayerResultInfo multiplayerResultInfo = Object.Instantiate(multiplayerResultInfoTemplate);
			multiplayerResultInfo.name = $"Attacker: {_results[i].attacker.playerId} Defender:{_results[i].defender.playerId} Date:{_results[i].matchDate.ToString()}";
			multiplayerResultInfo.Initialize(_results[i], _showFame);
			multiplayerResultInfo.transform.SetParent(multiplayerResultInfoTemplate.transform.parent, worldPositionStays: false);
			multiplayerResultInfo.transform.SetSiblingIndex(index);
			// Only the first two rows tracked since the last Close force a thumbnail refresh.
			if (garbage.Count < 2)
			{
				multiplayerResultInfo.thumbnailParentAutoHide.ForceRefresh();
			}
			garbage.Add(multiplayerResultInfo);
		}
		multiplayerResultInfoTemplate.gameObject.SetActive(false);
	}

	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		// Each row unsubscribes and clears its slots before its GameObject is destroyed.
		for (int i = 0; i < garbage.Count; i++)
		{
			garbage[i].Close();
			Object.Destroy(garbage[i].gameObject);
		}
		garbage.Clear();
	}

	private void OnApplicationPause(bool _paused)
	{
		if (_paused)
		{
			Close(_withAnimation: false);
		}
	}

	private void SortResults(List<MatchResultSummary> _results)
	{
	}
}
