using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class UIChatDebugPanel : MonoBehaviour
{
	public void OnRequestOrbs(){
		if (Clan.Current != null) {
			string clanId = Clan.Current.teamId;
			OrbManager.OrbColor orbColor = (OrbManager.OrbColor)orbColorDropdown.value;
			int amount = 20;
			// If the caption is not an integer, TryParse sets amount to 0, replacing the 20.
			int.TryParse (orbAmountDropdown.captionText.text, out amount);
			GFFOnlineManager.Instance.RequestOrbs (clanId, "", amount);
		}
	}

   public void OnDeleteOrbRequest()
   {
       UIClanChat chat = GetComponentInParent<UIClanChat>();
       if (chat != null)
       {
           if (Clan.Current == null || Clan.CurrentMember == null)
               return;
           
           string clanId = Clan.Current.teamId;
           // The literal "null" is sent to the server when no matching request is found.
           string messageId = "null";
			string playerId = Clan.CurrentMember.id;
			List<ClanMessage> interactionMessages =chat.ScrollerMessages;
			for (int i = 0; i < interactionMessages.Count; i++)
			{
				// Matches only orb requests sent by the current member.
				if(interactionMessages[i].Type == ClanMessage.MessageType.OrbRequest && interactionMessages[i].PlayerId == playerId)
				{
					messageId = interactionMessages[i].MessageId;
					chat.DeleteMessageWithId(messageId);
					// Only the first matching request is removed locally and sent for deletion.
					break;
				}
			}
			
			GFFOnlineManager.Instance.DeleteOrbRequest (clanId,messageId);
		}
   }
}
