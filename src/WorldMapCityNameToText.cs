/*
 * At start, puts the saved user's Username into this Text and applies ArabicFix.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapCityNameToText : MonoBehaviour
{
	private void Start()
	{
		Text text = base.GetComponent<Text>();
		text.text = GameFSM.userSaveGame.user.Username;
		RebornLocalizationExt.ArabicFix(text);
	}
}
