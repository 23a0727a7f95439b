/*
 * Rebuilds the inbox list from the controller's messages each time the window opens. Old rows are
 * destroyed first, then one row per non-null message is instantiated from the template chosen by
 * the message type. rows and rowMessages are parallel lists: index i of one always matches index i
 * of the other, and FindRow depends on this to map a message to its row. Opening with a specific
 * message also appends a row if that message is not listed yet, then unfolds it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inbox window: one row per online message of OnlineMessagesController, drawn with the row
/// template of its type, beside the social links (SocialWindowContent).
/// </summary>
public partial class OnlineMessagesAndSocialWindow : GFFWindow
{
    public Transform messagesContent;
    public OnlineMessageInfo infoMessageTemplate;
    public OnlineMessageGift giftMessageTemplate;
    public OnlineMessageClan clanMessageTemplate;
    public OnlineMessageRestore restoreMessageTemplate;

    List<OnlineMessageAbstract> rows = new List<OnlineMessageAbstract>();
    List<OnlineMessage> rowMessages = new List<OnlineMessage>();

    /// <summary>
    /// Every plain Open destroys and recreates all rows, so per-row state such as an unfolded
    /// message is lost.
    /// </summary>
    public override void Open()
    {
        base.Open();
        RefreshMessages();
    }

    /// <summary>
    /// Opens the inbox with _message unfolded.
    /// </summary>
    public void Open(OnlineMessage _message)
    {
        // Only a closed window is opened, and so rebuilt; an already open window keeps its current
        // rows.
        if (!IsOpened)
        {
            Open();
        }

        OnlineMessageAbstract row = FindRow(_message);
        // A message that has no row yet, for example one the controller lacked at the last
        // refresh, gets a row appended. A null message just leaves the window open.
        if (row == null && _message != null)
        {
            row = AddRow(_message);
        }
        // row is still null when the message type's template is unassigned, so nothing is
        // unfolded.
        if (row != null)
        {
            row.ShowMessage();
        }
    }

    public override void Close(bool _withAnimation = true)
    {
        // Each row gets OnClose before the window itself closes.
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].OnClose();
        }
        base.Close(_withAnimation);
    }

    void RefreshMessages()
    {
        for (int i = 0; i < rows.Count; i++)
        {
            Destroy(rows[i].gameObject);
        }
        rows.Clear();
        rowMessages.Clear();

        // With no controller instance, the list stays empty after the old rows are cleared.
        if (OnlineMessagesController.Instance == null)
        {
            return;
        }

        List<OnlineMessage> messages = OnlineMessagesController.Instance.Messages;
        for (int i = 0; i < messages.Count; i++)
        {
            // Null entries are skipped. They never get a row, so the two parallel lists stay in
            // step.
            if (messages[i] != null)
            {
                AddRow(messages[i]);
            }
        }
    }

    OnlineMessageAbstract FindRow(OnlineMessage _message)
    {
        // The search is linear in the number of rows; an index of -1 means the message has no row.
        int index = rowMessages.IndexOf(_message);
        return index >= 0 ? rows[index] : null;
    }

    OnlineMessageAbstract AddRow(OnlineMessage _message)
    {
        // For example, TYPE_AUTOGIFT selects giftMessageTemplate. If that field is unassigned, the
        // method returns null and adds nothing to either list.
        OnlineMessageAbstract template = TemplateFor(_message.messageType);
        if (template == null)
        {
            return null;
        }

        OnlineMessageAbstract row = Instantiate(template, messagesContent);
        // The copy is activated explicitly, so the template's own active state does not matter.
        row.gameObject.SetActive(true);
        row.Initialize(_message);
        // Both lists are appended together so their indexes stay aligned.
        rows.Add(row);
        rowMessages.Add(_message);
        return row;
    }

    OnlineMessageAbstract TemplateFor(OnlineMessageType _type)
    {
        switch (_type)
        {
            case OnlineMessageType.TYPE_CLAN_ACTION:
                return clanMessageTemplate;
            case OnlineMessageType.TYPE_RECOVERY_DATA:
                return restoreMessageTemplate;
            case OnlineMessageType.TYPE_GIFT:
            case OnlineMessageType.TYPE_AUTOGIFT:
            case OnlineMessageType.TYPE_SEASON_END:
            case OnlineMessageType.TYPE_CLAN_SEASON_END:
            case OnlineMessageType.TYPE_CLAN_WAR_RESULT:
                return giftMessageTemplate;
            // TYPE_INFO, TYPE_URL and any value not listed above fall back to the info row
            // template.
            default:
                return infoMessageTemplate;
        }
    }
}
