/*
 * Drives one row of the clan member list, which can also show a pending join request.
 * RefreshContent stores a ClanMember and fills the labels. The button handlers send kick, promote,
 * demote, leave, accept and reject requests for that stored member through GFFOnlineManager. For
 * kick, promote, demote and leave, the handler disables its button and fades the label to
 * disabledAlpha before the request, restores both in the callback, and on success calls
 * UIClan.GetMyClanAndRefresh to reload the clan. Accept and reject also send messageId, so it must
 * be set before those buttons are used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanMember : MonoBehaviour, IRefreshContent, IExpandable
{
	public bool IsExpanded
	{
		get
		{
			return this.isExpanded;
		}
	}

	public bool IsPlayer
	{
		get
		{
			return this.isPlayer;
		}
	}

	public bool IsClanMaster
	{
		get
		{
			// Reads the member stored by RefreshContent, so it only has meaning after a member has
			// been given to the row.
			return this.memberData.role == ClanRole.ClanMaster;
		}
	}

	public string MessageId
	{
		get
		{
			return this.messageId;
		}
		set
		{
			this.messageId = value;
		}
	}

	public string PlayerId
	{
		get
		{
			return this.memberData.id;
		}
	}

	public void RefreshContent(object payload)
	{
		ClanMember clanMember = (ClanMember)payload;
		// A null payload keeps the member stored earlier, so RefreshContent(null) redraws the same
		// row from memberData.
		if (clanMember != null)
		{
			this.memberData = clanMember;
		}
		if (this.memberData != null)
		{
			// Marks the row as the local player's own entry by comparing ids with
			// Clan.CurrentMember.
			this.isPlayer = (Clan.CurrentMember != null && Clan.CurrentMember.id == this.memberData.id);
			this.playerName.text = this.memberData.name;
			this.playerName.ArabicFix();
			this.power.text = this.memberData.power.ToString();
			// Negative fame is shown as a dash: fame -1 gives "-", while fame 0 gives "0".
			if (this.memberData.fame >= 0)
			{
				this.fame.text = this.memberData.fame.ToString();
			}
			else
			{
				this.fame.text = "-";
			}
			// The level label is optional, so rows without one skip it.
			if (this.level != null)
			{
				this.level.text = this.memberData.level.ToString();
			}
			// When the viewer has no clan role, the action panel and separator are hidden. This
			// method only ever hides them and never turns them back on.
			if (Clan.CurrentMember == null || Clan.CurrentMember.role == ClanRole.None)
			{
				if (this.buttonPanel != null)
				{
					this.buttonPanel.SetActive(false);
				}
				if (this.separator != null)
				{
					this.separator.SetActive(false);
				}
			}
		}
	}

	public void SetExpanded(bool state)
	{
	}

	public void SetExpandedCallback(Action<Transform> callback)
	{
	}

	public void OnToggleExpanded(bool state)
	{
		this.SetExpanded(state);
	}

	public void OnKickButton()
	{
		if (Clan.Current != null)
		{
			this.kickButton.interactable = false;
			// Keeps the label's RGB and lowers only its alpha; the callback sets alpha back to 1.
			this.kickText.color = new Color(this.kickText.color.r, this.kickText.color.g, this.kickText.color.b, this.disabledAlpha);
			GFFOnlineManager.Instance.KickPlayerFromClan(Clan.Current.teamId, this.memberData.id, delegate(bool success)
			{
				this.kickButton.interactable = true;
				this.kickText.color = new Color(this.kickText.color.r, this.kickText.color.g, this.kickText.color.b, 1f);
				if (success)
				{
					UIClan.GetMyClanAndRefresh();
				}
			});
		}
	}

	public void OnPromoteButton()
	{
		if (Clan.Current != null && Clan.CurrentMember != null)
		{
			this.promoteButton.interactable = false;
			this.promoteText.color = new Color(this.promoteText.color.r, this.promoteText.color.g, this.promoteText.color.b, this.disabledAlpha);
			// Only a ClanMaster viewer promotes, and the new role is always General. For any other
			// viewer role, newRole stays None and no request is sent.
			ClanRole newRole = ClanRole.None;
			if (Clan.CurrentMember.role == ClanRole.ClanMaster)
			{
				newRole = ClanRole.General;
			}
			if (newRole != ClanRole.None)
			{
				GFFOnlineManager.Instance.SetClanRole(Clan.Current.teamId, this.memberData.id, newRole, delegate(bool success)
				{
					this.promoteButton.interactable = true;
					this.promoteText.color = new Color(this.promoteText.color.r, this.promoteText.color.g, this.promoteText.color.b, 1f);
					if (success)
					{
						UIClan.GetMyClanAndRefresh();
					}
				});
			}
		}
	}

	public void OnDemoteButton()
	{
		if (Clan.Current != null)
		{
			this.demoteButton.interactable = false;
			this.demoteText.color = new Color(this.demoteText.color.r, this.demoteText.color.g, this.demoteText.color.b, this.disabledAlpha);
			// Demoting sets the member's role to ClanRole.None.
			ClanRole newRole = ClanRole.None;
			GFFOnlineManager.Instance.SetClanRole(Clan.Current.teamId, this.memberData.id, newRole, delegate(bool success)
			{
				this.demoteButton.interactable = true;
				this.demoteText.color = new Color(this.demoteText.color.r, this.demoteText.color.g, this.demoteText.color.b, 1f);
				if (success)
				{
					UIClan.GetMyClanAndRefresh();
				}
			});
		}
	}

	public void OnLeaveButton()
	{
		if (Clan.Current != null && Clan.CurrentMember != null)
		{
			this.leaveButton.interactable = false;
			this.leaveText.color = new Color(this.leaveText.color.r, this.leaveText.color.g, this.leaveText.color.b, this.disabledAlpha);
			// A leaving ClanMaster first hands the clan to the id from Clan.GetNextClanMasterID.
			// If that id is null or empty, the clan is dropped instead. Every other role simply
			// leaves.
			if (Clan.CurrentMember.role == ClanRole.ClanMaster)
			{
				string nextClanMasterID = Clan.GetNextClanMasterID(Clan.Current);
				if (!string.IsNullOrEmpty(nextClanMasterID))
				{
					GFFOnlineManager.Instance.MigrateClanMaster(Clan.Current.teamId, nextClanMasterID, true, delegate(bool success)
					{
						this.leaveButton.interactable = true;
						this.leaveText.color = new Color(this.leaveText.color.r, this.leaveText.color.g, this.leaveText.color.b, 1f);
						if (success)
						{
							UIClan.GetMyClanAndRefresh();
						}
					});
				}
				else
				{
					GFFOnlineManager.Instance.DropClan(Clan.Current.teamId, delegate(bool success)
					{
						this.leaveButton.interactable = true;
						this.leaveText.color = new Color(this.leaveText.color.r, this.leaveText.color.g, this.leaveText.color.b, 1f);
						if (success)
						{
							UIClan.GetMyClanAndRefresh();
						}
					});
				}
			}
			else
			{
				GFFOnlineManager.Instance.LeaveClan(Clan.Current.teamId, delegate(bool success)
				{
					this.leaveButton.interactable = true;
					this.leaveText.color = new Color(this.leaveText.color.r, this.leaveText.color.g, this.leaveText.color.b, 1f);
					if (success)
					{
						UIClan.GetMyClanAndRefresh();
					}
				});
			}
		}
	}

	public void OnAcceptButton()
	{
		if (Clan.Current != null)
		{
			// Both buttons stay visible but become non-interactable while the request is pending,
			// so it cannot be sent twice.
			this.SetButtonState(this.acceptButton, true, false);
			this.SetButtonState(this.rejectButton, true, false);
			// Gathers the related join request entries from the clan chat, to be sent along with
			// this request.
			string additionalJoinMessages = this.GetAdditionalJoinMessages();
			GFFOnlineManager.Instance.JoinRequestAccepted(Clan.Current.teamId, this.memberData.id, this.messageId, additionalJoinMessages, delegate(bool success, string _error)
			{
				if (!success)
				{
					// The two known server error substrings map to their own localization keys;
					// any other error leaves the key empty.
					string key = string.Empty;
					if (_error.Contains("MAX_MEMBERS_REACHED"))
					{
						key = "_CLAN_MAX_MEMBERS_REACHED_ERROR";
					}
					else if (_error.Contains("MAX_MEMBERSHIP_REACHED"))
					{
						key = "_CLAN_MAX_MEMBERSHIP_TO_THE_MASTER_ERROR";
					}
					ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(key), true);
				}
				// Both buttons are hidden once the reply arrives, whether it succeeded or failed.
				this.acceptButton.gameObject.SetActive(false);
				this.rejectButton.gameObject.SetActive(false);
			});
		}
	}

	public void OnRejectButton()
	{
		if (Clan.Current != null)
		{
			this.SetButtonState(this.acceptButton, true, false);
			this.SetButtonState(this.rejectButton, true, false);
			string additionalJoinMessages = this.GetAdditionalJoinMessages();
			GFFOnlineManager.Instance.JoinRequestRejected(Clan.Current.teamId, this.memberData.id, this.messageId, additionalJoinMessages, delegate(bool success)
			{
				// Both buttons are hidden after a reject reply, whatever the outcome. The refresh
				// call used by the other actions is not made here.
				this.SetButtonState(this.acceptButton, false, false);
				this.SetButtonState(this.rejectButton, false, false);
			});
		}
	}

	/// <summary>
	/// Ignores a null button; interactable defaults to true when it is left out.
	/// </summary>
	private void SetButtonState(Button button, bool active, bool interactable = true)
	{
		if (button != null)
		{
			button.gameObject.SetActive(active);
			button.interactable = interactable;
		}
	}

	private string GetAdditionalJoinMessages()
	{
		UIClanChat uIClanChat;
		// Takes the clan chat from CityHud first and falls back to MapHud. If neither exists, the
		// method returns null, and that null is what accept and reject send on.
		if (CityHud.Instance != null)
		{
			uIClanChat = CityHud.Instance.uiClanChat;
		}
		else if (MapHud.Instance != null)
		{
			uIClanChat = MapHud.Instance.uiClanChat;
		}
		else
		{
			uIClanChat = null;
		}
		if (uIClanChat != null)
		{
			return uIClanChat.GetDelimitedListOfJoinRequestsForPlayerID(this.memberData.id, this.messageId);
		}
		return null;
	}
}
