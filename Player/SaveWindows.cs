using UnityEngine;

// The Splash scene's windows of the cloud save and of blocked play that its prefabs point at, art blank: the sync
// window the online boot shows on coming back to the game, and the online manager's concurrent-login window.
public static partial class Scenes
{
    static void SaveWindows(GameFSM _game)
    {
        _game.prefabs.syncWindow = EngineLoop.CreatePrefab("syncWindow").AddComponent<SyncWindow>();
        Art(_game.prefabs.syncWindow);
        _game.prefabs.onlineManager.concurrentLoginConflictWindow = Child<ConcurrentLoginConflictWindow>(_game.prefabs.onlineManager);
        Art(_game.prefabs.onlineManager.concurrentLoginConflictWindow);
    }
}
