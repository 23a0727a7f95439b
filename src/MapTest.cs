/*
 * Draws a square button in the bottom-right corner, a tenth of the screen width wide, that
 * switches to the city scene.
 */
using UnityEngine;

public class MapTest : MonoBehaviour
{
	void OnGUI()
	{
		int initialFontSize = GUI.skin.button.fontSize;
		// Scales from 22 points at 800 pixels wide; 1600 pixels gives 44.
		GUI.skin.button.fontSize = Mathf.RoundToInt(22f * Screen.width / 800f);
		
		float map_position_factor = 0.1f;

		Rect button_rect = new Rect(Screen.width * (1.0f - map_position_factor), Screen.height - Screen.width * map_position_factor, Screen.width*map_position_factor, Screen.width*map_position_factor);

		if (GUI.Button(button_rect,"CITY"))
		{
			GameFSM.Instance.GoToCityScene(null, null);
		}


		// Restores the shared skin font so later GUI is unaffected.
		GUI.skin.button.fontSize = initialFontSize;
	}
}
