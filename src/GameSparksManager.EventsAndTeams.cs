/*
 * Static wrappers that send GameSparks requests through NewPlayerManager and turn each response
 * into simpler values for optional callbacks, such as success flags, team ids or deserialized
 * objects. Event logging, collection and offer loading, and the global property read unpack a
 * LogEventResponse or GetPropertyResponse. The team methods fill Create, Join, Leave, Drop, Kick
 * and Select team requests by key. Several team handlers map specific server error keys to
 * localized messages through ErrorMessageManager before the callback runs. A null callback is
 * skipped, and each response calls the callback at most once.
 */
using System;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

public partial class GameSparksManager : MonoBehaviour
{
	/// <summary>
	/// Reduces the LogEventResponse overload's result to one flag: true when the response has no
	/// errors.
	/// </summary>
	public static void LogEvent<TData>(string eventKey, TData data, System.Action<bool> callback = null) where TData : new()
	{
		GameSparksManager.LogEvent<TData>(eventKey, data, delegate(LogEventResponse response)
		{
			if (callback != null)
			{
				callback(!response.HasErrors);
			}
		});
	}
	/// <summary>
	/// Reports two flags: the first is a subscription flag read from the script data, the second is
	/// success. The first flag is also true when the request fails.
	/// </summary>
	public static void LogEvent<TResponse, TData>(string eventKey, TData data, System.Action<bool, bool> callback = null) where TData : new()
	{
		GameSparksManager.LogEvent<TData>(eventKey, data, delegate(LogEventResponse response)
		{
			if (callback != null)
			{
				bool value;
				if (response.HasErrors)
				{
					value = true;
				}
				else
				{
					GSData scriptData = response.ScriptData;
					bool? isSubscribed;
					// Missing script data or a missing isSubscribed entry leaves the value null,
					// and null counts as subscribed. For example, no ScriptData gives (true,
					// true), while isSubscribed=false gives (false, true).
					if (scriptData == null)
					{
						isSubscribed = null;
					}
					else
					{
						isSubscribed = scriptData.GetBoolean("isSubscribed");
					}
					value = (!isSubscribed.HasValue || isSubscribed.Value);
				}
				callback(value, !response.HasErrors);
			}
		});
	}
	/// <summary>
	/// Sends the update through the two-argument overload with an empty callback, so the caller
	/// never sees the outcome.
	/// </summary>
	public static void UpdateProperty<T>(T _assignedEntry) where T : new()
	{
		GameSparksManager.UpdateProperty<T>(_assignedEntry, delegate(T propertyObj, GameSparksResponse response)
		{
		});
	}
	/// <summary>
	/// The entries array passed to the callback stays null when the response has errors, so callers
	/// must check the response before using the array.
	/// </summary>
	public static void GetCollectionsEntries<T>(string _collectionName, System.Action<GameSparksResponse, T[]> _onComplete = null) where T : CollectionEntry, new()
	{
		NewPlayerManager.GetCollectionsEntries<T>(_collectionName, delegate(LogEventResponse _response)
		{
			T[] arg = null;
			if (!_response.HasErrors)
			{
				arg = NewPlayerManager.GetCollectionsEntriesFromResponse<T>(_response);
			}
			if (_onComplete != null)
			{
				_onComplete(_response, arg);
			}
		});
	}
	public static void GetOffer(string _eName, System.Action<GameSparksResponse, OnlineOfferDefinition> _onComplete = null)
	{
		NewPlayerManager.LoadOffer(_eName, delegate(LogEventResponse _response)
		{
			OnlineOfferDefinition arg = null;
			if (!_response.HasErrors)
			{
				// Only the "result" object inside ScriptData is parsed as the offer, not the whole
				// script data.
				arg = NewPlayerManager.GetCollectionsEntryFromResponse<OnlineOfferDefinition>(_response.ScriptData.GetGSData("result"));
			}
			if (_onComplete != null)
			{
				_onComplete(_response, arg);
			}
		});
	}
	private void Start()
	{
	}
	public static void GetGlobalProperty<T>(System.Action<T, GameSparksResponse> _onComplete = null) where T : new()
	{
		// Requests the property with an empty name and remote data switched on.
		GetPropertyRequest req = new GetPropertyRequest("");
		req.SetUseRemoteData(true);
		NewPlayerManager.SendRequest<GetPropertyRequest, GetPropertyResponse>(req, delegate(GetPropertyResponse _response)
		{
			T propertyObject = default(T);
			if (!_response.HasErrors)
			{
				// A response without errors can still fail here. If the JSON deserializes to null,
				// the callback gets NewPlayerManager.getPropertyErrorResponse in place of the
				// server response, so the caller still sees an error.
				propertyObject = GFFSerializator<T>.Deserialize(_response.Property.JSON, null);
				if (propertyObject == null)
				{
					if (_onComplete != null)
					{
						_onComplete(propertyObject, NewPlayerManager.getPropertyErrorResponse);
					}
				}
				else if (_onComplete != null)
				{
					_onComplete(propertyObject, _response);
				}
			}
			else if (_onComplete != null)
			{
				// When the server reports errors, the callback gets default(T) along with the
				// failing response.
				_onComplete(propertyObject, _response);
			}
		}, null, true);
	}
	public static void CreateTeam(string teamName, string tag, string teamJoinPassword, bool onlyInvitationsAllowed = false, GFFVIParams handicap = null, bool isPrivateHandicap = false, System.Action<string, bool> callback = null)
	{
		// The join password is logged only as "none" or "***", never in clear text.
		Debug.Log(string.Format("GameSparksManager | CreateTeam {0} {1} {2} {3} {4} {5}", new object[]
		{
			teamName,
			tag,
			string.IsNullOrEmpty(teamJoinPassword) ? "none" : "***",
			onlyInvitationsAllowed,
			(handicap != null) ? handicap.ToString() : "null",
			isPrivateHandicap
		}));
		// The request is built inside the first delegate. The second delegate shows the generic
		// STORE_ERROR message.
		GSTools.GSTryPlatformFileException(delegate
		{
			if (handicap == null)
			{
				throw new ArgumentException("Handicap can't be null");
			}
			// The trimmed, lower-cased name is checked against GFFSWord both by hash code and by
			// value. A match stops the request: the editor throws, while a player build quits the
			// application and returns without sending anything.
			int hashCode = teamName.Trim().ToLower().GetHashCode();
			if (new GFFSWord().Contain(hashCode) || new GFFSWord().ContainValue(teamName.Trim().ToLower()) || new GFFSWord().Contain(hashCode))
			{
				if (Application.isEditor)
				{
					throw new Exception("Forbidden word in team name");
				}
				Application.Quit();
				return;
			}
			GameSparks.Api.Requests.CreateTeamRequest req = new GameSparks.Api.Requests.CreateTeamRequest();
			req[TeamConstHN.Name] = teamName;
			req[TeamConstHN.Tag] = tag;
			req[TeamConstHN.JoinPassword] = teamJoinPassword;
			if (handicap != null)
			{
				req[TeamConstHN.ClanData] = GFFSerializator<GFFVIParams>.Serialize(handicap, default(System.Nullable<Newtonsoft.Json.TypeNameHandling>));
			}
			// Visibility comes from isPrivateHandicap, so a private handicap makes the team
			// non-public.
			req[TeamConstHN.IsPublic] = !isPrivateHandicap;
			// Invitation-only teams turn off auto-join and set the join mode to ADMIN_ONLY.
			// Otherwise these keys are left unset.
			if (onlyInvitationsAllowed)
			{
				req["AUTO_JOIN"] = false;
				req["JOIN_MODE"] = "ADMIN_ONLY";
			}
			NewPlayerManager.SendRequest<GameSparks.Api.Requests.CreateTeamRequest, GameSparks.Api.Responses.CreateTeamResponse>(req, delegate(GameSparks.Api.Responses.CreateTeamResponse response)
			{
				string arg = null;
				if (!response.HasErrors)
				{
					arg = response.TeamId;
				}
				else if (response.Errors.ContainsKey("TOO_MANY_CLANS_CREATED") && global::ErrorMessageManager.Instance != null)
				{
					global::ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("TOO_MANY_CLANS_CREATED"), true);
				}
				if (callback != null)
				{
					callback(arg, !response.HasErrors);
				}
			}, null, true);
		}, delegate
		{
			if (global::ErrorMessageManager.Instance != null)
			{
				global::ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("STORE_ERROR"), true);
			}
		});
	}
	public static void JoinTeam(string clanId, System.Action<bool, string> _callback)
	{
		GameSparks.Api.Requests.JoinTeamRequest joinTeamRequest = new GameSparks.Api.Requests.JoinTeamRequest();
		joinTeamRequest[TeamConstHN.TeamIdKey] = clanId;
		GameSparks.Api.Requests.JoinTeamRequest req = joinTeamRequest;
		NewPlayerManager.SendRequest<GameSparks.Api.Requests.JoinTeamRequest, GameSparks.Api.Responses.JoinTeamResponse>(req, delegate(GameSparks.Api.Responses.JoinTeamResponse response)
		{
			// permissionRequired stays true on success and on a PERMISSION_REQUIRED error, and is
			// false for any other error.
			bool permissionRequired = true;
			string arg;
			if (!response.HasErrors)
			{
				arg = string.Empty;
			}
			else
			{
				if (!response.Errors.ContainsKey("PERMISSION_REQUIRED"))
				{
					permissionRequired = false;
				}
				// At most one message is shown, checked in this order: too many requests, recently
				// kicked, quarantine. Quarantine reuses the STORE_ERROR text.
				if (global::ErrorMessageManager.Instance != null)
				{
					if (response.Errors.ContainsKey("TOO_MANY_REQUESTS"))
					{
						global::ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("TOO_MANY_REQUESTS"), true);
					}
					else if (response.Errors.ContainsKey("RECENTLY_KICKED"))
					{
						global::ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("RECENTLY_KICKED"), true);
					}
					else if (response.Errors.ContainsKey("QUARANTINE"))
					{
						global::ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("STORE_ERROR"), true);
					}
				}
				// The callback's string is empty on success and holds the errors JSON on failure,
				// so callers can tell the two apart by emptiness.
				arg = response.Errors.JSON;
			}
			if (_callback != null)
			{
				_callback(permissionRequired, arg);
			}
		}, null, true);
	}
	public static void LeaveTeam(System.Action<bool> _callback)
	{
		GameSparks.Api.Requests.LeaveTeamRequest req = new GameSparks.Api.Requests.LeaveTeamRequest();
		NewPlayerManager.SendRequest<GameSparks.Api.Requests.LeaveTeamRequest, GameSparks.Api.Responses.LeaveTeamResponse>(req, delegate(GameSparks.Api.Responses.LeaveTeamResponse response)
		{
			if (_callback != null)
			{
				_callback(!response.HasErrors);
			}
		}, null, true);
	}
	public static void DropTeam(System.Action<bool> _callback)
	{
		GameSparks.Api.Requests.DropTeamRequest req = new GameSparks.Api.Requests.DropTeamRequest();
		NewPlayerManager.SendRequest<GameSparks.Api.Requests.DropTeamRequest, GameSparks.Api.Responses.DropTeamResponse>(req, delegate(GameSparks.Api.Responses.DropTeamResponse response)
		{
			// Only CLAN_WAR_ACTIVE gets a message. The callback still receives false for every
			// error.
			if (response.HasErrors && response.Errors.ContainsKey("CLAN_WAR_ACTIVE"))
			{
				global::ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("ERROR_CANT_DROP_CLAN"), true);
			}
			if (_callback != null)
			{
				_callback(!response.HasErrors);
			}
		}, null, true);
	}
	public static void KickMember(long playerId, System.Action<bool> _callback)
	{
		GameSparks.Api.Requests.KickMemberRequest req = new GameSparks.Api.Requests.KickMemberRequest();
		req[TeamConstHN.OpponentIdKey] = playerId;
		NewPlayerManager.SendRequest<GameSparks.Api.Requests.KickMemberRequest, GameSparks.Api.Responses.KickMemberResponse>(req, delegate(GameSparks.Api.Responses.KickMemberResponse response)
		{
			if (_callback != null)
			{
				_callback(!response.HasErrors);
			}
		}, null, true);
	}
	public static void SelectTeam(bool onlyInvitationsAllowed, bool isPrivate, System.Action<bool> _callback)
	{
		GameSparks.Api.Requests.SelectTeamRequest selectTeamRequest = new GameSparks.Api.Requests.SelectTeamRequest();
		// Auto-join is on only when the team is neither invitation-only nor private. For example,
		// onlyInvitationsAllowed=false with isPrivate=true sends AUTO_JOIN=false,
		// JOIN_MODE="ADMIN_ONLY" and IS_PUBLIC=false.
		selectTeamRequest["AUTO_JOIN"] = (!onlyInvitationsAllowed && !isPrivate);
		selectTeamRequest["JOIN_MODE"] = ((!onlyInvitationsAllowed && !isPrivate) ? "AUTO_JOIN" : "ADMIN_ONLY");
		selectTeamRequest["IS_PUBLIC"] = !isPrivate;
		GameSparks.Api.Requests.SelectTeamRequest req = selectTeamRequest;
		NewPlayerManager.SendRequest<GameSparks.Api.Requests.SelectTeamRequest, GameSparks.Api.Responses.SelectTeamResponse>(req, delegate(GameSparks.Api.Responses.SelectTeamResponse response)
		{
			if (_callback != null)
			{
				_callback(!response.HasErrors);
			}
		}, null, true);
	}
}
