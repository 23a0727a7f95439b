/*
 * Holds a login button with its Text and a status that starts at NOT_INITIALIZED.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class FacebookLoginButtonHelper : MonoBehaviour
{
    enum Status
    {
        NOT_INITIALIZED,
        NOT_LOGGED,
        LOGGED,
        DISABLED
    }

    public Button loginButton;
    public Text loginButtonText;

    Status status = Status.NOT_INITIALIZED;
}
