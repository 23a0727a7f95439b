/*
 * Offers a hard-coin reward for connecting Facebook. Enabling the window wires both buttons and
 * writes the reward as "+N", so hcOnLoigIn 25 shows "+25". Disabling unwires the buttons, and
 * either click closes the window with animation.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class FacebookReminderWindow : GFFWindow
{
    public RebornButton connectFacebookButton;
    public RebornButton closeButton;
    public Text hcRewardText;
    public int hcOnLoigIn;

    protected override void Awake()
    {
        base.Awake();
        // Cleared after base.Awake so this value stands whatever the base assigned.
        closeIfBackgroundIsClicked = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (connectFacebookButton)
        {
            connectFacebookButton.OnClickEvent += OnClickFacebookButton;
        }

        if (closeButton != null)
        {
            closeButton.OnClickEvent += OnClickClose;
        }

        hcRewardText.text = string.Format("+{0}", hcOnLoigIn);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (connectFacebookButton != null)
        {
            connectFacebookButton.OnClickEvent -= OnClickFacebookButton;
        }

        if (closeButton != null)
        {
            closeButton.OnClickEvent -= OnClickClose;
        }
    }

    public override void Close(bool _withAnimation)
    {
        base.Close(_withAnimation);
    }

    private void OnClickFacebookButton(GameObject _source)
    {
        // The login callback does nothing, so the coin grant on the next line happens in the same
        // click whatever the login result.
        GameFSM.Instance.LoginWithFacebook(_logged => { });
        GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, hcOnLoigIn);

        Close(true);
    }

    private void OnClickClose(GameObject _source)
    {
        Close(true);
    }
}
