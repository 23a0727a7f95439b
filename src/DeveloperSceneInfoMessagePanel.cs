/*
 * Message popup that shows the given text and hides itself when close is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class DeveloperSceneInfoMessagePanel : MonoBehaviour
{
    public RebornButton close;
    public Text messageText;

    public void Open(string message)
    {
        close.OnClickEvent += new RebornButton.SourceDelegate(this.OnCloseHandler);
        this.gameObject.SetActive(true);
        this.messageText.text = message;
    }

    public void OnCloseHandler(GameObject _source)
    {
        this.gameObject.SetActive(false);
        // A new delegate with the same target and method removes the handler that Open added.
        close.OnClickEvent -= new RebornButton.SourceDelegate(this.OnCloseHandler);
    }
}
