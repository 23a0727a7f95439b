/*
 * Shows one of two objects according to isOn, keeping the flag and the visible object in step.
 */
using UnityEngine;

public partial class CombatToggle : MonoBehaviour
{
	private void Start()
	{
		if (isOn)
		{
			ToggleOn();
		}
		else
		{
			ToggleOff();
		}
	}

	public void ToggleOn()
	{
		isOn = true;
		toggleOn.SetActive(true);
		toggleOff.SetActive(false);
	}

	public void ToggleOff()
	{
		isOn = false;
		toggleOff.SetActive(true);
		toggleOn.SetActive(false);
	}
}
