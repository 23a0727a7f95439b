/*
 * Shows clan notices such as kick, promote, demote and join. It runs the base setup first and then
 * replaces the title, source and description with clan-specific text built from the deserialized
 * message body.
 */
#pragma warning disable CC0116, CC0022, CC0039, CS0109

using Newtonsoft.Json;

public partial class OnlineMessageClan : OnlineMessageAbstract
{
	public override void Initialize(OnlineMessage _onlineMessage)
	{
		base.Initialize(_onlineMessage);
		// The body is parsed with type-name handling turned off, so it must map directly onto the
		// clan action type.
		OnlineMessageClanAction onlineMessageClanAction = GFFSerializator<OnlineMessageClanAction>.Deserialize(onlineMessage.body, TypeNameHandling.None);
		titleLabel.text = RebornLocalization.Get(CLAN_ONLINE_MESSAGE_TITLE);
		titleLabel.ArabicFix();
		sourceLabel.text = RebornLocalization.Get(CLAN_ONLINE_MESSAGE_SOURCE);
		sourceLabel.ArabicFix();
		string descriptionKey = string.Empty;
		switch (onlineMessageClanAction.actionType)
		{
		case OnlineMessageClanAction.ActionType.KICK:
			descriptionKey = CLAN_ONLINE_MESSAGE_KICKED;
			break;
		case OnlineMessageClanAction.ActionType.PROMOTE:
			descriptionKey = CLAN_ONLINE_MESSAGE_PROMOTE;
			break;
		case OnlineMessageClanAction.ActionType.DEMOTE:
			descriptionKey = CLAN_ONLINE_MESSAGE_DEMOTE;
			break;
		case OnlineMessageClanAction.ActionType.JOIN:
			descriptionKey = CLAN_ONLINE_MESSAGE_JOIN;
			break;
		}
		// The clan name and the member who took the action are the format arguments for the chosen
		// text.
		descriptionLabel.text = RebornLocalization.Get(descriptionKey, onlineMessageClanAction.clanName, onlineMessageClanAction.clanMemberDoAction);
		descriptionLabel.ArabicFix();
	}

	/// <summary>
	/// Because this override is empty, isShow stays true after the first click, so a clan message
	/// stays open once shown.
	/// </summary>
	public override void HideMessage()
	{
	}
}
