/*
 * A window that starts hidden and blocks play with a title and a message. It can show a restart
 * button that asks the game state machine to restart. The click handler is attached in OnEnable
 * and detached in OnDisable, so it fires only while the window is active.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public partial class BlockPlayWindow : MonoBehaviour
{
	public Text title;
	public Text msg;
	public RebornButton restartButton;

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		base.gameObject.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnEnable()
	{
		this.restartButton.OnClickEvent += this.RestartButton_OnClickEvent;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnDisable()
	{
		this.restartButton.OnClickEvent -= this.RestartButton_OnClickEvent;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void RestartButton_OnClickEvent(GameObject _source)
	{
		GameFSM.Instance.RestartGame(null);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Open(string _titleKey, string _msgKey, bool _showRestartButton = false)
	{
		this.title.text = _titleKey;
		this.title.ArabicFix();
		this.msg.text = _msgKey;
		this.msg.ArabicFix();
		base.gameObject.SetActive(true);
		// The button's visibility is set on every Open, so a restart button shown by one call is
		// hidden by a later call that omits the flag.
		if (_showRestartButton)
		{
			this.restartButton.gameObject.SetActive(true);
		}
		else
		{
			this.restartButton.gameObject.SetActive(false);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Close()
	{
		base.gameObject.SetActive(false);
	}
}
