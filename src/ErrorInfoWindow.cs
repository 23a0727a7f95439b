/*
 * Shows a titled message window that cannot be dismissed by clicking its background, and runs a
 * caller-supplied callback when it closes.
 */
using System;
using UnityEngine;

public partial class ErrorInfoWindow : GFFWindow
{
    protected override void Awake()
    {
        base.Awake();
        closeIfBackgroundIsClicked = false;
    }

    public void Open(string _localizedTitle, string _localizedBody, Action _whenClosed)
    {
        base.Open();
        // Moving the window to the end of its parent's children makes it draw above its siblings.
        base.transform.SetAsLastSibling();
        this.titleLabel.text = _localizedTitle;
        this.titleLabel.ArabicFix();
        this.msgLabel.text = _localizedBody;
        this.msgLabel.ArabicFix();
        this.closedCallback = _whenClosed;
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        if (this.closedCallback != null)
        {
            this.closedCallback();
        }
        // Clearing the callback means it runs at most once per Open.
        this.closedCallback = null;
    }
}
