/*
 * Shows a list of reward-claim errors and waits for the player to answer with one of two buttons.
 * Each error becomes a clone of a hidden template text placed beside it. The answer reaches the
 * caller's callback as true for "claim anyway" or false for "not now", and then the window closes.
 * Close unhooks both buttons and destroys the clones, so Open and Close must alternate.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public partial class ApplyRewardsErrorsWindow : MonoBehaviour
{
	public void Open (string[] errors, Action<bool> _claimResult)
	{
		gameObject.SetActive(true);
		claimResultCallback = _claimResult;

		// Copying and replacing
		referenceErrorText.gameObject.SetActive(true);
		foreach (string error in errors)
		{
			var errorText = Instantiate<Text>(referenceErrorText);
			errorText.transform.SetParent(referenceErrorText.transform.parent, false);
			errorText.text = "- " + error;

			RebornLocalizationExt.ArabicFix (errorText);
			errorTextCopies.Add(errorText);
		}
		referenceErrorText.gameObject.SetActive(false);

		claimAnyway.OnClickEvent += ClaimAnyway;
		notNow.OnClickEvent += NotNow;

		EventTracker.Instance.UIInteraction ("ClaimPendingRewards", "No space", "Error");
	}

	private void NotNow(GameObject _source)
	{
		// The callback runs before Close, so it still sees the window open.
		claimResultCallback(false);
		Close();
	}

	private void ClaimAnyway(GameObject _source)
	{
		claimResultCallback(true);
		Close();
	}

	public void Close ()
	{
		claimAnyway.OnClickEvent -= ClaimAnyway;
		notNow.OnClickEvent -= NotNow;

		foreach (var errorText in errorTextCopies)
		{
			Destroy(errorText.gameObject);
		}
		errorTextCopies.Clear();
		gameObject.SetActive(false);
	}
}
