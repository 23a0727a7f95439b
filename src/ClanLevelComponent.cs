/*
 * Shows a zero-based level as one-based text, so 0 displays "1", and sets the XP slider only when
 * one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
public partial class ClanLevelComponent : MonoBehaviour
{	
	public void ConfigureComponent(int _level, int _xp = 0){
		levelNumber.text = (_level + 1).ToString();
		if (clanExpSlider != null)
		{
			clanExpSlider.value = Clan.PercentageOfExpOfLevel(_xp);
		}
	}
}
