/*
 * Opens the terms and conditions FAQ section through the help service when the RebornButton on the
 * same object is clicked; without that component the object does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class TermsAndConditionsButton : MonoBehaviour {

    void Awake()
    {
        rebornButton = GetComponent<RebornButton>();
    }

    void OnEnable()
    {
        if (rebornButton != null)
        {
            rebornButton.OnClickEvent += RebornButton_OnClickEvent;
        }
    }

    void OnDisable()
    {
        if (rebornButton != null)
        {
            rebornButton.OnClickEvent -= RebornButton_OnClickEvent;
        }
    }

    private void RebornButton_OnClickEvent(GameObject _source)
    {
        GameFSM.Instance.HelpShiftProperty.ShowFAQSection(TERMS_AND_CONDITIONS_ID);
    }
}
