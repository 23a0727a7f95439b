/*
 * Shows the saved username and the city level plus one on start.
 */
using UnityEngine;

public partial class PlayerInfo : MonoBehaviour {

	
	private void Start () {

        user.Text = GameFSM.userSaveGame.user.Username.ArabicFix();
        lvl.Text = (CityManager.GetCityLevel()+1).ToString();
	}
	
	
}
