/*
 * Steps a dropdown's selected value back or forward by one when its previous or next arrow is
 * clicked, then refreshes the shown caption. Start subscribes both arrows once.
 */
using UnityEngine;

public class ClanWindowFlagChangeDropdownValue : MonoBehaviour
{
	public RebornDropdown dropdownToChange;

	public RebornButton previousArrow;

	public RebornButton nextArrow;

	private void Start()
	{
		previousArrow.OnClickEvent += PreviousArrow_OnClickEvent;
		nextArrow.OnClickEvent += NextArrow_OnClickEvent;
	}

	private void NextArrow_OnClickEvent(GameObject _source)
	{
		dropdownToChange.value++;
		dropdownToChange.RefreshShownValue();
	}

	private void PreviousArrow_OnClickEvent(GameObject _source)
	{
		dropdownToChange.value--;
		dropdownToChange.RefreshShownValue();
	}

	private void Update()
	{
	}
}
