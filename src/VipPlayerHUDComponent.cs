/*
 * Shows or hides this object when GameData reports a VIP subscription change. It listens only
 * while enabled.
 */
using System;
using UnityEngine;

public class VipPlayerHUDComponent : MonoBehaviour
{
	private void OnEnable()
	{
		GameData.OnVIPSuscriptionChange += new Action<bool>(this.GameData_OnVIPSuscriptionChange);
	}

	private void OnDisable()
	{
		GameData.OnVIPSuscriptionChange -= new Action<bool>(this.GameData_OnVIPSuscriptionChange);
	}

	private void GameData_OnVIPSuscriptionChange(bool option)
	{
		base.gameObject.SetActive(option);
	}
}
