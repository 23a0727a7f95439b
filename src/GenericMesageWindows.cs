/*
 * A store status popup that persists across scene loads. The contacting, failure and success
 * helpers call Open with localized texts and may set AutoClose, and Update then counts time to
 * close the popup. IsOpened, AutoClose and SuccessMessage are shared state, and Close resets all
 * of them together with the timer.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public partial class GenericMesageWindows : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		base.gameObject.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnEnable()
	{
		this.CloseBtn.OnClickEvent += this.CloseBtn_OnClickEvent;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnDisable()
	{
		this.CloseBtn.OnClickEvent -= this.CloseBtn_OnClickEvent;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CloseBtn_OnClickEvent(GameObject _source)
	{
		// The close button acts only on an open window showing the purchase-thanks message; other
		// messages wait for auto-close or an explicit Close call.
		if (!this.IsOpened)
		{
			return;
		}
		if (!this.SuccessMessage)
		{
			return;
		}
		this.SuccessMessage = false;
		this.Close();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SendMsgFailed(string failMsg)
	{
		this.Open(RebornLocalization.Get("STORE_CONTACTING_STORE"), RebornLocalization.Get("STORE_ERROR"));
		// Failure messages always close themselves on the timer.
		this.AutoClose = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SendMsgSuccess()
	{
		// Only scenes whose name contains "Battle" show the thanks message; in any other scene the
		// window just closes.
		if (SceneManager.GetActiveScene().name.Contains("Battle"))
		{
			this.Open(string.Empty, RebornLocalization.Get("PURCHASE_THANKS_MESSAGE"));
			this.SuccessMessage = true;
			this.AutoClose = true;
			return;
		}
		this.Close();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SendContactingMSG(bool _autoClose = false)
	{
		this.Open(RebornLocalization.Get("STORE_CONTACTING_STORE"), RebornLocalization.Get("STORE_PROCESSING_PURCHASE"));
		if (_autoClose)
		{
			this.AutoClose = true;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		if (!this.IsOpened)
		{
			return;
		}
		if (!this.AutoClose)
		{
			return;
		}
		// Time accumulates from the value Close last reset. With an AutocloseTime of 3 at 60
		// frames per second, the window closes after about 180 frames.
		this.currrentAutocloseTime += Time.deltaTime;
		if (this.currrentAutocloseTime >= this.AutocloseTime)
		{
			this.Close();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Open(string _titleKey, string _msgKey)
	{
		this.title.text = _titleKey;
		this.msg.text = _msgKey;
		base.gameObject.SetActive(true);
		this.IsOpened = true;
		this.title.ArabicFix();
		this.msg.ArabicFix();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Close()
	{
		this.AutoClose = false;
		this.SuccessMessage = false;
		this.IsOpened = false;
		this.currrentAutocloseTime = 0f;
		base.gameObject.SetActive(false);
	}
}
