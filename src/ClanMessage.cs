/*
 * Turns raw clan chat text into a display string and a message type. The four-argument constructor
 * stamps the time as current UTC and calls Setup, which runs TryParseMessage and then derives
 * IsSimpleText from the resulting type. Text without the "#SYSTEM#" marker is treated as plain
 * chat. Marked text is split on '#', and its first token selects a localized template, a subtype
 * and optional ExtraData such as a ClanMember, an OrbRequest or clan names. Setting Message only
 * stores the raw text, so Setup must be called again before Message and IsSimpleText reflect it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanMessage {
	public enum MessageType {Default, System, JoinRequest, OrbRequest, OrbsDonated, ChatDeleted, Dummy}
	public enum MessageSubType {None, Promoted, Demoted, Joined, Left, Kicked, Migrated, ClanWarSearching, ClanWarCancelled, ClanWarStarted, ClanWarFinished}
	
	public const string CLAN_CHAT_ENTER_TEXT="CLAN_CHAT_ENTER_TEXT";
	public const string CLAN_CHAT_JOINED_TEXT="CLAN_CHAT_JOINED_TEXT";
	public const string CLAN_CHAT_LEFT_TEXT="CLAN_CHAT_LEFT_TEXT";
	public const string CLAN_CHAT_KICKED_TEXT="CLAN_CHAT_KICKED_TEXT";
	public const string CLAN_CHAT_PROMOTED_TEXT="CLAN_CHAT_PROMOTED_TEXT";
	public const string CLAN_CHAT_DEMOTED_TEXT="CLAN_CHAT_DEMOTED_TEXT";
	public const string CLAN_CHAT_MIGRATE_TEXT="CLAN_CHAT_MIGRATE_TEXT";
	public const string CLAN_CHAT_REQUESTED_TEXT="CLAN_CHAT_REQUESTED_TEXT";
	public const string CLAN_CHAT_GIVENYOU_TEXT="CLAN_CHAT_GIVENYOU_TEXT";
	public const string CLAN_CHAT_WAR_SEARCHING="CLAN_CHAT_WAR_SEARCHING";
	public const string CLAN_CHAT_WAR_CANCELLED="CLAN_CHAT_WAR_CANCELLED";
	public const string CLAN_CHAT_WAR_STARTED="CLAN_CHAT_WAR_STARTED";
	public const string CLAN_CHAT_WAR_STARTED_VS="CLAN_CHAT_WAR_STARTED_VS";
	public const string CLAN_CHAT_WAR_WIN="CLAN_CHAT_WAR_WIN";
	public const string CLAN_CHAT_WAR_LOSE="CLAN_CHAT_WAR_LOSE";
	public const string CLAN_CHAT_WAR_DRAW="CLAN_CHAT_WAR_DRAW";
	public const string ORB_REQUEST_DEFAULT="CLAN_REQUEST_ORBS_DEFAULT_MESSAGE";

	/// <summary>
	/// Stays Default when nothing is parsed, and keeps its previous value when TryParseMessage
	/// returns early on null text or a single token.
	/// </summary>
	private MessageType messageType;
	private MessageSubType messageSubType;
	private string	playerName;
	private string	message;
	private string  messageRaw;
	private string	playerId;
	private string	messageId;
	/// <summary>
	/// Set to UtcNow by the four-argument constructor; ORB_REQUEST parsing measures a request's age
	/// against this value.
	/// </summary>
	private DateTime time;
	private object	extraData;
    private bool    isSimpleText;
	public int sql_id;

	/// <summary>
	/// Skips Setup, so Message stays null and IsSimpleText stays false until raw text is assigned
	/// and Setup is called.
	/// </summary>
	public ClanMessage() {
	}

	public ClanMessage(string _playerName, string _message, string _playerId, string _messageId) {
		playerName=_playerName;
		playerId=_playerId;
		messageId=_messageId;
		time=DateTime.UtcNow;
		messageRaw=_message;
		Setup();
	}

	public MessageType Type {
		get {
			return messageType;
		}
		set {
			messageType=value;
		}
	}
	
	public MessageSubType SubType {
		get {
			return messageSubType;
		}
	}

	public string PlayerName {
		get {
			return playerName;
		}
		set {
			playerName=value;
		}
	}
	
	public string PlayerId {
		get {
			return playerId;
		}
		set {
			playerId=value;
		}
	}
	
	public string Message {
		get {
			return message;
		}
		// Stores only the raw text; the getter keeps returning the previously parsed message until
		// Setup runs again.
		set {
			messageRaw=value;
		}
	}
	
	public string MessageId {
		get {
			return messageId;
		}
		set {
			messageId=value;
		}
	}
	
	public object ExtraData {
		get {
			return extraData;
		}
		set {
			extraData=value;
		}
	}

    /// <summary>
    /// Should the chat be opened as an sub object, or should display a simple text?
    /// </summary>
    public bool IsSimpleText {
        get {
            return isSimpleText;
        }
    }

    /// <summary>
    /// Reference to the chat message object displayed.
    /// </summary>
    public GameObject ChatObject {
        get {
            return chatObj;
        }
        set {
            chatObj = value;
        }
    }
	
	public DateTime Time {
		get {
			return time;
		}
		set {
			time=value;
		}
	}
	

	/// <summary>
	/// Parsing must come first because IsSimpleText is derived from the type it sets.
	/// </summary>
	public void Setup() {
		TryParseMessage(messageRaw);
        isSimpleText = IsSimpleTextType(messageType);
	}
	
	/// <summary>
	/// Removes every occurrence of the marker, not just a leading one; a null argument throws
	/// NullReferenceException from Replace.
	/// </summary>
	public static string StripReservedWords(string str) {
		str=str.Replace(@"#SYSTEM#", string.Empty);
		return str;
	}

	/// <summary>
	/// Builds raw text such as "#SYSTEM#DONATED_SIMPLE#3" for amount 3, which TryParseMessage
	/// splits into DONATED_SIMPLE and 3; the player and message ids are left null.
	/// </summary>
	public static ClanMessage DonationAsSimpleText(string playerName, int amount)
    {
		return new ClanMessage(playerName, String.Format("#SYSTEM#DONATED_SIMPLE#{0}", amount), null, null);
	}
	
	
	private void TryParseMessage(string str) {

		string[] s;

        // Keeps messageRaw in step with the text being parsed; message starts as the raw text, so
        // plain chat is shown unchanged.
        messageRaw = str;
        message = str;

        if (message == null)
        {
            return;
        }

        if (!message.Contains("#SYSTEM#"))
        {
            messageType = MessageType.Default;
            return;
        }

        // For example "#SYSTEM#LEFT#p1" becomes "LEFT#p1" and splits into LEFT and p1; for an
        // unknown first token, message stays as this stripped text and the type is not changed.
        message = message.Replace(@"#SYSTEM#", string.Empty);
        s = message.Split('#');

        if (s.Length <= 1)
        {
            return;
        }

        // Cases read tokens by position: KICKED, PROMOTED and DEMOTED read s[2] without a length
        // check, so with only two tokens they throw IndexOutOfRangeException.
        switch (s[0])
        {
            case "ENTER":
                message = RebornLocalization.Get(CLAN_CHAT_ENTER_TEXT, s[1]);
                messageType = MessageType.System;
                messageSubType = MessageSubType.Joined;
                break;
            case "JOINED":
                message = RebornLocalization.Get(CLAN_CHAT_JOINED_TEXT, s[1]);
                messageType = MessageType.System;
                messageSubType = MessageSubType.Joined;
                break;
            case "LEFT":
                message = RebornLocalization.Get(CLAN_CHAT_LEFT_TEXT, s[1]);
                messageType = MessageType.System;
                messageSubType = MessageSubType.Left;
                break;
            case "KICKED":
                message = RebornLocalization.Get(CLAN_CHAT_KICKED_TEXT, s[1], s[2]);
                messageType = MessageType.System;
                messageSubType = MessageSubType.Kicked;
                break;
            case "PROMOTED":
                // The role token is upper-cased and localized on its own before it is placed into
                // the promotion text.
                message = RebornLocalization.Get(CLAN_CHAT_PROMOTED_TEXT, s[1], RebornLocalization.Get(s[2].ToUpper()));
                messageType = MessageType.System;
                messageSubType = MessageSubType.Promoted;
                break;
            case "DEMOTED":
                message = RebornLocalization.Get(CLAN_CHAT_DEMOTED_TEXT, s[1], s[2]);
                messageType = MessageType.System;
                messageSubType = MessageSubType.Demoted;
                break;
            case "MIGRATE":
                message = RebornLocalization.Get(CLAN_CHAT_MIGRATE_TEXT, s[1]);
                messageType = MessageType.System;
                messageSubType = MessageSubType.Migrated;
                break;
            case "CLAN_WAR_SEARCHING":
                message = RebornLocalization.Get(CLAN_CHAT_WAR_SEARCHING);
                messageType = MessageType.System;
                messageSubType = MessageSubType.ClanWarSearching;

                break;
            case "CLAN_WAR_CANCELLED":
                message = RebornLocalization.Get(CLAN_CHAT_WAR_CANCELLED);
                messageType = MessageType.System;
                messageSubType = MessageSubType.ClanWarCancelled;

                break;
            case "CLAN_WAR_STARTED":
                // With both clan names, only the first goes into the text, while both are kept in
                // ExtraData as a two-element string array; otherwise the generic started text is
                // used and ExtraData is left untouched.
                if (s.Length > 2)
                {

                    string clanName1 = s[1];
                    string clanName2 = s[2];

                    message = RebornLocalization.Get(CLAN_CHAT_WAR_STARTED_VS, clanName1);
                    messageType = MessageType.System;
                    messageSubType = MessageSubType.ClanWarStarted;
                    extraData = new string[] { clanName1, clanName2 };
                }
                else
                {
                    message = RebornLocalization.Get(CLAN_CHAT_WAR_STARTED);
                    messageType = MessageType.System;
                    messageSubType = MessageSubType.ClanWarStarted;
                }
                break;
            // Message stays the stripped text; the token after CHAT_DELETED goes to ExtraData, and
            // the ChatDeleted type makes IsSimpleText false.
            case "CHAT_DELETED":
                if (s.Length > 1)
                {
                    extraData = s[1];
                } 

                messageType = MessageType.ChatDeleted;
                break;
            case "CLAN_WAR_FINISHED":
                if (s.Length > 3)
                {
                    string result = s[1];
                    string result_id = s[2];
                    string result_otherid = s[3];

                    // Any result other than LOSE or DRAW, including an unexpected word, uses the
                    // win text.
                    switch (result)
                    {
                        case "WIN":
                        default:
                            message = RebornLocalization.Get(CLAN_CHAT_WAR_WIN, result_id, result_otherid);
                            break;
                        case "LOSE":
                            message = RebornLocalization.Get(CLAN_CHAT_WAR_LOSE, result_id, result_otherid);
                            break;
                        case "DRAW":
                            message = RebornLocalization.Get(CLAN_CHAT_WAR_DRAW, result_id, result_otherid);
                            break;
                    }
                }
                // Set even when fewer than four tokens arrive, in which case message remains the
                // stripped text.
                messageType = MessageType.System;
                messageSubType = MessageSubType.ClanWarFinished;
                break;
            case "JOIN_REQUEST":
                // Expected layout after JOIN_REQUEST is id, name, fame, power; int.TryParse leaves
                // 0 for a token that is not a number.
                if (s.Length > 4)
                {
                    int fame = 0;
                    int power = 0;

                    int.TryParse(s[3], out fame);
                    int.TryParse(s[4], out power);

                    extraData = new ClanMember { id = s[1], name = s[2], online = true, role = ClanRole.None, fame = fame, level = 0, power = power, icon = 0, inactivity = 0f, quarantine = false };
                }
                messageType = MessageType.JoinRequest;
                break;
            case "ORB_REQUEST":
                // Expected layout after ORB_REQUEST is requester id, requester name, request text,
                // amount and time; with fewer than six tokens nothing here changes.
                if (s.Length > 5)
                {
                    string clanRequestorID = s[1];
                    string clanRequestorName = s[2];
                    string orbsText = s[3];
                    string orbsAmount = s[4];
                    string time = s[5];

                    int orbs = 0;
                    int t = 0;

                    if (orbsText == "null" || string.IsNullOrEmpty(orbsText))
                    {
                        orbsText = RebornLocalization.Get(ORB_REQUEST_DEFAULT);
                    }

                    int.TryParse(orbsAmount, out orbs);
                    int.TryParse(time, out t);

                    // The local named time shadows the field, hence this.time. Through the
                    // four-argument constructor the timestamp is set just before parsing, so the
                    // span is near zero; a larger age only arises when Time is set and Setup is
                    // called again.
                    TimeSpan span = DateTime.UtcNow - this.time;

                    // 0.4583333 days is 11 hours: a request at most 11 hours old becomes an
                    // interactive OrbRequest, while an older one becomes plain system text naming
                    // the requester and amount.
                    if (span.TotalDays <= .4583333f)
                    {
                        OrbRequest request = new OrbRequest(clanRequestorID, clanRequestorName, orbsText, orbs, t, this.time);
                        request.messageId = this.messageId;
                        extraData = request;
                        messageType = MessageType.OrbRequest;
                    }
                    else
                    {
                        this.message = RebornLocalization.Get(CLAN_CHAT_REQUESTED_TEXT, clanRequestorName, orbs.ToString());
                        messageType = MessageType.System;
                    }
                }
                break;
            case "ORBS_DONATED":
                if (s.Length > 2)
                {
                    // ExtraData becomes the two tokens joined by a comma and a space, for example
                    // "x, 5".
                    extraData = String.Format("{0}, {1}", s[1], s[2]);
                } 
                messageType = MessageType.OrbsDonated;
                break;
            case "DONATED_SIMPLE":
                int amount;

                // The giver's name comes from playerName, not from the tokens, and the amount
                // token is inserted into the text as received.
                int.TryParse(s[1], out amount);
                
                if (amount == 1)
                {
                    message = RebornLocalization.Get(CLAN_CHAT_GIVENYOU_TEXT, playerName, s[1]);
                }
                else
                {
                    message = RebornLocalization.Get(CLAN_CHAT_GIVENYOU_TEXT, playerName, s[1]);
                }

                messageType = MessageType.System;
                break;
        }
    }

    /// <summary>
    /// Do we display the chat object or a simple text?
    /// </summary>
    /// <param name="messageType"></param>
    /// <returns></returns>
    private static bool IsSimpleTextType(MessageType messageType) {
        // Default and System are shown as simple text; every other type, such as JoinRequest or
        // OrbRequest, is shown through a chat object.
        switch (messageType) {
            case MessageType.Default:
            case MessageType.System:
                return true;
        }

        return false;
    }
}
