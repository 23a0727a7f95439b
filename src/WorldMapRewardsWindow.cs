/*
 * Hosts a chest rewards window that is created once in Awake, parented to an anchor and hidden.
 * Open closes every other window, shows all rewards in the child window and closes itself when the
 * child closes. Closing this window also closes the child.
 */
using UnityEngine;

public partial class WorldMapRewardsWindow : GFFWindow
{

    #region Protected methods

    /// <summary>
    /// Clicking the background does not close this window.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Configure chestrewardswindow
        closeIfBackgroundIsClicked = false;

        // Instantiate and initialize reward window
        chestRewardsWindowInstance = Instantiate(chestRewardsWindowPrefab);

        // Parent to anchor
        chestRewardsWindowInstance.transform.SetParent(rewardsWindowAnchor, false);

        // Disable by default
        chestRewardsWindowInstance.gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

    }

    #endregion


    #region Public Methods

    public void Open(RewardsRegistry _rewardsRegistry)
    {
        // Close all and show this one
        GFFWindow.CloseAll();
        base.Open();

        // Store registry
        rewardsRegistry = _rewardsRegistry;

        // The child is given this window's type name as a string alongside the registry.
        chestRewardsWindowInstance.OpenAndShowAll(rewardsRegistry, this.GetType().ToString());
        // The handler is added on each Open and removed in HandleOnClose, so repeated opens do not
        // stack subscriptions.
        chestRewardsWindowInstance.OnClose += HandleOnClose;
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        chestRewardsWindowInstance.Close();
    }

    void HandleOnClose()
    {
        chestRewardsWindowInstance.OnClose -= HandleOnClose;
        Close();
    }

    #endregion

}
