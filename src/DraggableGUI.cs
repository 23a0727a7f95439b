#if !(UNITY_FLASH)
using System.Collections.Generic;
#endif
using UnityEngine;

[ExecuteInEditMode]
public partial class DraggableGUI : MonoBehaviour {
    /// <summary>Size and place of the window, as parts of the screen.</summary>
    [System.Serializable]
    public class Layout
    {
        public float xOffset;
        public float yOffset;
        public float wNorm = 0.3f;
        public float hNorm = 0.5f;
        public float dragBuffer = 20f;
        public float titleScale = 1.5f;
        public float toggleSize = 0.05f;
    }

    /// <summary>Every debug window open, for their drawing order.</summary>
    protected static readonly List<DraggableGUI> allWindows = new List<DraggableGUI>();
    private static GameObject dragObj;
    private static int originalFontSize;

    public string title;
    public GUISkin skin;
    public int fontSize = 14;
    public Layout layout = new Layout();

    private int depth;
    private Vector2 offset;
    private Rect currentRect;
    private bool firstOpen = true;
    private bool isDragging;
    private Vector3 lastPos;
    private bool isBlocked;
    private bool isBlockingWindow;
    private bool origCameraDrag;
    private bool origCameraZoom;

    /// <summary>Called when a toggle drawn with DrawToggle changes; returns the state to keep.</summary>
    public delegate bool ToggleCallback(int _index, bool _state);

    [System.Serializable]
    public class DraggableLayout {
        
    }
    public int Depth { get => depth; set => depth = value; }
    public Vector2 Offset { get => offset; }
    public float Width {
        get {
            if(skin){
                return currentRect.width - (skin.box.padding.left + skin.box.padding.right);
            }
            else{
                return currentRect.width - (GUI.skin.box.padding.left + GUI.skin.box.padding.right);
            }
            
        }
    }
    private void OnEnable () {
        Init();
        if(skin == null){
            originalFontSize = GUI.skin.button.fontSize;
        }
    }
    protected virtual void Awake (){
        allWindows.Add(this);
    }
    protected virtual void OnDestroy (){
        allWindows.Remove(this);
    }
    protected virtual void Init (){
        offset = Vector2.zero;
        if(firstOpen){
            firstOpen = false;
            BlockDrag(true);
        }
        CheckForCollisions();
        PutOnTop();
    }
    
    protected virtual void DrawTitle (){
        GUILayout.Label(string.Format("<b>{0}</b>", title), GUILayout.Height(GUI.skin.label.fontSize * layout.titleScale));
    }
    
    protected virtual void DrawContent (){
        GUI.enabled = true;
        GUI.color = Color.white;
    }
    
    protected virtual void OnUpdate (){
    }
    
    protected bool DrawToggle (bool state, string title = null, float fixedWidth = 0f, int index = 0, ToggleCallback callback = null, bool addHorizontal = false){
        if(addHorizontal){
            GUILayout.BeginHorizontal();
        }
        var size = Screen.width * layout.toggleSize;
        GUILayoutOption[] options = { GUILayout.Width(size), GUILayout.Height(size) };
        
        var toggleOn = skin != null ? skin.FindStyle("toggleOn") : null;
        var toggleOff = skin != null ? skin.FindStyle("toggleOff") : null;

        bool nState = state;
        if(state){
            if (toggleOn != null) {
                if (GUILayout.Button(string.Empty, toggleOn, options)) {
                    nState = !state;
                }
            } else {
                if (GUILayout.Button("x", options)) {
                    nState = !state;
                }
            }
        } else {
            if (toggleOff != null) {
                if (GUILayout.Button(string.Empty, toggleOff, options)) {
                    nState = !state;
                }
            } else {
                if (GUILayout.Button(string.Empty, options)) {
                    nState = !state;
                }
            }
        }

        if (!string.IsNullOrEmpty(title)) {
            GUILayout.Space(size * 0.2f);
            TextAnchor temp = GUI.skin.label.alignment;
            GUI.skin.label.alignment = TextAnchor.MiddleLeft;
            if (fixedWidth > 0f) {
                GUILayout.Label(title, GUILayout.Width(Screen.width * fixedWidth));
            } else {
                GUILayout.Label(title);
            }
            GUI.skin.label.alignment = temp;
        }

        if(nState != state){
            if(callback != null){
                nState = callback(index, nState);
            }
        }

        if(addHorizontal){
            GUILayout.EndHorizontal();
        }
        return nState;
    }
    
