/*
 * Asks the user for a text message and passes the outcome to a callback. Open stores the callback,
 * hooks the buttons and clears the text. Send reports true, and Cancel reports false and clears
 * the text. Close unhooks the buttons so reopening never stacks handlers.
 */
using UnityEngine;

using System;
using UnityEngine.UI;

public partial class InputMessageWindow : GFFWindow
{
  public void Open (Action<bool, string> _callback)
  {
    base.Open();

    callback = _callback;

    cancelButton.OnClickEvent += OnCloseButtonClicked;
    sendButton.OnClickEvent += OnSendButtonClicked;

    message.text = string.Empty;
    message.placeholder.enabled = true;
  }

  #region BUTTON ACTIONS
  private void OnSendButtonClicked (GameObject _source)
  {
    // Empty input is replaced by the localized default message, if a key is set, before the
    // callback gets it.
    if(string.IsNullOrEmpty(message.text))
    {
      if(!string.IsNullOrEmpty(defaultMessageLocalizationKey))
      {
        message.text = RebornLocalization.Get(defaultMessageLocalizationKey);
      }
    }

    callback(true, message.text);   
    Close();
  }

  private void OnCloseButtonClicked (GameObject _source)
  {
    callback(false, message.text);
    message.text = string.Empty;
    Close();
  }

  public override void Close (bool _withAnimation = true)
  {
    base.Close (_withAnimation);

    cancelButton.OnClickEvent -= OnCloseButtonClicked;
    sendButton.OnClickEvent -= OnSendButtonClicked;
  }
  #endregion
}
