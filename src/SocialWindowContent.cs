/*
 * Each time this is enabled, shows the Facebook row and hides the Telegram row.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SocialWindowContent : MonoBehaviour {
	public GameObject facebookRow;
	public GameObject telegramRow;

	public void OnEnable() {
		facebookRow.SetActive(true);
		telegramRow.SetActive(false);
	}
}
