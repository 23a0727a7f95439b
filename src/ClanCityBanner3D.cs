/*
 * Shows or hides the clan banner models to match whether the player has a clan, and rechecks when
 * the clan-left event fires while this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public partial class ClanCityBanner3D : MonoBehaviour
{
	void OnEnable()
	{	
		ClanWindow.OnClanLeaved += ClanWindow_OnClanLeaved;
	}
	void OnDisable()
	{
		ClanWindow.OnClanLeaved -= ClanWindow_OnClanLeaved;
	}

	private void ClanWindow_OnClanLeaved()
	{
		CheckIfActivationIsNeeded();
	}
		
	public void CheckIfActivationIsNeeded()
	{
		// lastState holds the state last applied, so models are toggled only when it differs.
		if (lastState != Clan.HasClan)
		{
			if (Clan.HasClan)
			{
				ToggleBanners(true);
			}
			else
			{
				ToggleBanners(false);
			}
		}
	}

	private void ToggleBanners(bool _option)
	{
		lastState = _option;
		for (int i = 0; i < clanBannersModels.Length; i++)
		{
			clanBannersModels[i].SetActive(_option);
		}
	}
}
