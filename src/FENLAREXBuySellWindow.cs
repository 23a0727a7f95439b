/*
 * Modal window for confirming a buy or sell: Open sets the title, message and callback, and hands
 * the cost and context to resourcesButton. When the button reports back, CallbackWrapper closes
 * the window first and then forwards the outcome and hard-coin amount to the caller. Awake
 * registers the static Instance and turns off closing the window from a background click, so the
 * player has to answer through the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFBuySellWindow : GFFWindow
{
    #region Methods

    #region Private
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        closeIfBackgroundIsClicked = false;
    }

    #region Menu
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
    #endregion
    #endregion

    #region Public
    public void Open(string _title, string _message, string _context, GFFResourcesCollection _cost, Action<bool, int> _callback,
                     bool _isBuying)
    {
        base.Open();

        title.text = _title;
        title.ArabicFix();
        message.text = _message;
        message.ArabicFix();
        callback = _callback;
        resourcesButton.Initialize(_cost, _context, CallbackWrapper, _isBuying);
    }
    #endregion

    private void CallbackWrapper(bool _bought, int _hardCoins)
    {
        Close();
        // Called after Close, so a callback that opens another window is not hidden by this one
        // closing.
        callback(_bought, _hardCoins);
    }
    #endregion
    #region Public

    #region Properties
    /// <summary>
    /// Set by Awake; it stays null until this window has awakened.
    /// </summary>
    public static GFFBuySellWindow Instance { get; private set; }
    #endregion
    #endregion
}
