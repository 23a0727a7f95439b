public partial class MultiplayerEventDetailWindowDescriptionModule : MultiplayerEventDetailWindowModuleBase
{
	public override void Initialize(MultiplayerEvent _event, LeagueEvent _leagueEvent = null, MultiplayerEventDetailWindow _window = null)
	{
		base.Initialize(_event, _leagueEvent, _window);
		// Sets the description text from the event's localization key.
		eventInformation.SetKey(_event.eventDescriptionKey);
	}
}