    protected void DrawTick (bool state){
        var fontSize = Mathf.RoundToInt(this.fontSize * Screen.width / 800f);
        int tempFontSize = GUI.skin.label.fontSize;
        GUI.skin.label.fontSize = fontSize;
        GUILayoutOption[] options = { GUILayout.Width(GUI.skin.label.fontSize) };
        if (state) {
            GUILayout.Label(@"☐", options);
            GUILayout.Space(-fontSize * 1.05f);
            GUI.color = Color.green;
            GUILayout.Label(@"✓", options);
            GUI.color = Color.white;
            GUILayout.Space(-fontSize * 0.05f);
        } else {
            GUILayout.Label(@"☐", options);
        }
        GUI.skin.label.fontSize = tempFontSize;
    }
    private void BeginDrag () {
        BlockDrag(true);
        isDragging = true;
        lastPos = Input.mousePosition;
        PutOnTop();
        dragObj = gameObject;
    }
    private void BlockDrag (bool block){
        if(isBlocked != block){
            if(block){
                if(!isBlockingWindow){
                    isBlockingWindow = true;
                    BlockInputHelperForWindows.blockingWindowsOpened++;
                }
                if(CameraBehaviour.Instance != null){
                    if(CameraBehaviour.Instance.RtsCamera != null){
                        origCameraDrag = CameraBehaviour.Instance.RtsCamera.CanMove;
                        origCameraZoom = CameraBehaviour.Instance.RtsCamera.CanZoom;
                        CameraBehaviour.Instance.ToggleDrag(false);
                        CameraBehaviour.Instance.ToggleZoom(false);
                    }
                }
            }
            else{
                isDragging = false;
                dragObj = null;
                if(isBlockingWindow){
                    isBlockingWindow = false;
                    BlockInputHelperForWindows.blockingWindowsOpened--;
                }
                if(CameraBehaviour.Instance != null && CameraBehaviour.Instance.RtsCamera != null){
                    CameraBehaviour.Instance.ToggleDrag(origCameraDrag);
                    CameraBehaviour.Instance.ToggleZoom(origCameraZoom);
                }
            }
            isBlocked = block;
        }
    }
    
    private Rect GetRect (float ww){
        float buffer = layout.dragBuffer;
        float px = layout.xOffset + offset.x;
        float py = layout.yOffset + offset.y;
        float w = Screen.width * layout.wNorm;
        float h = Screen.height * layout.hNorm;
        float minX = -(w - ww - buffer);
        float maxX = Screen.width - buffer;
        float minY = -buffer;
        float maxY = Screen.height - buffer;
        if(px < minX){
            float dif = px - minX;
            offset.x -= dif;
            px -= dif;
        }
        else if(px > maxX){
            float dif = px - maxX;
            offset.x -= dif;
            px -= dif;
        }
        if(py < minY){
            float dif = py - minY;
            offset.y -= dif;
            py -= dif;
        }
        else if(py > maxY){
            float dif = py - maxY;
            offset.y -= dif;
            py -= dif;
        }
        return new Rect(px, py, w, h);
    }
    
    private void CheckForCollisions (){
        float buff = 60f;
        int l = 0;
        while(true){
            bool goodToGo = true;
            for(int i = 0; i < allWindows.Count; i++){
                if(allWindows[i] == this) continue;
                Vector2 dif = allWindows[i].Offset - offset;
                float x = Mathf.Abs(dif.x);
                float y = Mathf.Abs(dif.y);
                if(x < layout.wNorm * Screen.width * 0.75f && y < buff - 1f){
                    offset = allWindows[i].Offset + new Vector2(buff, buff);
                    goodToGo = false;
                }
            }
            if(goodToGo){
                break;
            }
            else{
                l++;
                if(l >= 20){
                    break;
                }
            }
        }
    }
    
    private void PutOnTop (){
        allWindows.Remove(this);
        allWindows.Sort((a, b)=>{return b.Depth - a.Depth;});
        allWindows.Add(this);
        for(int i = 0; i < allWindows.Count; i++){
            allWindows[i].Depth = -i;
        }
    }
    
    public static bool FindAndEnable (string objName){
        bool toReturn = false;
        if(!string.IsNullOrEmpty(objName)){
            for(int i = 0; i < allWindows.Count; i++){
                if(allWindows[i].gameObject.name == objName){
                    allWindows[i].enabled = true;
                    toReturn = true;
                    allWindows[i].PutOnTop();
                }
            }
            
            if(!toReturn){
                GameObject goalObj = GameObject.Find(objName);
                if (goalObj != null) {
                    DraggableGUI windowObj = goalObj.GetComponent<DraggableGUI>();
                    if (windowObj != null) {
                        windowObj.enabled = true;
                        toReturn = true;
                        windowObj.PutOnTop();
                    }
                }
            }
            if(!toReturn){
                Object prefab = Resources.Load(objName);
                if(prefab != null){
                    GameObject inst = (GameObject)(UnityEngine.Object.Instantiate(prefab));
                    DraggableGUI windowObj = inst.GetComponent<DraggableGUI>();
                    inst.name = objName;
                    if (windowObj != null) {
                        windowObj.enabled = true;
                        toReturn = true;
                        windowObj.PutOnTop();
                    }
                }
            }
        }
        return toReturn;
    }
}
