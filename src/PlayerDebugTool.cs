/*
 * Implements an in-game debug panel, drawn with Unity's immediate-mode GUI, where a tester can
 * edit the local player's name, fame, power and dev time offset, call the online manager
 * (leaderboard, order push, messages, snapshots, orb requests) and serialize or reload game data.
 * Init fills the text fields from the save and the time offset. OnUpdate waits for the online
 * manager to report ready before it first asks for the order-push state. DrawContent redraws every
 * row on each GUI pass and sends clicks to private handlers. Online calls report back through
 * callbacks that later update orderPush, isWaiting and messages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;


public partial class PlayerDebugTool : DraggableGUI {
    /// <summary>
    /// Becomes true once, the first time the online manager reports ready, and after that stays
    /// true. Until then the order-push toggle is disabled.
    /// </summary>
    private bool isSetup;
    /// <summary>
    /// True while an order-push query or toggle request is in flight. The toggle is disabled during
    /// that time so requests cannot overlap.
    /// </summary>
    private bool isWaiting;
    /// <summary>
    /// Last subscription state the server confirmed. It changes only inside successful callbacks.
    /// </summary>
    private bool orderPush;
    /// <summary>
    /// Text-field buffers that are edited freely and parsed only when their button is pressed.
    /// </summary>
    private string nameToSet;
    private string fameStr;
    private string powerStr;
    private string hhStr;
    private string mmStr;
    private string ssStr;
    private string deviceLog;
    /// <summary>
    /// Holds the string from Serialize, or text the tester types. Deserialize stays disabled while
    /// it is null or empty.
    /// </summary>
    private string gameDataBase64;
    /// <summary>
    /// Replaced as a whole by GetMessages. Single entries are removed by the delete callbacks in
    /// DrawMessage.
    /// </summary>
    private List<OnlineMessage> messages = new List<OnlineMessage>();
    private Vector2 messageScroll;

    protected override void Init() {

        TimeSpan span = default(TimeSpan);

        if (GameFSM.userSaveGame != null)
        {
            if (GameFSM.userSaveGame.GetUserInfo() != null)
            {
                nameToSet = GameFSM.userSaveGame.GetUserInfo().customUsername;

                fameStr = GameFSM.userSaveGame.GetUserInfo().GetFame(false).ToString();
                powerStr  = GameFSM.userSaveGame.GetUserInfo().GetPlayerPower(false).ToString();
            }
        }
        if (TimeManager.Instance != null)
        {
            // The seconds offset is split for display, so 3725 shows as 1, 2, 5. Hours holds only
            // the part below a day, so 90000 seconds shows 1 hour.
            span = TimeSpan.FromSeconds(TimeManager.Instance.devOffsetInSeconds);

            hhStr = span.Hours.ToString();
            mmStr = span.Minutes.ToString();
            ssStr = span.Seconds.ToString();
        }

        // If setup has already happened, the state is queried here. Otherwise OnUpdate queries it
        // once the manager is ready.
        if (isSetup)
            GetOrderPushSubscription();

        base.Init();
    }

    protected override void OnUpdate(){

        // Polls every frame until the manager is ready. Because isSetup then stays true, this
        // query runs only once from here.
        if (!isSetup) {
            if (GFFOnlineManager.Instance != null && GFFOnlineManager.Instance.IsReady()) {
                isSetup = true;
                GetOrderPushSubscription();
            }
        }

        base.OnUpdate();
    }

    protected override void DrawContent(){

        // This is set before previousGUIEnabled is captured, so each later restore keeps the whole
        // panel disabled during a save or upload.
        if (SaveGameManager.Instance != null &&
            (SaveGameManager.Instance.IsSaving || SaveGameManager.Instance.IsUploading))
            GUI.enabled = false;

        bool previousGUIEnabled = GUI.enabled;
        // Widths scale with the screen: at 1920 pixels wide, 0.15 gives 288 and 0.3 gives 576.
        GUILayoutOption[] smallButtonW = new GUILayoutOption[] { GUILayout.Width(Screen.width * 0.15f) };
        GUILayoutOption[] stateButtonW = new GUILayoutOption[] { GUILayout.Width(Screen.width * 0.13f) };
        GUILayoutOption[] wideButtonW = new GUILayoutOption[] { GUILayout.Width(Screen.width * 0.3f) };

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Set Name", smallButtonW))
            SetName();
        // TextField returns the edited text on each pass, so it must be assigned back or typing
        // would be lost.
        nameToSet = GUILayout.TextField(nameToSet);
        GUILayout.EndHorizontal();

        if (GameFSM.liveData != null && GameFSM.liveData.quarantine)
            GUILayout.Label("<color=red>Player is Quarantined!</color>");

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Set Fame", smallButtonW))
            SetFame();
        fameStr = GUILayout.TextField(fameStr);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Set Power", smallButtonW))
            SetPower();
        powerStr = GUILayout.TextField(powerStr);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Offset Time", smallButtonW))
            SetOffsetTime();
        hhStr = GUILayout.TextField(hhStr);
        mmStr = GUILayout.TextField(mmStr);
        ssStr = GUILayout.TextField(ssStr);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Post to LB", smallButtonW))
            PostToLeaderboard();
        if (GUILayout.Button("Get LB", smallButtonW))
            GetLeaderboard();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        DrawTick(orderPush);
        // Only this button is disabled. The state is restored right after it, so Test Event stays
        // usable.
        if (!isSetup || isWaiting) {
            GUI.enabled = false;
        }
        if (GUILayout.Button("Orders Push", stateButtonW))
            SetOrderPushSubscription();
        GUI.enabled = previousGUIEnabled;
        if (GUILayout.Button("Test Event", smallButtonW))
            TestEvent();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Get Messages", smallButtonW))
            GetMessages();
        if (GUILayout.Button("Delete Old", smallButtonW))
            DeleteOldMessages();
        GUILayout.EndHorizontal();

        if (messages.Count > 0) {
            messageScroll = GUILayout.BeginScrollView(messageScroll);
            for (int i = 0; i < messages.Count; ++i)
                DrawMessage(messages[i]);
            GUILayout.EndScrollView();
        }

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Device Log", smallButtonW))
            DeviceLogFatal();
        deviceLog = GUILayout.TextField(deviceLog);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Serialize", smallButtonW))
            SerializeGameData();
        if (string.IsNullOrEmpty(gameDataBase64))
            GUI.enabled = false;
        if (GUILayout.Button("Deserialize", smallButtonW))
            DeserializeGameData();
        GUI.enabled = previousGUIEnabled;
        GUILayout.EndHorizontal();
        gameDataBase64 = GUILayout.TextField(gameDataBase64);

        // GUI.enabled is restored after the base content so the rows below use the panel-wide
        // state again.
        base.DrawContent();
        GUI.enabled = previousGUIEnabled;

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Snapshot", smallButtonW))
            SaveSnapshot();
        if (GUILayout.Button("Debug", smallButtonW))
            DebugButton();
        GUILayout.EndHorizontal();

        if (GUILayout.Button("Reset Orb Requests", wideButtonW))
            ResetOrbRequests();
    }

    private void SetName() {
        // Expects the save and its user info to exist. The change is saved and uploaded under the
        // "MAINTENANCE" tag.
        GameFSM.userSaveGame.GetUserInfo().SetUserName(nameToSet);
        SaveGameManager.Instance.SaveGameAndUpload("MAINTENANCE", null);
    }

    private void SetFame() {

        var value = 0;
        // Text that will not parse does nothing and saves nothing.
        if (!int.TryParse(fameStr, out value))
            return;
        // Both the OLD and the current overrides are written, so both fields hold the same value.
        GameFSM.userSaveGame.GetUserInfo().OverrideFameOLD(value);
        GameFSM.userSaveGame.GetUserInfo().OverrideFame(value);
        SaveGameManager.Instance.SaveGameAndUpload("MAINTENANCE", null);
    }

    private void SetPower() {

        var value = 0;
        if (!int.TryParse(powerStr, out value))
            return;
        GameFSM.userSaveGame.GetUserInfo().OverridePlayerPowerOLD(value);
        GameFSM.userSaveGame.GetUserInfo().OverridePlayerPower(value);
        SaveGameManager.Instance.SaveGameAndUpload("MAINTENANCE", null);
    }

    private void SetOffsetTime(){

        int hh = 0; int mm = 0; int ss = 0;
        // If any of the three fields fails to parse, the offset is left unchanged.
        if (!int.TryParse(hhStr, out hh) || !int.TryParse(mmStr, out mm))
            return;
        if (!int.TryParse(ssStr, out ss))
            return;
        // The TimeSpan constructor carries overflow, so 0 h, 90 m, 0 s becomes 5400 seconds.
        TimeSpan span = new TimeSpan(hh, mm, ss);
        TimeManager.Instance.devOffsetInSeconds = (float)span.TotalSeconds;
    }

    private void PostToLeaderboard() {

        int fame = 0; int power = 0;
        // Posts the values typed in the fields, not the values in the save.
        if (!int.TryParse(fameStr, out fame) ||
            !int.TryParse(powerStr, out power))
            return;
        GFFOnlineManager.Instance.PostFameAndPower(fame, power, (success) => { });
    }

    private void GetLeaderboard(){

        GFFOnlineManager.Instance.GetPositionInLeaderBoard("GENERAL_RANKING_LB", (pos) => { });
    }

    private void GetOrderPushSubscription()
    {
        isWaiting = true;
        // isWaiting is cleared whether or not the call succeeds. On failure orderPush keeps its
        // old value.
        GFFOnlineManager.Instance.ClanWarsIsSubscribedToOrderPush((isSubscribed, success) => {
            isWaiting = false;
            if (success)
                orderPush = isSubscribed;
        });
    }

    private void SetOrderPushSubscription()
    {
        isWaiting = true;
        // Asks for the opposite of the confirmed state and flips the local flag only if the server
        // reports success.
        GFFOnlineManager.Instance.ClanWarsRecieveOrderPush(!orderPush, (_success) => {
            if (_success)
                orderPush = !orderPush;
            isWaiting = false;
        });
    }

    private void TestEvent()
    {
        GFFOnlineManager.Instance.SendTestEvent((_success) => { });
    }

    private void GetMessages()
    {
        GFFOnlineManager.Instance.GetOnlineMessages((_messages, _success) => {
            // On failure the old list stays on screen.
            if (_success)
                messages = _messages;
        });
    }

    private void DeleteOldMessages()
    {
        GFFOnlineManager.Instance.DeleteOldMessages((_success) => { });
    }

    private void DeviceLogFatal()
    {
    }

    private void SerializeGameData(){
        // FillExtraData runs before Serialize so the user info is included in the output.
        // SaveSnapshot uses the same sequence.
        GameFSM.gameData.FillExtraData(GameFSM.userSaveGame.GetUserInfo());
        gameDataBase64 = GameFSM.gameData.Serialize(null);
    }

    private void DeserializeGameData(){
        GameData.DeserializeAndReload(gameDataBase64);
    }

    private void SaveSnapshot(){

        GameFSM.gameData.FillExtraData(GameFSM.userSaveGame.GetUserInfo());
        gameDataBase64 = GameFSM.gameData.Serialize(null);
        GFFOnlineManager.Instance.SaveSnapshot(gameDataBase64, (success) => { });
    }

    private void ResetOrbRequests()
    {
        GFFOnlineManager.Instance.ResetMyOrbRequests((success) => { });
    }

    private void DebugButton(){

        var updated = 0;
        // Removes every hero fighter. After a removal, i is moved back so the item that shifted
        // into the freed slot is checked too: with heroes at 2 and 3, removing 2 leads to a
        // recheck of index 2, which now holds the former 3.
        for (int i = 0; i < GameFSM.gameData.fighters.Count; i++) {
            var fighter = GameFSM.gameData.fighters[i];
            if (fighter == null)
                continue;
            if (fighter.type == FighterTypes.HERO) {
                GameFSM.gameData.fighters.RemoveAt(i);
                updated++;
                i--;
            }
        }

        var keysToRemove = new List<string>();
        // Matching keys are gathered first and removed after the loop, because a dictionary cannot
        // be changed while its Keys are being enumerated.
        foreach (var key in GameFSM.gameData.buildings.Keys) {
            var building = GameFSM.gameData.buildings[key];
            if (building == null || building.originalPrefab != "HeroResidence")
                continue;
            keysToRemove.Add(key);
            updated++;
        }

        for (int j = 0; j < keysToRemove.Count; ++j)
            GameFSM.gameData.buildings.Remove(keysToRemove[j]);

        // Saves locally only if at least one fighter or building was removed.
        if (updated > 0) {
            SaveGameManager.Instance.SaveGame();
        }
    }

    /// <summary>
    /// Builds C# case lines that map each name to a number, counting up from count. Because count
    /// is passed by ref, later calls go on numbering: with count 5 and names A and B, it emits case
    /// "A": return 5; case "B": return 6; and leaves count at 7.
    /// </summary>
    void GenerateSwitch(StringBuilder builder, string[] names, ref int count){

        for(int i = 0; i < names.Length;) {
            builder.Append("case \"");
            builder.Append(names[i]);
            builder.Append("\": return ");
            builder.Append(count.ToString());
            builder.Append(";\n");
            count = count + 1;
            ++i;
            continue;
        }
    }

    /// <summary>
    /// Does the reverse mapping, number to name, with the same shared numbering through count.
    /// </summary>
    void GenerateSwitch2(StringBuilder builder, string[] names, ref int count){

        for (var i = 0; i < names.Length; i++) {
            builder.Append("case ");
            builder.Append(count.ToString());
            builder.Append(": return \"");
            builder.Append(names[i]);
            builder.Append("\";\n");
            count = count + 1;
        }
    }

    private void DrawMessage(OnlineMessage message){

        // All sizes scale with the screen width, so each row keeps its proportions on any
        // resolution.
        float buttonHeight = Screen.width * 0.02f;
        GUILayoutOption[] labelW = new []{GUILayout.Width(Screen.width * 0.1515f), GUILayout.Height(buttonHeight)};
        GUILayoutOption[] buttonW = new []{GUILayout.Width(Screen.width * 0.06f), GUILayout.Height(buttonHeight)};
        GUILayoutOption[] deleteButtonW = new []{GUILayout.Width(Screen.width * 0.02f), GUILayout.Height(buttonHeight)};

        GUILayout.BeginHorizontal();
        Color gui_col = GUI.color;
        int gui_fontSize = GUI.skin.label.fontSize;
        // The shared label font is shrunk for the title only and restored right after, so other
        // labels keep their size: 20 becomes 12.
        GUI.skin.label.fontSize = Mathf.RoundToInt(gui_fontSize * 0.575f);

        string displayMessage = message.titleKey;
        // Titles are cut to their first 20 characters to fit the fixed label width.
        if (displayMessage.Length > 20)
            displayMessage = displayMessage.Substring(0, 20);
        GUILayout.Label(displayMessage, labelW);
        GUI.skin.label.fontSize = gui_fontSize;

        // The label shows the current state, and a click asks for the opposite state. The callback
        // changes this same message object, so the list shows the change on the next pass.
        if (GUILayout.Button(!message.seen ? "New" : "Seen", buttonW))
            GFFOnlineManager.Instance.MarkMessageAsRead(message.id, !message.seen, (success) => {
                if (success)
                    message.seen = !message.seen;
            });

        string displayType = message.actionPerformed ? "Used" : "Ready";
        if (GUILayout.Button(displayType, buttonW))
            GFFOnlineManager.Instance.ConsumeMessage(message.id, !message.actionPerformed, (success) => {
                if (success)
                    message.actionPerformed = !message.actionPerformed;
            });

        // Red applies only to the delete button. The saved color is put back afterwards.
        GUI.color = Color.red;
        if (GUILayout.Button("X", deleteButtonW))
            GFFOnlineManager.Instance.DeleteMessage(message.id, (success) => {
                // The entry leaves the list only when the server confirms the delete, which may
                // happen several frames later.
                if (success)
                    messages.Remove(message);
            });
        GUI.color = gui_col;
        GUILayout.EndHorizontal();
    }
}
