/*
 * Holds plain data for clan wars, war history, orb donations and orb requests, plus a UI image
 * that shows a banner from one cell of a grid atlas. ClanWarDetails nests the team, arena,
 * attacker, player and order records, and its ToString adds the ExtraData dump only when
 * isDetailed is true. That dump walks the teams and arenas and, below them, each team's orders and
 * each arena's attackers. OrbDonation hands its timestamp to GFFOnlineManager to consume a
 * message, and OrbRequest works out the donation cap from perks. UIBannerImage reads a
 * GridAtlasPosition to write per-vertex uv1 coordinates each time its mesh is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ClanWarDetails
{
	public int yourScore;
	public int enemyScore;
	public TimeSpan timeLeft;
	public DateTime lastHeartbeat;
	/// <summary>
	/// Picks the ToString form: while false, extraData is left out of the text even if it is
	/// assigned.
	/// </summary>
	public bool isDetailed = false;
	public bool isParticipant = false;
	public int xp = 0;
	public int fame = 0;
	public int reward1, reward2, reward3;
	public ExtraData extraData;

	public class ExtraData
	{
		public string ownerTeamId;
		public DateTime warStartedAt;
		public long lastEventEpoch;
		public int deadZone, clamp;
		public int compatVersion;
		public int tier;
		public List<WarTeamData> teams = new List<WarTeamData>();
		public List<WarArenaData> arenas = new List<WarArenaData>();

		public int yourXP = 0;
		public int yourFame = 0;
		public int maxXP = 0;
		public int maxFame = 0;
		public DateTime endDate;

		public override string ToString()
		{
			string str = string.Format("[ExtraData]: ownerTeamId={0}, start={1}, lastEvent={2}, deadZoneDefault={3}, clampDefault={4}, compat.Version={5}, tier={6} [Teams: {7}], [Arenas: {8}]", 
				ownerTeamId, warStartedAt, lastEventEpoch, deadZone, clamp, compatVersion, tier, teams.Count, arenas.Count);
			foreach (WarTeamData team in teams)
				str += "\n" + team.ToString();
			foreach (WarArenaData arena in arenas)
				str += "\n" + arena.ToString();
            return str;
		}
	}
	
	public class WarTeamData
	{
		public string teamId;
		public string teamName;
		public int warPoints;
		public string bannerBase64;
		public int totalRank; // AKA "fame"
		public int totalPrestige;
		public int memberCount;
		public int xp;
		public List<WarOrder> orders = new List<WarOrder>();

		public override string ToString()
		{
			string str = string.Format("[WarTeamData]: {0}, {1}, score={2}, banner={3}, fame={4}, prestige={5}, members={6}",
				teamId, teamName, warPoints, bannerBase64, totalRank, totalPrestige, memberCount);
			for (int i = 0; i < orders.Count; i++)
				str += "\n" + orders[i].ToString();
			return str;
		}
	}
	
	public class WarArenaData
	{
		public int score;
		public float multiplier;
		public float multiplier1, multiplier2;
		public int deadZone1, deadZone2, clamp1, clamp2;
		public int fame, fame1, fame2;
		public float heat1, heat2;
		public long lastEventSeen;
		public DateTime nextAttack;
		public DateTime lastStateChange;
		public List<WarAttackerEntry> attackers = new List<WarAttackerEntry>();

		public override string ToString()
		{
			string str = string.Format("[WarArenaData]: score={0}, yourMultiplier={1}, multiplier1={2}, multiplier2={3}, deadZone1={4}, deadZone2={5}, clamp1={6}, clamp2={7}, nextAttack={8}, lastStateChange={9}, lastEvent={10}",
				score, multiplier, multiplier1, multiplier2, deadZone1, deadZone2, clamp1, clamp2, nextAttack, lastStateChange, lastEventSeen);
			// The attacker count is printed only when there is at least one attacker, so an empty
			// list adds nothing after the arena line.
			if (attackers.Count > 0)
				str += string.Format(" [Attackers: {0}]", attackers.Count);
			for (int i = 0; i < attackers.Count; i++)
				str += "\n" + attackers[i].ToString();
            return str;
		}
	}
	
	public class WarAttackerEntry
	{
		public string id;
		public string name;
		public int score;
		public int attackCount;
		public int state;
		public bool isYourTeam;

		/// <summary>
		/// The text leaves out state and isYourTeam.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[ArenaAttackEntry]: {0}, {1}, score={2}, attacks={3}",
				id, name, score, attackCount);
		}
	}
	
	public class WarPlayer
	{
		public string id;
		public int playerPower;
		
		public override string ToString()
		{
			return string.Format("[WarPlayer]: {0}, playerPower={1}",
				id, playerPower);
		}
	}
	
	public class WarOrder
	{
		public string playerId;
		public int orderType;
		public int targetIndex;
		public string extraData;
		public DateTime time;

		public override string ToString()
		{
			return string.Format("[WarOrder]: playerId={0}, type={1}, target={2}, extra=\"{3}\", time={4}",
				playerId, orderType, targetIndex, extraData, time);
		}
	}

	public override string ToString()
	{
		if (isDetailed == false)
		{
			return string.Format("[ClanWarDetails]: yourScore={0}, enemyScore={1}, timeLeft={2}, heartbeat={3}, isDetailed={4}",
				yourScore, enemyScore, timeLeft, lastHeartbeat, isDetailed);
		}
		// With isDetailed true, the ExtraData text follows on a new line; a null extraData formats
		// as an empty string.
		return string.Format("[ClanWarDetails]: yourScore={0}, enemyScore={1}, timeLeft={2}, heartbeat={3}, isDetailed={4}\n{5}",
			yourScore, enemyScore, timeLeft, lastHeartbeat, isDetailed, extraData);
	}
}

public class ClanWarHistory
{
	public List<ClanWarDetails.WarTeamData> teams;
	public int xp = 0;
	public int fame = 0;
	public int maxXP = 0;
	public int maxFame = 0;
	public DateTime time;
	public DateTime startDate;
	public List<ClanWarDetails.WarAttackerEntry> attackers;

	/// <summary>
	/// Reads teams.Count and attackers.Count with no null check, so both lists must be assigned
	/// before this is called; each entry is indented four spaces under the header.
	/// </summary>
	public override string ToString()
	{
		string str = string.Format("[ClanWarHistory]: {0} [Teams: {1}], [Attackers:{2}]",
			time, teams.Count, attackers.Count);
		for (int i = 0; i < teams.Count; i++)
			str += "\n    " + teams[i].ToString();
		for (int i = 0; i < attackers.Count; i++)
			str += "\n    " + attackers[i].ToString();
		return str;
	}
}

[System.Serializable]
public class GridAtlasPosition
{
	public int m; // columns
	public int n; // rows
	/// <summary>
	/// Cell number counted row by row from zero; UIBannerImage turns it into row = index / m and
	/// column = index - row * m, so with m = 4 index 6 is row 1, column 2.
	/// </summary>
	public int index;
}

public partial class OrbDonation
{
	public int amount;
	public long timestamp;
	public string id;
	public OrbManager.OrbColor orbColor;

	public OrbDonation()
	{
	}

	public OrbDonation(string _messageId, string _orbColor, int _orbsDonated, int _totalOrbs)
	{
		id = _messageId;
		amount = _orbsDonated;
		// Enum.IsDefined matches names exactly, so the input is upper-cased first; when the string
		// is null, empty or names no member, orbColor keeps its default value.
		if (!string.IsNullOrEmpty(_orbColor) && Enum.IsDefined(typeof(OrbManager.OrbColor), _orbColor.ToUpper()))
			orbColor = (OrbManager.OrbColor)Enum.Parse(typeof(OrbManager.OrbColor), _orbColor.ToUpper());
	}
	
	/// <summary>
	/// Always answers through the callback when one is given: false when timestamp is zero or
	/// negative, which it stays unless set after construction, or when no GFFOnlineManager instance
	/// exists. Otherwise the manager receives the timestamp, the "OrbDonation" tag and the
	/// callback.
	/// </summary>
	public void TryConsume(System.Action<bool> callback)
	{
		if (timestamp <= 0)
		{
			if (callback != null)
				callback(false);
		}
		else if (GFFOnlineManager.Instance != null)
			GFFOnlineManager.Instance.ConsumeMessage(timestamp, "OrbDonation", callback);
		else if (callback != null)
			callback(false);
	}
	
	public override string ToString()
	{
		return string.Format("[OrbDonation]: {0}, {1}, {2}", orbColor, amount, timestamp);
	}
}

public class OrbRequest
{
	public const int MAX_DONATIONS = 5;
	public const int MAX_REQUEST_ORB = 15;
	/// <summary>
	/// Eleven twenty-fourths of a day, about 0.458 days, which is 11 hours.
	/// </summary>
	public const float ORB_REQUEST_DAYS = 11f / 24f;

	public string playerId;
	public string playerName;
	public string messageId;
	public string customMessage;
	public int totalDonated;
	public int totalRequested;
	public DateTime time;
	public OrbManager.OrbColor orbColor;

	public OrbRequest(string _playerId, string _playerName, string _customMessage, int _totalDonated, int _totalRequested, DateTime _time)
	{
		playerId = _playerId;
		playerName = _playerName;
		customMessage = _customMessage;
		totalDonated = _totalDonated;
		totalRequested = _totalRequested;
		time = _time;
	}

	public static int GetCalculatedMaxDonation()
	{
		int maxDonations = MAX_DONATIONS;
		// Each time PerksManager runs this delegate for a StructureOverdrive perk, MAX_DONATIONS
		// times the perk's bonusValue is rounded and added; with bonusValue 0.2 that adds 1, so
		// the cap becomes 6. If the delegate never runs, the result stays 5.
		Action<Perk, Perk.Data> call = delegate (Perk perk, Perk.Data perkData)
		{
			float maxAmount = MAX_DONATIONS * perkData.bonusValue;
			maxDonations += Mathf.RoundToInt(maxAmount);
		};
		PerksManager.instance.PerkAction(PerkType.StructureOverdrive, call, delegate () { });
		return maxDonations;
	}
}

public class UIBannerImage : UnityEngine.UI.Image
{
	[SerializeField] GridAtlasPosition mask;
	[SerializeField] bool isChildObject;

	/// <summary>
	/// The setter marks the vertices dirty only when the index really changes, so OnPopulateMesh
	/// recomputes the atlas UVs only then.
	/// </summary>
	public int MaskIndex
	{
		get { return mask.index; }
		set 
		{
			if (value != mask.index)
			{
				mask.index = value;
				this.SetVerticesDirty();
			}
		}
	}

	protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper toFill)
	{
		base.OnPopulateMesh(toFill);

		// By default the whole atlas cell is used; for a child object the rect becomes this
		// element's size and offset as fractions of its parent, so the child samples only the
		// matching part of the cell. A child half as wide as its parent at anchoredPosition 0 gets
		// width 0.5 and x 0.25.
		Rect rectPercent = new Rect(0, 0, 1, 1);
		if (isChildObject)
		{
			RectTransform parent = transform.parent.GetComponent<RectTransform>();
			rectPercent.width = rectTransform.rect.width / parent.rect.width;
			rectPercent.height = rectTransform.rect.height / parent.rect.height;
			rectPercent.x = (1 - rectPercent.width) / 2 + rectTransform.anchoredPosition.x / parent.rect.width;
			rectPercent.y = -(1 - rectPercent.height) / 2 - rectTransform.anchoredPosition.y / parent.rect.height;
		}
		List<UIVertex> m_buffer = new List<UIVertex>();
		
		int row = Mathf.FloorToInt(mask.index / (float)mask.m);
		int col = mask.index - (row * mask.m);
		float n = 1 / (float)mask.m;
		float m = 1 / (float)mask.n;
		// Local n is one cell's width and m one cell's height in UV space, and rows count down
		// from the top. With 4 columns, 2 rows and index 5: row 1, column 1, n 0.25, m 0.5, giving
		// x 0.25, y 0, width 0.25 and height 0.5.
		Rect rect = new Rect((col + rectPercent.x) * n, 1 - (row + 1 + rectPercent.y) * m, rectPercent.width * n, rectPercent.height * m);
		toFill.GetUIVertexStream(m_buffer);
		// Only a six-vertex stream, the two triangles of a plain quad, gets uv1 values; the order
		// bottom-left, top-left, top-right, top-right, bottom-right, bottom-left matches the
		// corners assigned below.
		if (m_buffer.Count == 6) // quad
		{
			m_buffer[0] = SetUV1(m_buffer[0], new Vector2(rect.xMin, rect.yMin));
			m_buffer[1] = SetUV1(m_buffer[1], new Vector2(rect.xMin, rect.yMax));
			m_buffer[2] = SetUV1(m_buffer[2], new Vector2(rect.xMax, rect.yMax));
			
			m_buffer[3] = SetUV1(m_buffer[3], new Vector2(rect.xMax, rect.yMax));
			
			m_buffer[4] = SetUV1(m_buffer[4], new Vector2(rect.xMax, rect.yMin));
			
			m_buffer[5] = SetUV1(m_buffer[5], new Vector2(rect.xMin, rect.yMin));

			// The base mesh is replaced only in the quad case; any other vertex count keeps the
			// mesh exactly as the base class built it.
			toFill.Clear();
			toFill.AddUIVertexTriangleStream(m_buffer);
		}
	}

	/// <summary>
	/// UIVertex is a struct, so the change is made on a copy that has to be returned and stored
	/// back into the list.
	/// </summary>
	UnityEngine.UIVertex SetUV1(UnityEngine.UIVertex vert, Vector2 uv1)
	{
		vert.uv1 = uv1;
		return vert;
	}
}
