public partial class MultiplayerEventDetailWindowDivisionsModule : MultiplayerEventDetailWindowModuleBase
{
	public override void Initialize(MultiplayerEvent _event, LeagueEvent _leagueEvent, MultiplayerEventDetailWindow _window = null)
	{
		base.Initialize(_event, _leagueEvent, _window);
		for (int i = 0; i < divisions.Length; i++)
		{
			// Assumes the league has at least as many divisions as there are display rows.
			LeagueEvent.DivisionInfo divisionInfo = _leagueEvent.GetDivisionInfoAtIndex(i);
			divisions[i].Initialize(_leagueEvent, i, divisionInfo.fameToAscendDivision.ToString(), divisionInfo.divisionNameKey);
			divisions[i].SetFameToAscension(i, _leagueEvent);
		}
		int division = GameFSM.userSaveGame.GetUserInfo().GetDivision(false);
		// The player's division is used directly as an index, so it must be below the number of
		// backgrounds.
		divisionsBackground[division].color = userActualDivision;
	}
}
