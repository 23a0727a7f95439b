/*
 * Draws one button per listed entry, and a click opens that window through FindAndEnable, by scene
 * object name or Resources prefab.
 */
using UnityEngine;

public partial class DebugWindowList : DraggableGUI{
    [System.Serializable]
    public class DebugWindowEntry{
        public string name;
        /// <summary>Name of the window's object, or of its prefab in Resources.</summary>
        public string prefab;
    }

    public DebugWindowEntry[] listOfWindows = new DebugWindowEntry[0];
    public DebugWindowList (){

    }
    protected override void DrawContent (){
        if(listOfWindows != null){
            for(int i = 0; i < listOfWindows.Length; i++){
                if(GUILayout.Button(listOfWindows[i].name)){
                    FindAndEnable(listOfWindows[i].prefab);
                }
            }
        }
        // Called last so that GUI.enabled and GUI.color are reset to their defaults after the
        // buttons.
        base.DrawContent();
    }
}
