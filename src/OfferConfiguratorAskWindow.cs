/*
 * A yes/no confirmation panel. Open shows it, and either button raises OnClick with true or false
 * and then hides the panel. The button handlers are attached only while the panel is enabled.
 */
using UnityEngine;

public partial class OfferConfiguratorAskWindow : MonoBehaviour
{
    public event ClickYes OnClick;

    public void OnEnable()
    {
        noButton.OnClickEvent += OnNoButtonClicked;
        yesButton.OnClickEvent += OnYesButtonClicked;
    }

    public void OnDisable()
    {
        noButton.OnClickEvent -= OnNoButtonClicked;
        yesButton.OnClickEvent -= OnYesButtonClicked;
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    #region UNITY_CALLS
    private void OnYesButtonClicked(GameObject _source)
    {
        // Listeners run before Close, so the window is still active when they are called.
        if (OnClick != null)
        {
            OnClick(true);
        }

        Close();
    }

    private void OnNoButtonClicked(GameObject _source)
    {
        if (OnClick != null)
        {
            OnClick(false);
        }

        Close();
    }
    #endregion
}
