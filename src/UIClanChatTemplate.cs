/*
 * Fills one chat scroller row for the message at a given index, taking the message list from the
 * clan chat of whichever HUD matches the current scene. It shows exactly one child widget chosen
 * by message type, or none, and sets the row height to match. An odd/even flag, adjusted for dummy
 * messages, goes to the simple message widget.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class UIClanChatTemplate : UIScrollerItem
{
	protected override void OnIndexChanged(int index)
	{
		// Starts empty so that any other scene, or a missing HUD, falls through to the
		// out-of-range branch and hides every widget.
		List<ClanMessage> list = new List<ClanMessage>();
		int dummyMessages = 0;
		if (GameFSM.Instance.ActualGameStateBasedOnCurrentScene() == GameFSM.GameStates.City)
		{
			if (CityHud.Instance != null)
			{
				list = CityHud.Instance.uiClanChat.ScrollerMessages;
				dummyMessages = CityHud.Instance.uiClanChat.DummyMessageCount;
			}
		}
		else if (GameFSM.Instance.ActualGameStateBasedOnCurrentScene() == GameFSM.GameStates.ClanWars)
		{
			if (ClanWarsHud.Instance != null)
			{
				list = ClanWarsHud.Instance.uiClanChat.ScrollerMessages; 
				dummyMessages = ClanWarsHud.Instance.uiClanChat.DummyMessageCount;
			}
		}

		if (index >= 0 && index < list.Count)
		{
			ClanMessage messageData = list[index];
			int listCount = list.Count - dummyMessages;
			// True when index is even: index 3 gives 3 / 2 * 2 - 3 = -1, so false. isListOdd
			// follows the same rule for the count of real messages.
			bool isOdd = index / 2 * 2 - index == 0;
			bool isListOdd = listCount / 2 * 2 - listCount == 0;
			// The parity flips only when dummy messages exist and the real message count is even;
			// for example, 7 entries with 2 dummies leave 5 real messages, so no flip happens.
			if (isListOdd && dummyMessages > 0)
				isOdd = !isOdd;

			switch (messageData.Type)
			{
				case ClanMessage.MessageType.JoinRequest:
					joinRequest.gameObject.SetActive(true);
					orbRequest.gameObject.SetActive(false);
					simpleMessage.gameObject.SetActive(false);
					clanWarMessage.gameObject.SetActive(false);
					clanWarStarted.gameObject.SetActive(false);
					joinRequest.RefreshContent(messageData.ExtraData);
					joinRequest.MessageId = messageData.MessageId;
					RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, 235f);
					break;
				
				case ClanMessage.MessageType.OrbRequest:
					joinRequest.gameObject.SetActive(false);
					orbRequest.gameObject.SetActive(true);
					simpleMessage.gameObject.SetActive(false);
					clanWarMessage.gameObject.SetActive(false);
					clanWarStarted.gameObject.SetActive(false);
					orbRequest.RefreshContent(messageData.ExtraData);
					orbRequest.MessageId = messageData.MessageId;
					RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, 350f);
					break;

				case ClanMessage.MessageType.System:
					joinRequest.gameObject.SetActive(false);
					orbRequest.gameObject.SetActive(false);
					bool hideMessage = false;
					// A ClanWarStarted system message gets the larger war banner only while a war
					// is in preview or in progress and the message is younger than the war
					// duration; Time is compared with UtcNow, so it is treated as UTC.
					if (messageData.SubType == ClanMessage.MessageSubType.ClanWarStarted && 
						messageData.ExtraData != null && ClanWarsManager.Instance != null)
					{
						ClanWarState state = ClanWarsManager.Instance.ClanWarState;
						if (state == ClanWarState.InPreview || state == ClanWarState.InWar)
						{
							TimeSpan deltaTime = DateTime.UtcNow - messageData.Time;
							if (deltaTime.TotalHours <= ClanWarsManager.Instance.clanWarDurationInHours)
								hideMessage = true;
						}
					}
					if (hideMessage == false)
					{
						simpleMessage.gameObject.SetActive(true);
						clanWarStarted.gameObject.SetActive(false);
						simpleMessage.Initialize(messageData, isOdd);
						RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, 110f);
					}
					else
					{
						simpleMessage.gameObject.SetActive(false);
						clanWarStarted.gameObject.SetActive(true);
						clanWarStarted.RefreshContent(messageData);
						RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, 260f);
					}
					break;
				
				case ClanMessage.MessageType.Default:
					joinRequest.gameObject.SetActive(false);
					orbRequest.gameObject.SetActive(false);
					clanWarMessage.gameObject.SetActive(false);
					simpleMessage.gameObject.SetActive(true);
					clanWarStarted.gameObject.SetActive(false);
					simpleMessage.Initialize(messageData, isOdd);
					// Default messages take their height from the simple message widget's
					// estimate, which Initialize prepares on the line above.
					RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, simpleMessage.estimatedHeight);
					break;
				
				default:
					joinRequest.gameObject.SetActive(false);
					orbRequest.gameObject.SetActive(false);
					simpleMessage.gameObject.SetActive(false);
					clanWarMessage.gameObject.SetActive(false);
					clanWarStarted.gameObject.SetActive(false);
					RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, 178f);
					break;
			}

		}
		else
		{
			// Indexes outside the list hide every widget but still get a 178-unit height.
			joinRequest.gameObject.SetActive(false);
			orbRequest.gameObject.SetActive(false);
			simpleMessage.gameObject.SetActive(false);
			clanWarMessage.gameObject.SetActive(false);
			clanWarStarted.gameObject.SetActive(false);
			RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, 178f);
		}

		// Runs after the widgets and height are set for this index.
		base.OnIndexChanged(index);
	}
}
