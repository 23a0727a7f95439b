using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The unread count badge on the support button; a count of "0" hides it.
/// </summary>
public class HelpShiftNotificationBadge : MonoBehaviour
{
    public Text countLabel;

    public void UpdateBadge(string _count)
    {
        if (countLabel != null)
            countLabel.text = _count;
        gameObject.SetActive(_count != "0");
    }
}
