/*
 * Turns the hardware back key (Escape) into one action that depends on context. It does nothing
 * during a tutorial or a transition. Otherwise it closes the open window if that window's close
 * button can be used, asks to quit from the city, returns to the city from the map, or surrenders
 * in combat.
 */
using UnityEngine;using UnityEngine.UI;
public class AndroidBackKey:MonoBehaviour{void Update(){if(Input.GetKeyDown(KeyCode.Escape))
	OnBackKeyPush();
}public void OnBackKeyPush(){if(GameFSM.Instance.IsTutorialActive())
	return;
var currentState = GameFSM.Instance.fsm.GetCurrentState();
if(GameFSM.Instance.IsTransitionAcitve())
	return;
// Any open window takes the key, even when its close button is missing or disabled, so the state
// branches below run only when no window is open.
if(GFFWindow.GetCurrentOpenedWindow() != null)
{
	var currentCloseWindow = GFFWindow.GetCurrentOpenedWindow();
	if(currentCloseWindow.closeButton != null && currentCloseWindow.closeButton.interactable)
		currentCloseWindow.Close(false);
	return;
}
if(currentState == GameFSM.Instance.cityState)
{
	CityHud.Instance.yesNoWindow.Open(delegate(bool _yes)
		{
			if(!_yes)
			{
				CityHud.Instance.yesNoWindow.Close(false);
				return;
			}
			else
				Application.Quit();
		},"EXIT_TITLE","EXIT_CONTENT",true);
	return;
}
if(currentState == GameFSM.Instance.mapState)
{
	GameFSM.Instance.GoToCityScene();
	return;
}else if(currentState == GameFSM.Instance.combatState)
{
	var hud = FindObjectOfType<NewCombatHud>();
	hud.surrenderButton.gameObject.GetComponent<SurrenderButton>().OnClickFromBackButton();
	return;
}}}
