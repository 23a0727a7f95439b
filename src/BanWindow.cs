/*
 * Shows a ban notice with a title, message and reason, then disconnects from the online service.
 * The window starts hidden, and its terms-of-service button opens a fixed web page.
 */
using System.Runtime.CompilerServices;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public partial class BanWindow : MonoBehaviour
{
	public Text title;
	public Text msg;
	public Text banReason;
	public Button termsOfServiceButton;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		base.gameObject.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Open(string _title, string _msg, string _banMsg)
	{
		// The listener is added on each Open and removed in Close, so the button responds only
		// while the notice is shown.
		this.termsOfServiceButton.onClick.AddListener(new UnityAction(this.TermsOfServiceListener));
		this.title.text = _title;
		this.title.ArabicFix();
		this.msg.text = _msg;
		this.msg.ArabicFix();
		this.banReason.text = _banMsg;
		this.banReason.ArabicFix();
		base.gameObject.SetActive(true);
		// Disconnect runs last, after all three texts are set and the window is active.
		GFFOnlineManager.Instance.Disconnect();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Close()
	{
		this.termsOfServiceButton.onClick.RemoveListener(new UnityAction(this.TermsOfServiceListener));
		base.gameObject.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void TermsOfServiceListener()
	{
		Application.OpenURL("http://game-terms.example/terms-of-service/");
	}
}
