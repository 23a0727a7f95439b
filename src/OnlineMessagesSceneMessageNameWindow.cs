/*
 * Asks for a message name before the new-message window saves a message. Accepting hides this
 * prompt, sends the typed name back to that window and clears the field.
 */
using UnityEngine;

public partial class OnlineMessagesSceneMessageNameWindow : MonoBehaviour
{
    public RebornButton acceptButton;
    public UnityEngine.UI.InputField messageName;

    OnlineMessageSceneNewMessageWindow caller;

    public void OnEnable()
    {
        acceptButton.OnClickEvent += Close;
        messageName.onValueChanged.AddListener(OnNameChange);
    }

    public void OnDisable()
    {
        acceptButton.OnClickEvent -= Close;
        messageName.onValueChanged.RemoveListener(OnNameChange);
    }

    public void Open(OnlineMessageSceneNewMessageWindow _caller)
    {
        gameObject.SetActive(true);
        caller = _caller;
    }

    /// <summary>
    /// caller must have been set by Open before this runs. The prompt hides before
    /// CreateAndSaveMessage runs, and that call may then close the caller window.
    /// </summary>
    public void Close(GameObject _source)
    {
        gameObject.SetActive(false);
        caller.CreateAndSaveMessage(messageName.text);
        // Clearing the text and calling OnNameChange hides the accept button until a new name is
        // typed.
        messageName.text = string.Empty;
        OnNameChange(messageName.text);
    }

    /// <summary>
    /// The accept button is shown only while the name is non-empty, so an empty name cannot be
    /// accepted while this listener is active.
    /// </summary>
    private void OnNameChange(string _s)
    {
        acceptButton.gameObject.SetActive(!string.IsNullOrEmpty(_s));
    }
}
