/*
 * Debug panel, drawn through DrawContent, whose buttons drive GFFOnlineManager shard calls: find,
 * fetch, post a score, end the shard now, and set an Elo value. Two text fields feed m_scoreStr
 * and m_eloStr, and a label shows m_season. Every call is asynchronous, so results arrive in
 * callbacks on later frames. m_season changes only when GetShard reports
 * MultiplayerErrorType.None. A successful post or end refreshes MultiplayerManager server data.
 */
using UnityEngine;

public partial class ShardDebugTool : DraggableGUI
{
	protected override void DrawContent()
    {
	    GUILayoutOption[] smallFieldWidth = new[] { GUILayout.Width(Screen.width * 0.15f) };
	    GUILayoutOption[] wideFieldWidth = new[] { GUILayout.Width(Screen.width * 0.3f) };
        // m_season is written by the GetShard callbacks, so the label shows the new season only
        // after a reply has arrived.
        GUILayout.Label(m_season);
		if (GUILayout.Button("Find Shard", wideFieldWidth))
	    {
		    FindShard();
	    }

	    if (GUILayout.Button("Get Shard", wideFieldWidth))
	    {
		    GetShard();
	    }

		GUILayout.BeginHorizontal();
	    if (GUILayout.Button("Post", smallFieldWidth))
	    {
		    PostToShard();
	    }
		m_scoreStr = GUILayout.TextField(m_scoreStr);
		GUILayout.EndHorizontal();

	    if (GUILayout.Button("End Shard Now", wideFieldWidth))
	    {
		    GetSeasonResult();
	    }

	    GUILayout.BeginHorizontal();
	    if (GUILayout.Button("Set Elo", smallFieldWidth))
	    {
		    SetElo();
	    }

	    m_eloStr = GUILayout.TextField(m_eloStr);
		GUILayout.EndHorizontal();
    }

    private void FindShard()
    {
        GFFOnlineManager.Instance.FindShard((bool success) =>
        {
            if (success)
            {
                // GetShard is chained so that it is requested only after FindShard reports
                // success; on failure nothing changes.
                GFFOnlineManager.Instance.GetShard((rows, shardData, errorType) =>
                {
                    if (errorType == MultiplayerErrorType.None)
                    {
                        m_season = shardData.m_season;
                    }
                });
            }
        });
    }
    
    private void GetShard()
    {
        GFFOnlineManager.Instance.GetShard((rows, shardData, errorType) =>
        {
            if (errorType == MultiplayerErrorType.None)
            {
                m_season = shardData.m_season;
            }
        });
    }

	private void PostToShard()
	{
		int score = 0;
		// The fame value read from the user's save info is sent with the score as the max fame.
		int maxFame = GameFSM.userSaveGame.GetUserInfo().GetFame(false);
		// Text that isn't a valid int skips the post silently; for example, "12a" sends nothing.
		if (int.TryParse(m_scoreStr, out score))
		{
			GFFOnlineManager.Instance.PostToShard(score, maxFame, (success) =>
			{
				// The callback checks for a missing MultiplayerManager instance before refreshing.
				if (MultiplayerManager.Instance != null)
				{
					if (success)
					{
						MultiplayerManager.Instance.RefreshServerData();
					}
				}
			});
		}
	}
    
    private void GetSeasonResult()
    {
        GFFOnlineManager.Instance.EndShardNow((success) =>
        {
            if (MultiplayerManager.Instance != null)
            {
                if (success)
                {
                    MultiplayerManager.Instance.RefreshServerData();
                }
            }
        });
    }
    
	private void SetElo()
	{
		int elo = 0;
		// As with the score, a non-numeric Elo string sends nothing, and the reply is ignored.
		if (int.TryParse(m_eloStr, out elo))
		{
			GFFOnlineManager.Instance.SetElo(elo, (success) =>
			{
			});
		}
	}
}
