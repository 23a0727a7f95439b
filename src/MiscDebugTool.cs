/*
 * Debug panel that marks every fighter thumbnail as outdated and switches the thumbnail cache
 * system on or off.
 */
using UnityEngine;

public class MiscDebugTool : DraggableGUI
{
	protected override void Init()
	{
		base.Init();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
	}

	protected override void DrawContent()
	{
		GUILayoutOption[] guiSettings;

		guiSettings = new GUILayoutOption[]{	GUILayout.Width(Screen.width*0.15f)};

		GUILayout.Label("Thumbnails Cache");

		if (GUILayout.Button("Clean TH Cache",guiSettings))
		{
			OutdateAllFighterThumbnails();
		}

		GUILayout.BeginHorizontal();
		// Each button is enabled only when clicking it would change the state, so On works only
		// while the cache is off.
		GUI.enabled = !ThumbnailManager.Instance.CacheSystem.CacheSystemEnabled;
		if (GUILayout.Button("On",guiSettings))
		{
			ThumbnailManager.Instance.CacheSystem.CacheSystemEnabled = true;
		}
		GUI.enabled = ThumbnailManager.Instance.CacheSystem.CacheSystemEnabled;
		if (GUILayout.Button("Off",guiSettings))
		{
			ThumbnailManager.Instance.CacheSystem.CacheSystemEnabled = false;
		}
		// Re-enabled so content drawn by the base class stays interactive.
		GUI.enabled = true;
		GUILayout.EndHorizontal();

		base.DrawContent();
	}

	void OutdateAllFighterThumbnails()
	{
		UserLocalData userData = GameFSM.userSaveGame;

		foreach(FighterData fighter in GameFSM.gameData.fighters)
		{
			userData.OutdateFighterThumbnail(fighter);
			// Expects a cache entry for each fighter id, and clears its slot index after the
			// thumbnail is marked outdated.
			userData.fighterThumbnailsCache[fighter.id].slotIndex = -1;
		}
	}
}
