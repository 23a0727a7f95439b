/*
 * Runs a flag menu that a close button opens and closes. On enable, spectators get the group
 * hidden, and Update polls until spectator mode ends, then runs OnEnable again. Each toggle flips
 * the shown state and adds or removes the menu buttons' click handlers to match. It then waits for
 * scene loading to finish and tweens the close button's rotation and the flag's height between
 * sizes captured once at first setup.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System.Runtime.CompilerServices;

/// <summary>
/// Handles behavoiur of Flag and the GameObject's inside it.
/// </summary>
public partial class FlagBehaviour : MonoBehaviour {

	#pragma warning disable 0618
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnEnable(){
		// Spectators return here before xBtn is subscribed; checkSpectator lets Update finish
		// setup later.
		if(GameFSM.Instance.isSpectator){
			this.groupObj.gameObject.SetActive(false);
			this.checkSpectator = true;
			return;
		}
		this.xBtn.OnClickEvent += OnFlagToggleTouch;

		this.giveFeedBackButton.SetActive(true);

        // Sizes are captured only on the first enable, so later enables keep the first closedSize.
        if (this.m_isSetup)
		return;
		this.m_isSetup = true;

		this.shown = false;
		this.closedSize = this.flagTr.sizeDelta;

		// For example, a closed size of (200, 80), a buttons group height of 300 and an offset of
		// 20 give an opened size of (200, 360).
		this.openedSize = this.closedSize + new Vector2(0, this.buttonsGrpTr.sizeDelta.y) - new Vector2(0, this.offsetFlagSize);
	}
	#pragma warning restore 0618

	void OnDisable()
	{ this.xBtn.OnClickEvent -= OnFlagToggleTouch; }

	[MethodImpl(MethodImplOptions.NoInlining)]
	void Update(){
		// Update only acts after a spectator start has set checkSpectator.
		if (this.checkSpectator == false)
			return;

		if (GameFSM.Instance.isSpectator)
			return;

		this.groupObj.gameObject.SetActive(true);
		this.checkSpectator = false;
		// Calling OnEnable again subscribes xBtn, shows the feedback button and runs the one-time
		// size setup if it has not run.
		this.OnEnable();
	}

	/// <summary>
	/// Clicks event from x button.
	/// </summary>
	/// <param name="_target">Target.</param>
	#pragma warning disable 0618
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnFlagToggleTouch (GameObject _target){
        // Because shown flips on every call, the add and remove branches keep the menu handlers
        // attached only while the menu is open.
        this.shown = !this.shown;

        if (this.shown == true)
        {
            this.settingsBtn.OnClickEvent += OnClickSetting;
            this.logBtn.OnClickEvent += OnClickLog;
            this.rankingBtn.OnClickEvent += OnClickRanking;
            this.onlineResultsBtn.OnClickEvent += OnOnlineResultsClick;
        }
        else
        {
            this.settingsBtn.OnClickEvent -= OnClickSetting;
            this.logBtn.OnClickEvent -= OnClickLog;
            this.rankingBtn.OnClickEvent -= OnClickRanking;
            this.onlineResultsBtn.OnClickEvent -= OnOnlineResultsClick;
            this.messagesAndSocailBtn.OnClickEvent -= OnClickMessages;
        }

        // These defaults describe closing; the shown branch swaps in the -45 degree rotation, the
        // opened size and OutBack.
        Vector3 btnRot = Vector3.zero;
        Vector2 clippingSize = this.closedSize;
        Ease easing = Ease.InBack;

        if (this.shown == false)
        {
            this.giveFeedBackButton.SetActive(true);
        }
        else
        {
            this.messagesAndSocailBtn.OnClickEvent += OnClickMessages;
            this.giveFeedBackButton.SetActive(false);

            btnRot = new Vector3(0, 0, -45);
            clippingSize = this.openedSize;
            easing = Ease.OutBack;
        }

        // Play Tween Back.
        this.StartCoroutine(this.TweenFlag(btnRot, clippingSize, easing));
	}
	#pragma warning restore 0618

	#pragma warning disable 0618
	[MethodImpl(MethodImplOptions.NoInlining)]
	IEnumerator TweenFlag(Vector3 btnRot, Vector2 clippingSize, Ease easing)
	{
		// The tweens start only once no scene is loading, and both use tweenTime.
		while (SceneLoader.LoadingScene)
			yield return null;

		this.xButtonImage.transform.DOLocalRotate(btnRot, this.tweenTime);
		this.flagTr.DOSizeDelta(clippingSize, this.tweenTime).SetEase(easing);
	}
	#pragma warning restore 0618

	/// <summary>
	/// Clickables.
	/// </summary>
	/// <param name="_source">_source.</param>
	#pragma warning disable 0618
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnClickSetting (GameObject _source){
		CityHud.Instance.optionWindow.Open();
	}
	#pragma warning restore 0618

	#pragma warning disable 0618
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnClickLog (GameObject _source){
		CityHud.Instance.achievementWindow.Open();
        // The log button is only subscribed while the menu is shown, so this toggle closes the
        // menu.
        OnFlagToggleTouch(this.gameObject);
	}
	#pragma warning restore 0618

	#pragma warning disable 0618
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnClickRanking (GameObject _source){
		CityHud.Instance.rankingWindow.Open();

	}
	#pragma warning restore 0618

	#pragma warning disable 0618
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnOnlineResultsClick (GameObject _source){
		CityHud.Instance.OpenMultiplayerResultsWindow(false);

	}
	#pragma warning restore 0618

	#pragma warning disable 0618
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnClickMessages(GameObject _source){
		CityHud.Instance.onlineMessageAndSocialWindow.Open();
	}
	#pragma warning restore 0618

	/// <summary>
	/// Shows if closed.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ShowIfClosed(){
		if(!this.isActiveAndEnabled) return;
		if(this.shown == true) return;
		// Passing null is harmless because OnFlagToggleTouch never reads its argument.
		this.OnFlagToggleTouch(null);
	}
}
