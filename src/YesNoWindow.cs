/*
 * Shows a modal yes/no prompt with an optional localized title and body, and can freeze game time
 * while it is open. Either button passes the choice to the stored callback and then closes the
 * window. Closing always restores time scale to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class YesNoWindow : GFFWindow
{



	protected override void Awake()
	{
		base.Awake();

		instancedBackground.GetComponent<RebornButton>().useDefaultAudioClipIfNull = false;

		// Clicking the background doesn't dismiss the prompt, so the player must choose.
		closeIfBackgroundIsClicked = false;
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		if (yesButton != null)
			yesButton.OnClickEvent += OnClickYes;

		if (noButton != null)
			noButton.OnClickEvent += OnClickNo;
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		if (yesButton != null)
			yesButton.OnClickEvent -= OnClickYes;

		if (noButton != null)
			noButton.OnClickEvent -= OnClickNo;
	}

	/// <summary>
	/// A null key leaves the existing title or body text unchanged.
	/// </summary>
	public void Open(Action<bool> _buyCallback, string _titleKey = null, string _bodyKey = null, bool pauseTime = true)
	{
		base.Open();

		buyCallback = _buyCallback;

		if (_titleKey != null)
		{
			title.text = RebornLocalization.Get(_titleKey);
			title.ArabicFix();
		}

		if (_bodyKey != null)
		{
			body.text = RebornLocalization.Get(_bodyKey);
			body.ArabicFix();
		}

		if (pauseTime)
			Time.timeScale = 0;
	}

	public override void Close(bool _withAnimation)
	{
		base.Close(_withAnimation);

		Time.timeScale = 1;
	}

	private void OnClickYes(GameObject _source)
	{
		BuyCallbackWrapper(true);
	}

	private void OnClickNo(GameObject _source)
	{
		BuyCallbackWrapper(false);
	}

	protected virtual void BuyCallbackWrapper(bool _bool)
	{
		if (buyCallback != null)
			buyCallback(_bool);

		// Handlers are detached before closing so that further clicks can't invoke the callback
		// again; OnEnable reattaches them.
		if (yesButton != null)
			yesButton.OnClickEvent -= OnClickYes;
		if (noButton != null)
			noButton.OnClickEvent -= OnClickNo;

		Close(true);
	}
}
