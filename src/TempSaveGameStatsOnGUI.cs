/*
 * Shows each entry of GameFSM.gameData.saveGameStats as a green "key: value" label inside a group
 * placed 300 pixels down. Nothing is drawn until gameData exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class TempSaveGameStatsOnGUI : MonoBehaviour
{

    void OnGUI()
    {
        if (GameFSM.gameData == null)
        {
            return;
        }

        GUI.BeginGroup(new Rect(0, 300, 1000, 600));
        GUI.color = Color.green;
        GUIStyle textStyle = new GUIStyle("label");
        textStyle.fontSize = 14;
        foreach (KeyValuePair<string, int> stat in GameFSM.gameData.saveGameStats)
        {
            GUILayout.Label(string.Format("{0}: {1}", stat.Key, stat.Value), textStyle);
        }
        GUI.EndGroup();
    }

}
