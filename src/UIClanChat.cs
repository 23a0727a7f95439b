/*
 * Drives a clan chat panel. It fetches one page of history for the current clan, passes each
 * message through ProcessIncomingMessage into scrollerMessages, and then pads that list with dummy
 * entries so it fills the scroller's item slots before the scroller is refreshed. After the
 * history loads, a live callback is registered, so new, deleted and donation messages go through
 * the same processing and rebuild. importantMessages holds scroller indices of join and orb
 * requests the local member can act on, and each frame these are compared with the drawn range to
 * show up and down jump buttons. A press on the left half of the screen, or any press while the
 * donate panel is open, turns on an input blocker until the press ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanChat : MonoBehaviour, IRefreshContent
{
	[Serializable]
	public class ActionTemplate
	{
	}

	public bool HasHistory => hasHistory;

	public bool IsOpen => base.gameObject.activeSelf;

	public List<ClanMessage> ScrollerMessages => scrollerMessages;

	/// <summary>
	/// realMessageCount never counts dummies, so this gives the number of padding entries: 8
	/// entries with 3 real messages give 5.
	/// </summary>
	public int DummyMessageCount => scrollerMessages.Count - realMessageCount;

	private void Awake()
	{
		// Open runs Setup before it activates the object, so this flag stops Awake from running
		// Setup a second time.
		if (!isSetup)
		{
			Setup();
		}
		chatInput.inputType = InputField.InputType.Standard;
		chatInput.keyboardType = TouchScreenKeyboardType.Default;
		chatInput.lineType = InputField.LineType.SingleLine;
		scrollRectTransform = scrollRect.GetComponent<RectTransform>();
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector3 mousePosition = Input.mousePosition;
			// A press on the right half with no donate panel open releases the blocker; otherwise
			// the city and map state machines are forced back to idle before the blocker is
			// enabled.
			if (!(mousePosition.x < Screen.width / 2) && !donatePanel.gameObject.activeSelf)
			{
				blockInput.enabled = false;
			}
			else
			{
				if (CityManager.Instance != null && CityManager.Instance.Fsm.GetCurrentState() != CityManager.Instance.idleState)
				{
					CityManager.Instance.Fsm.ChangeState(CityManager.Instance.idleState);
				}
				if (MapManager.Instance != null && MapManager.Instance.Fsm.GetCurrentState() != MapManager.Instance.idleState)
				{
					MapManager.Instance.Fsm.ChangeState(MapManager.Instance.idleState);
				}
				blockInput.enabled = true;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			blockInput.enabled = false;
		}
		// This runs every frame so the jump buttons follow the scroll position.
		CheckForImportantMessages();
	}

	private void OnEnable()
	{
		// Each subscription here is removed in OnDisable, so a hidden panel gets no clicks or
		// window-open events.
		closeButton.OnClickEvent += CloseButton_OnClickEvent;
		upButton.OnClickEvent += UpButton_OnClickEvent;
		downButton.OnClickEvent += DownButton_OnClickEvent;
		sendButton.OnClickEvent += SendButton_OnClickEvent;
		GFFWindow.OnWindowsOpen += GFFWindow_OnWindowsOpen;
		chatInput.onEndEdit.AddListener(OnInputValueCHanged);
	}

	private void OnDisable()
	{
		sendButton.OnClickEvent -= SendButton_OnClickEvent;
		closeButton.OnClickEvent -= CloseButton_OnClickEvent;
		upButton.OnClickEvent -= UpButton_OnClickEvent;
		downButton.OnClickEvent -= DownButton_OnClickEvent;
		GFFWindow.OnWindowsOpen -= GFFWindow_OnWindowsOpen;
		chatInput.onEndEdit.RemoveListener(OnInputValueCHanged);
	}

	private void OnDestroy()
	{
		// The chat callback is only added once history has loaded, and disabling the panel does
		// not remove it, so only destruction unregisters it.
		if (isRegistered && GFFOnlineManager.Instance != null)
		{
			GFFOnlineManager.Instance.RemoveClanChatCallback(ClanChatCallback);
			isRegistered = false;
		}
	}

	public void Open()
	{
		if (!isSetup)
		{
			Setup();
		}
		if (CityManager.Instance != null)
		{
			CityManager.Instance.Fsm.ChangeState(CityManager.Instance.idleState);
		}
		if (MapManager.Instance != null)
		{
			MapManager.Instance.Fsm.ChangeState(MapManager.Instance.idleState);
		}
		base.gameObject.SetActive(value: true);
		RefreshContent(Clan.Current);
		// Clearing this on open means Close reports a last-seen date only if a non-deletion
		// message arrives after this point.
		dateUpdateRequired = false;
		if (scrollerMessages.Count > 5)
		{
			SnapToBottom();
		}
		if (hasHistory)
		{
			CheckForBadMessages();
		}
		Text inputText = chatInput.textComponent;
		Color hiddenColor = new Color(inputText.color.r, inputText.color.g, inputText.color.b, 0f);
		Color shownColor = new Color(inputText.color.r, inputText.color.g, inputText.color.b, 1f);
		// In Arabic mode the input text and its shadow keep their RGB values but become fully
		// transparent; otherwise their alpha is set back to 1.
		inputText.color = ((!LocalizationManager.getInstance().ItsArabicMode.ItsArabic) ? shownColor : hiddenColor);
		Shadow inputShadow = inputText.GetComponent<Shadow>();
		if (inputShadow != null)
		{
			hiddenColor = new Color(inputShadow.effectColor.r, inputShadow.effectColor.g, inputShadow.effectColor.b, 0f);
			shownColor = new Color(inputShadow.effectColor.r, inputShadow.effectColor.g, inputShadow.effectColor.b, 1f);
			inputShadow.effectColor = ((!LocalizationManager.getInstance().ItsArabicMode.ItsArabic) ? shownColor : hiddenColor);
		}
	}

	public void Close()
	{
		if (!isSetup)
		{
			Setup();
		}
		base.gameObject.SetActive(value: false);
		if (dateUpdateRequired)
		{
			GFFOnlineManager.Instance.UpdateChatLastSeenDate();
			dateUpdateRequired = false;
		}
		donatePanel.Close(true);
	}

	public void OnInputChanged(string message)
	{
		sendButton.interactable = !string.IsNullOrEmpty(message);
	}

	public void OnDonateButton(UIOrbRequest uiOrbRequest)
	{
		donatePanel.Initialize(uiOrbRequest);
	}

	/// <summary>
	/// Only the first entry with a matching id is removed; realMessageCount is decremented because
	/// deleted entries are real messages.
	/// </summary>
	public void DeleteMessageWithId(string messageId)
	{
		for (int i = 0; i < scrollerMessages.Count; i++)
		{
			if (scrollerMessages[i].MessageId == messageId)
			{
				scrollerMessages.RemoveAt(i);
				realMessageCount--;
				break;
			}
		}
	}

	/// <summary>
	/// Joins the ids of join-request messages whose member id equals playerId, skipping ignoreId,
	/// with commas between them: matches "a" and "c" give "a,c", and no match gives an empty
	/// string.
	/// </summary>
	public string GetDelimitedListOfJoinRequestsForPlayerID(string playerId, string ignoreId = null)
	{
		StringBuilder stringBuilder = new StringBuilder();
		int count = 0;
		for (int i = 0; i < scrollerMessages.Count; i++)
		{
			if (scrollerMessages[i].Type != ClanMessage.MessageType.JoinRequest || !(scrollerMessages[i].MessageId != ignoreId))
			{
				continue;
			}
			// This cast expects join-request ExtraData to be a ClanMember or null.
			ClanMember clanMember = (ClanMember)scrollerMessages[i].ExtraData;
			if (clanMember != null && clanMember.id == playerId)
			{
				if (count > 0)
				{
					stringBuilder.Append(",");
				}
				stringBuilder.Append(scrollerMessages[i].MessageId);
				count++;
			}
		}
		return stringBuilder.ToString();
	}

	private void SendButton_OnClickEvent(GameObject _source)
	{
		if (isBusy || !hasClan)
		{
			return;
		}
		// Both controls stay locked during the request. On success the text is cleared and the
		// send button stays disabled. On failure the send button is enabled again, its icon is
		// reset to white and the text is kept for a retry.
		sendButton.interactable = false;
		chatInput.interactable = false;
		string strippedMessage = ClanMessage.StripReservedWords(chatInput.text);
		string teamId = Clan.Current.teamId;
		GFFOnlineManager.Instance.SendClanChat(teamId, strippedMessage, delegate(bool success)
		{
			chatInput.interactable = true;
			if (success)
			{
				chatInput.text = string.Empty;
			}
			else
			{
				sendButton.interactable = true;
				sendIcon.color = Color.white;
			}
		});
	}

	private void CloseButton_OnClickEvent(GameObject _source)
	{
		Close();
	}

	private void GFFWindow_OnWindowsOpen()
	{
		Close();
	}

	/// <summary>
	/// This is wired to onEndEdit, so finishing an edit sends any non-empty text; it reads
	/// chatInput.text rather than the argument.
	/// </summary>
	public void OnInputValueCHanged(string _newtext)
	{
		if (!string.IsNullOrEmpty(chatInput.text))
		{
			SendButton_OnClickEvent(null);
		}
	}

	public void UpButton_OnClickEvent(GameObject _source)
	{
		// The targets come from CheckForImportantMessages and are -1 when nothing lies in that
		// direction.
		scrollRect.AutoScroll(upTargetIndex);
	}

	public void DownButton_OnClickEvent(GameObject _source)
	{
		scrollRect.AutoScroll(downTargetIndex);
	}

	private void ClanChatCallback(ClanMessage messageObj)
	{
		if (messageObj.Type == ClanMessage.MessageType.ChatDeleted)
		{
			// A deletion notice carries the removed message's id in ExtraData and does not mark
			// the chat as unseen.
			DeleteMessageWithId((string)messageObj.ExtraData);
			RebuildChat();
			return;
		}
		dateUpdateRequired = true;
		ProcessIncomingMessage(messageObj);
		RebuildChat();
		// Short chats always snap to the bottom. Longer ones snap only when fewer than 6 items lie
		// past the last drawn one: with ItemCount 40 and MaxIndexDrawn 36, 4 items are below, so
		// it snaps.
		if (realMessageCount < SHORT_THRESHOLD)
		{
			SnapToBottom();
			return;
		}
		int itemsBelow = scrollRect.ItemCount - scrollRect.MaxIndexDrawn;
		if (itemsBelow < 6)
		{
			SnapToBottom();
		}
	}

	public void RefreshContent(object payload)
	{
		if (!isSetup)
		{
			Setup();
		}
		clanData = (Clan)payload;
		hasClan = clanData != null;
		if (hasClan && clanId != clanData.teamId)
		{
			// Changing to another clan drops the loaded history so it is fetched again.
			hasHistory = false;
		}
		string newClanId = string.Empty;
		if (clanData != null)
		{
			clanName.text = clanData.teamName;
			clanName.ArabicFix();
			newClanId = ((!hasClan) ? null : clanData.teamId);
		}
		// newClanId is an empty string for a null payload. When the id changes, the chat is hidden
		// and marked as a first build, so the next rebuild caches the templates and snaps to the
		// bottom.
		if (clanId != newClanId)
		{
			chatCanvasGroup.alpha = 0f;
			isFirstBuild = true;
			clanId = newClanId;
		}
		if (hasClan && !hasHistory)
		{
			chatCanvasGroup.alpha = 0f;
			// isBusy blocks sending until the page arrives. On success the lists are rebuilt from
			// scratch, the live callback is registered once, stray orb requests are purged and the
			// rebuild reveals the chat; on failure the chat is simply shown again.
			isBusy = true;
			if (!(GFFOnlineManager.Instance == null))
			{
				GFFOnlineManager.Instance.GetClanChat(clanData.teamId, PAGE_SIZE, delegate(List<ClanMessage> chatHistory, bool success)
				{
					isBusy = false;
					if (success && chatHistory != null)
					{
						hasHistory = true;
						if (scrollerMessages == null)
						{
							scrollerMessages = new List<ClanMessage>();
						}
						if (importantMessages == null)
						{
							importantMessages = new List<int>();
						}
						scrollerMessages.Clear();
						importantMessages.Clear();
						realMessageCount = 0;
						for (int i = 0; i < chatHistory.Count; i++)
						{
							ProcessIncomingMessage(chatHistory[i]);
						}
						if (!isRegistered)
						{
							GFFOnlineManager.Instance.AddClanChatCallback(ClanChatCallback);
							isRegistered = true;
						}
						CheckForBadMessages();
						RebuildChat();
					}
					else if (chatCanvasGroup != null)
					{
						chatCanvasGroup.alpha = 1f;
					}
				});
			}
		}
	}

	private void Setup()
	{
		isSetup = true;
		chatCanvasGroup.alpha = 0f;
		blockInput.enabled = true;
	}

	private void SnapToBottom()
	{
		// The snap runs 0.05 s later through Invoke with the method name as a string, so a rename
		// of DelayedSnapToBottom also needs this string changed; the delayed call also makes the
		// hidden chat visible.
		Invoke("DelayedSnapToBottom", 0.05f);
	}

	private void DelayedSnapToBottom()
	{
		chatCanvasGroup.alpha = 1f;
		if (scrollerMessages.Count > 0)
		{
			scrollRect.SnapNormalized(1f);
		}
	}

	private void RebuildChat()
	{
		// Padding runs first so ItemCount includes the dummy entries.
		CheckAndPadMessages();
		if (scrollRect != null)
		{
			scrollRect.ItemCount = scrollerMessages.Count;
			scrollRect.RefreshContent();
			scrollRect.PokeFirstItem();
			if (isFirstBuild)
			{
				if (visibleMessages.Length == 0)
				{
					visibleMessages = scrollRect.gameObject.GetComponentsInChildren<UIClanChatTemplate>(includeInactive: true);
				}
				isFirstBuild = false;
				SnapToBottom();
			}
		}
	}

	/// <summary>
	/// ExtraData is read as "requestId,amount". For "r42,15", 15 is added to the OrbRequest whose
	/// MessageId is r42. The total is capped at totalRequested, and once the request is full its
	/// index leaves importantMessages. Matching UIOrbRequest views are refreshed, and isYours is
	/// set when the local member posted the request.
	/// </summary>
	private void AddOrbsToRequest(ClanMessage messageObj, ref bool isYours, ref int amount)
	{
		if (messageObj == null)
		{
			return;
		}
		string extraData = messageObj.ExtraData as string;
		if (string.IsNullOrEmpty(extraData))
		{
			return;
		}
		string[] parts = extraData.Split(',');
		amount = 0;
		isYours = false;
		if (parts == null || parts.Length < 2)
		{
			return;
		}
		string requestId = parts[0];
		if (!int.TryParse(parts[1], out amount) || amount <= 0)
		{
			return;
		}
		if (scrollerMessages == null)
		{
			return;
		}
		for (int i = 0; i < scrollerMessages.Count; i++)
		{
			if (scrollerMessages[i] == null || !(scrollerMessages[i].MessageId == requestId))
			{
				continue;
			}
			OrbRequest orbRequest = scrollerMessages[i].ExtraData as OrbRequest;
			if (orbRequest != null)
			{
				orbRequest.totalDonated += amount;
				if (orbRequest.totalDonated >= orbRequest.totalRequested)
				{
					orbRequest.totalDonated = orbRequest.totalRequested;
					if (importantMessages != null && importantMessages.Contains(i))
					{
						importantMessages.Remove(i);
					}
				}
				scrollerMessages[i].ExtraData = orbRequest;
				// The UIOrbRequest components are found lazily the first time one is needed and
				// then cached.
				if (orbRequests == null || orbRequests.Length == 0)
				{
					if (scrollRect == null)
					{
						continue;
					}
					orbRequests = scrollRect.gameObject.GetComponentsInChildren<UIOrbRequest>(includeInactive: true);
				}
				if (orbRequests != null && orbRequests.Length > 0)
				{
					for (int j = 0; j < orbRequests.Length; j++)
					{
						if (orbRequests[j].MessageId == requestId)
						{
							orbRequests[j].RefreshContent(orbRequest);
						}
					}
				}
			}
			if (Clan.CurrentMember != null && scrollerMessages[i].PlayerId == Clan.CurrentMember.id)
			{
				isYours = true;
			}
			break;
		}
	}

	/// <summary>
	/// Keeps the list length equal to the scroller's ItemObjCount. Dummies go in at the front so
	/// real messages sit at the bottom: 8 slots with 3 messages get 5 dummies. When the list is too
	/// long, each outer pass removes the first dummy it finds.
	/// </summary>
	private void CheckAndPadMessages()
	{
		int missingCount = scrollRect.ItemObjCount - scrollerMessages.Count;
		if (missingCount > 0)
		{
			for (int i = 0; i < missingCount; i++)
			{
				ClanMessage dummy = new ClanMessage
				{
					Type = ClanMessage.MessageType.Dummy
				};
				scrollerMessages.Insert(0, dummy);
			}
		}
		else if (missingCount < 0)
		{
			for (int extraCount = -missingCount; extraCount > 0; extraCount--)
			{
				int count = scrollerMessages.Count;
				for (int j = 0; j < count; j++)
				{
					if (count > 0 && scrollerMessages[j].Type == ClanMessage.MessageType.Dummy)
					{
						scrollerMessages.RemoveAt(j);
						j--;
						count--;
						break;
					}
				}
			}
		}
		if (realMessageCount < scrollRect.ItemObjCount)
		{
			// For 3 real messages t is (3-1)/5 = 0.4, giving -800 + 0.4 × -1020 = -1208. Because
			// the interpolation is unclamped, values of t past 1 go further than -1820.
			scrollRect.TopBound = Mathf.LerpUnclamped(-800f, -1820f, (realMessageCount - 1) / 5f);
		}
		else
		{
			scrollRect.TopBound = 0f;
		}
	}

	private void ProcessIncomingMessage(ClanMessage messageObj)
	{
		if (messageObj == null)
		{
			return;
		}
		// Only these four types, plus donation summaries for the local member's own requests, are
		// shown; other types add no entry.
		switch (messageObj.Type)
		{
		default:
			break;
		case ClanMessage.MessageType.Default:
		case ClanMessage.MessageType.System:
		case ClanMessage.MessageType.JoinRequest:
		case ClanMessage.MessageType.OrbRequest:
			scrollerMessages.Add(messageObj);
			realMessageCount++;
			break;
		case ClanMessage.MessageType.OrbsDonated:
		{
			bool isYours = false;
			int amount = 0;
			AddOrbsToRequest(messageObj, ref isYours, ref amount);
			if (donatePanel.isOpen)
			{
				donatePanel.RefreshOrbsWithDonationLimit();
			}
			if (isYours && amount > 0)
			{
				ClanMessage clanMessage = ClanMessage.DonationAsSimpleText(messageObj.PlayerName, amount);
				clanMessage.Time = messageObj.Time;
				scrollerMessages.Add(clanMessage);
				if (OnlineMessagesController.Instance != null)
				{
					OnlineMessagesController.Instance.DelayedCheckOrbs();
				}
				realMessageCount++;
			}
			break;
		}
		}
		if (Clan.CurrentMember == null)
		{
			return;
		}
		// The index recorded is the last list position, which is the message just added. Join
		// requests count only for Elder rank or above in ClanRole order, and orb requests count
		// only when another player posted them.
		switch (messageObj.Type)
		{
		case ClanMessage.MessageType.JoinRequest:
			if (Clan.CurrentMember.role >= ClanRole.Elder)
			{
				importantMessages.Add(scrollerMessages.Count - 1);
			}
			break;
		case ClanMessage.MessageType.OrbRequest:
			if (!(Clan.CurrentMember.id == messageObj.PlayerId))
			{
				importantMessages.Add(scrollerMessages.Count - 1);
			}
			break;
		}
	}

	private void CheckForImportantMessages()
	{
		int upIndex = -1;
		int downIndex = -1;
		// Both buttons are hidden while any dummy exists or nothing is important.
		if (DummyMessageCount > 0 || importantMessages.Count <= 0)
		{
			if (upButton.gameObject.activeSelf)
			{
				upButton.gameObject.SetActive(false);
			}
			if (downButton.gameObject.activeSelf)
			{
				downButton.gameObject.SetActive(false);
			}
		}
		else
		{
			// Indices before MinIndexDrawn count as above and those after MaxIndexDrawn as below.
			// A drawn item counts as below if its world y-range lies wholly under the viewport and
			// as above if it lies wholly over it. In each direction the index nearest the middle
			// of the drawn range becomes the target: with 10..20 drawn and 3 and 7 above, 7 wins
			// at distance 8.
			int minIndex = scrollRect.MinIndexDrawn;
			int maxIndex = scrollRect.MaxIndexDrawn;
			int midIndex = (minIndex + maxIndex) / 2;
			bool showUp = false;
			bool showDown = false;
			float viewMin = 0f;
			float viewMax = 0f;
			float itemMin = 0f;
			float itemMax = 0f;
			int upDistance = int.MaxValue;
			int downDistance = int.MaxValue;
			GetRectTransformYRange(scrollRectTransform, ref viewMin, ref viewMax);
			for (int i = 0; i < importantMessages.Count; i++)
			{
				bool isAbove = false;
				bool isBelow = false;
				if (importantMessages[i] < minIndex)
				{
					showUp = true;
					isAbove = true;
				}
				else if (importantMessages[i] > maxIndex)
				{
					showDown = true;
					isBelow = true;
				}
				else if (visibleMessages.Length > 0)
				{
					for (int j = 0; j < visibleMessages.Length; j++)
					{
						if (visibleMessages[j].Index != importantMessages[i])
						{
							continue;
						}
						GetRectTransformYRange(visibleMessages[j].RectTransform, ref itemMin, ref itemMax);
						if (itemMax < viewMin)
						{
							showDown = true;
							isBelow = true;
						}
						else if (itemMin > viewMax)
						{
							showUp = true;
							isAbove = true;
						}
					}
				}
				int distance = Mathf.RoundToInt(Mathf.Abs(midIndex - importantMessages[i]));
				if (isAbove && distance < upDistance)
				{
					upDistance = distance;
					upIndex = importantMessages[i];
				}
				else if (isBelow && distance < downDistance)
				{
					downDistance = distance;
					downIndex = importantMessages[i];
				}
			}
			if (upButton.gameObject.activeSelf != showUp)
			{
				upButton.gameObject.SetActive(showUp);
			}
			if (downButton.gameObject.activeSelf != showDown)
			{
				downButton.gameObject.SetActive(showDown);
			}
		}
		upTargetIndex = upIndex;
		downTargetIndex = downIndex;
	}

	/// <summary>
	/// Reads the four world corners into the shared fourCornerArray buffer and keeps their lowest
	/// and highest y.
	/// </summary>
	private void GetRectTransformYRange(RectTransform rect, ref float yMin, ref float yMax)
	{
		yMin = float.MaxValue;
		yMax = float.MinValue;
		rect.GetWorldCorners(fourCornerArray);
		for (int i = 0; i < fourCornerArray.Length; i++)
		{
			float y = fourCornerArray[i].y;
			if (y < yMin)
			{
				yMin = y;
			}
			if (y > yMax)
			{
				yMax = y;
			}
		}
	}

	private void CheckForBadMessages()
	{
		// Runs only when the loaded history belongs to the current clan.
		if (!Clan.HasClan || clanId != Clan.Current.teamId)
		{
			return;
		}
		int count = scrollerMessages.Count;
		for (int i = 0; i < count; i++)
		{
			if (count <= 0 || i < 0)
			{
				continue;
			}
			bool isMember = false;
			bool isOrbRequest = false;
			if (scrollerMessages[i].Type == ClanMessage.MessageType.OrbRequest)
			{
				isOrbRequest = true;
				string playerId = scrollerMessages[i].PlayerId;
				for (int j = 0; j < Clan.Current.members.Count; j++)
				{
					if (playerId == Clan.Current.members[j].id)
					{
						isMember = true;
						break;
					}
				}
			}
			// Orb requests from players missing from the member list are deleted on the server and
			// locally. i and count step back so the next entry, shifted into place i, is not
			// skipped.
			if (isOrbRequest && !isMember)
			{
				GFFOnlineManager.Instance.DeleteClanChat(Clan.Current.teamId, scrollerMessages[i].MessageId);
				scrollerMessages.RemoveAt(i);
				realMessageCount--;
				i--;
				count--;
			}
		}
	}
}
