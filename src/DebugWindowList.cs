using UnityEngine;

public partial class DebugWindowList : DraggableGUI{
    [System.Serializable]
    public class DebugWindowEntry{
        
    }
    public DebugWindowList (){

    }
    protected override void DrawContent (){
        if(listOfWindows != null){
            for(int i = 0; i < listOfWindows.Length; i++){
                if(GUILayout.Button(listOfWindows[i].name)){
                    // Looks for an open window first, then a scene object, then loads a Resources
                    // prefab.
                    FindAndEnable(listOfWindows[i].prefab);
                }
            }
        }
        // The base call resets GUI.enabled and GUI.color after the buttons.
        base.DrawContent();
    }
}
