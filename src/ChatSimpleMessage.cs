/*
 * Fills one chat row from a ClanMessage and sizes the row to fit it. The name is hidden for system
 * messages and the background is hidden when _isPar is true. The body text is measured for wrapped
 * lines to get the row height. The time label shows how long ago the message was sent, using
 * server time, and is refreshed on Initialize and on every OnEnable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class ChatSimpleMessage : MonoBehaviour
{
    public void Initialize(ClanMessage _message, bool _isPar)
    {
        receivedTime = _message.Time;

        if (_message.Type == ClanMessage.MessageType.System)
        {
            nameGameObject.SetActive(false);
        }
        else
        {
            nameGameObject.SetActive(true);
        }

        if (_isPar)
        {
            {

                bg.SetActive(false);
            }
        }
        else
        {
            {

                bg.SetActive(true);
            }

        }
        playerName.text = _message.PlayerName;

        TextGenerator textGenerator;
        playerName.ArabicFix();
        message.text = _message.Message;
        message.ArabicFix();

        Rect rectTransform = message.rectTransform.rect;
        // An unlimited height means only the text width limits wrapping, so lineCount counts every
        // wrapped line.
        Vector2 textSize = new Vector2(rectTransform.width, float.MaxValue);
        textGenerator = new TextGenerator();
        textGenerator.Populate(_message.Message, message.GetGenerationSettings(textSize));

        // For example, 3 lines give 143 + 135 = 278, or 210 once the 68 for a hidden name is taken
        // off below.
        estimatedHeight = 143 + 45 * textGenerator.lineCount;

        if (!nameGameObject.activeSelf)
        {
            estimatedHeight -= 68;
        }

        {
            RectTransform rowRectTransform = GetComponent<RectTransform>();
            Vector2 sizeDelta = GetComponent<RectTransform>().sizeDelta;
            // Only the height changes; the row keeps its current width.
            rowRectTransform.sizeDelta = new Vector2(sizeDelta.x, estimatedHeight);
        }
        SetTimer();
    }

    void SetTimer()
    {
        timer.text = RebornLocalization.Get(MESSAGE_AGO_KEY, GetMessageSendTimer());
        timer.ArabicFix();
    }

    public void OnEnable()
    {
        // Recomputes the label so it includes any time that passed while the row was inactive.
        SetTimer();
    }

    public string GetMessageSendTimer()
    {
        float s;
        // With no TimeManager the elapsed time is 0 seconds.
        s = TimeManager.Instance != null ? (float) (TimeManager.Instance.GetServerTime() - this.receivedTime).TotalSeconds : 0f;
        return Reborn.TaskManaging.Task<TaskTypes>.GetFormatedDate(s);
    }

}
