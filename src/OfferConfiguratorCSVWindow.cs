/*
 * A panel that shows a CSV path in its text field when opened and hides itself through Close or
 * its close button.
 */
using UnityEngine;

public partial class OfferConfiguratorCSVWindow : MonoBehaviour
{
    public void OnEnable()
    {
        closeButton.OnClickEvent += OnCloseButtonClicked;
    }

    public void OnDisable()
    {
        closeButton.OnClickEvent -= OnCloseButtonClicked;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open(string _csvPath)
    {
        // The panel is activated first, so OnEnable wires the close button before the path is
        // written.
        gameObject.SetActive(true);
        path.text = _csvPath;
    }

    #region UNITY_CALLS
    private void OnCloseButtonClicked(GameObject _source)
    {
        Close();
    }
    #endregion
}
