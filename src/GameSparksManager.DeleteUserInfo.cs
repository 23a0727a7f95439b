/*
 * Asks the server, through the DELETE_USER_INFO custom event, to delete a player's data. It sends
 * the target player id with the areYouSure flag fixed at 1 and hands the reply to an optional
 * callback.
 */
using System;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.RT;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameSparks.Api.Requests;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

public partial class GameSparksManager : MonoBehaviour {
	public void DeleteUserInfo(string _targetPlayerId, Action<LogEventResponse> _OnCompleted){
		// Offline, or with the SDK unavailable, no request goes out and the callback receives the
		// shared logEventErrorResponse instead.
		if (onlineActivated && GS.Available) {
			new LogEventRequest_DELETE_USER_INFO ()
				.Set_areYouSure (1)
				.Set_targetPlayerId (_targetPlayerId)
				.Send ((response) => {
					if (_OnCompleted != null) {
						_OnCompleted.Invoke (response);
					}
				});
		} else {
			if (_OnCompleted != null) {
				_OnCompleted.Invoke (logEventErrorResponse);
			}
		}
	}
}
