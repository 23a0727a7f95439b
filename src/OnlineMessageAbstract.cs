/*
 * Shows one online message as a collapsible entry, with localized title, source, description, a
 * short preview and an elapsed-time label. Initialize subscribes the toggle button and OnDestroy
 * unsubscribes it. Opening the entry sends the read and consume notices to the server, each one
 * only once. Subclasses override Initialize, ShowMessage and HideMessage to change the content or
 * the behaviour.
 */
#pragma warning disable CC0116, CC0022, CC0039, CS0109

using System;
using Reborn.TaskManaging;
using UnityEngine;

public partial class OnlineMessageAbstract : MonoBehaviour
{
	public virtual void Initialize(OnlineMessage _onlineMessage)
	{
		showAndHideButton.OnClickEvent += OnClickShowAndHideButton;
		onlineMessage = _onlineMessage;
		titleLabel.text = RebornLocalization.Get(_onlineMessage.titleKey);
		titleLabel.ArabicFix();
		descriptionLabel.text = RebornLocalization.Get(onlineMessage.descriptionKey);
		descriptionLabel.ArabicFix();
		// Only descriptions longer than 40 characters set the preview: a 55-character text becomes
		// its first 40 characters plus "...". Shorter ones leave the preview text as it was.
		if (RebornLocalization.Get(onlineMessage.descriptionKey).Length > 40)
		{
			previewLabel.text = string.Format("{0}{1}", RebornLocalization.Get(onlineMessage.descriptionKey).Substring(0, 40), "...");
			previewLabel.ArabicFix();
		}
		sourceLabel.text = RebornLocalization.Get(_onlineMessage.source);
		sourceLabel.ArabicFix();
		// Both times are in UTC, so the elapsed time does not depend on the device's time zone.
		TimeSpan timeSpan = DateTime.UtcNow - _onlineMessage.deliveryDate.ToUniversalTime();
		string specialFormatedTime = Task<global::TaskTypes>.GetSpecialFormatedTime((float)timeSpan.TotalSeconds);
		deliveryDateLabel.text = RebornLocalization.Get(DATE_AGO_KEY, specialFormatedTime);
		deliveryDateLabel.ArabicFix();
	}

	public virtual void OnDestroy()
	{
		showAndHideButton.OnClickEvent -= OnClickShowAndHideButton;
	}

	public void OnClickShowAndHideButton(GameObject _source)
	{
		if (isShow)
		{
			HideMessage();
		}
		else
		{
			ShowMessage();
		}
	}

	public virtual void OnClose()
	{
	}

	public virtual void PerformAction()
	{
		OnlineMessagesController.Instance.MarkAsPerformed(onlineMessage);
	}

	public virtual void ShowMessage()
	{
		isShow = true;
		previewLabel.gameObject.SetActive(false);
		descriptionLabel.gameObject.SetActive(true);
		arrow.gameObject.SetActive(false);
		EventTracker.Instance.UIInteraction("Button", "Open_Online_Message", onlineMessage.GetType().ToString());
		// The seen flag guards the read call, so showing the message again sends nothing more.
		if (!onlineMessage.seen)
		{
			onlineMessage.seen = true;
			GFFOnlineManager.Instance.MarkMessageAsRead(onlineMessage.id, null);
		}
		// Consuming happens only for auto-consume messages not yet performed, and the flag is set
		// before the server call.
		if (onlineMessage.actionPerformed || !onlineMessage.AutoConsume)
		{
			return;
		}
		onlineMessage.actionPerformed = true;
		GFFOnlineManager.Instance.ConsumeMessage(onlineMessage.id, null);
	}

	public virtual void HideMessage()
	{
		isShow = false;
		previewLabel.gameObject.SetActive(true);
		descriptionLabel.gameObject.SetActive(false);
		arrow.gameObject.SetActive(true);
	}

	static OnlineMessageAbstract()
	{
		DATE_AGO_KEY = "DATE_AGO";
	}
}
