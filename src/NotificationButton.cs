/*
 * Fetches the RebornButton component on Awake if none is assigned, and shows or hides this object
 * while setting its badge text.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class NotificationButton : MonoBehaviour {

    void Awake()
    {
        if (button == null)
        {
            button = GetComponent<RebornButton>();
        }
    }    

    public void Initialize(bool _enabled, string _badgeTxt="!")
    {
        if (gameObject != null)
        {
            gameObject.SetActive(_enabled);

            badgeTxt.text = _badgeTxt;
            badgeTxt.ArabicFix();
        }
    }
}
