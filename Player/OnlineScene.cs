using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

// The Splash scene's online settings: the boot signs in on this scene, the remote settings' defaults, and the web
// that the game's own hosts are served from (GAME_WEB_FOLDER, else src/Web), and the servers' answer files (GAME_ANSWERS_FOLDER).
public static partial class Scenes
{
    static void Online(GameFSM _game)
    {
        WebHosts.Folder = Environment.GetEnvironmentVariable("GAME_WEB_FOLDER") ?? Path.Combine(Application.dataPath, "Web");
        AnswerFiles.Folder = Environment.GetEnvironmentVariable("GAME_ANSWERS_FOLDER");
        _game.scenesToInitializeOnline.AddRange(new[] { "Splash", "DeveloperScene" });
        _game.scenesToInitializeOnlineAsMaintenance.Add("UsersMaintenanceScene");
        _game.prefabs.liveEventContentDownloader = EngineLoop.CreatePrefab("liveEventContentDownloader").AddComponent<LiveEventContentDownloader>();
        // Unity gives a serialized field of a [Serializable] class an instance.
        _game.prefabs.liveEventManager.currentEvent = new SerializableLiveEvent();
        SetField(_game.prefabs.m_remoteSettingsController, "m_defaultSettings", ScriptableObject.CreateInstance<GameSettingsSO>());
    }
}
