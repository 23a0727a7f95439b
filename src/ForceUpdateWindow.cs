/*
 * Shows an update prompt that ignores background clicks; its button opens androidUrl, and the
 * handler attached in Open is removed on click or on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ForceUpdateWindow : GFFWindow
{
    public RebornButton updateBtn;
    public string androidUrl;

    public override void Open()
    {
        base.Open();
        closeIfBackgroundIsClicked = false;
        // Attached on every Open; the removal in OnDisable keeps repeated opens from stacking it.
        updateBtn.OnClickEvent += OnUpdateButtonHandle;
    }

    public void OnUpdateButtonHandle(GameObject _target)
    {
        updateBtn.OnClickEvent -= OnUpdateButtonHandle;

        Application.OpenURL(androidUrl);

        updateBtn.OnClickEvent -= OnUpdateButtonHandle;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        updateBtn.OnClickEvent -= OnUpdateButtonHandle;
    }
}
