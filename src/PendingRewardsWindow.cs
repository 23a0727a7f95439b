/*
 * Shows a pending reward as a chest the player taps to open, then hands the rewards to a child
 * rewards window. Open hides parts of the HUD and starts loading the chest through the loader
 * helper. When the chest arrives, the tap area turns on, and a tap opens the chest. The chest's
 * opened event then shows all rewards. Closing the child window closes this window, which restores
 * the HUD and destroys the chest.
 */
using UnityEngine;


public partial class PendingRewardsWindow : GFFWindow
{
    protected override void Awake()
    {
        base.Awake();

        // A background click must not close this window, because the tap area uses clicks to open
        // the chest.
        closeIfBackgroundIsClicked = false;
        // The child rewards window is created once here, parented without keeping its world
        // position, and kept hidden until a chest opens.
        chestRewardsWindowInstance = Instantiate(chestRewardsWindowPrefab);
        chestRewardsWindowInstance.transform.SetParent(rewardsWindowAnchor, false);
        chestRewardsWindowInstance.gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        areaToClickAndOpenChest.OnClickEvent += HandleBackgroundClicked;
        chestRewardsWindowInstance.OnClose += HandleOnClose;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (areaToClickAndOpenChest != null)
        {
            areaToClickAndOpenChest.OnClickEvent -= HandleBackgroundClicked;
        }
        // The chest subscription is added only when a chest loads, so the controller can still be
        // null here.
        if (chestControllerInstance != null)
        {
            chestControllerInstance.OnChestOpened -= HandleOnChestOpened;
        }

        if (chestRewardsWindowInstance != null)
        {
            chestRewardsWindowInstance.OnClose -= HandleOnClose;
        }
    }

    public virtual void Open(RewardsRegistry _rewardsRegistry)
    {
        CloseAll();

        if (CityHud.Instance != null)
        {
            CityHud.Instance.TogglePiggyBankButton(false);
        }

        CityHud.Instance.buildingSelectedButtons.Close();
        CityHud.Instance.obstacleSelectedButtons.Close();


        // The floating HUD layers are invisible while this window is open, and Close sets them
        // back to full opacity.
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_BACK).alpha = 0f;
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_FRONT).alpha = 0f;

        base.Open();

        rewardsRegistry = _rewardsRegistry;

        // The tap area stays hidden until the chest finishes loading, so a tap cannot reach a
        // chest controller that is not set yet.
        areaToClickAndOpenChest.gameObject.SetActive(false);

        CityHud.Instance.SetObjectsToCanvasFront(m_objectsForFrontCanvas.ToArray());
        chestLoaderHelper.Initialize((_newChest) =>
        {
            chestControllerInstance = _newChest;
            chestControllerInstance.OnChestOpened += HandleOnChestOpened;
            touchToOpenMsg.gameObject.SetActive(true);
            areaToClickAndOpenChest.gameObject.SetActive(true);
        },
            rewardsRegistry.chestPath);

        // isViewed is set before reporting, so reopening the same registry sends the receive event
        // only once.
        if (!_rewardsRegistry.isViewed && _rewardsRegistry.sendAnalitycs)
        {
            _rewardsRegistry.isViewed = true;
            EventTracker.Instance.InAppReceived(_rewardsRegistry.analitycsId);
        }
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);

        if (CityHud.Instance != null)
        {
            CityHud.Instance.TogglePiggyBankButton(true);
        }

        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_BACK).alpha = 1f;
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_FRONT).alpha = 1f;

        Destroy(chestControllerInstance.gameObject);
        chestRewardsWindowInstance.Close();
        chestLoaderHelper.Close();

        CityHud.Instance.ReturnAllObjectsToOriginalCanvas();
    }

    private void HandleBackgroundClicked(GameObject _sender)
    {
        // Taps after the chest has opened are ignored.
        if (!chestControllerInstance.IsAlreadyOpen)
        {
            chestControllerInstance.Open();
        }
    }

    private void HandleOnChestOpened(ChestController _chest)
    {
        touchToOpenMsg.gameObject.SetActive(false);

        // Passes this window's type name along with the registry, for example
        // PendingGiftRewardsWindow when the subclass is open.
        chestRewardsWindowInstance.OpenAndShowAll(rewardsRegistry, GetType().ToString());
        chestControllerInstance.gameObject.SetActive(false);
        // Unsubscribing here means the rewards are shown only on the first opened event.
        chestControllerInstance.OnChestOpened -= HandleOnChestOpened;

        areaToClickAndOpenChest.gameObject.SetActive(false);
    }

    private void HandleOnClose()
    {
        Close();
    }

    /// <summary>
    /// Loads the chest prefab from Resources at the registry's path. It falls back to chestprefab
    /// when the path is empty or nothing loads there.
    /// </summary>
    private ChestController LoadAndInstantiateChest()
    {
        ChestController newChest = null;
        string chestPath = rewardsRegistry.chestPath;

        if (!string.IsNullOrEmpty(chestPath))
        {
            var loadObj = Resources.Load<ChestController>(chestPath);
            if (loadObj != null)
            {
                newChest = Instantiate<ChestController>(loadObj);
            }
        }

        if (newChest == null)
        {
            newChest = Instantiate<ChestController>(chestprefab);
        }

        return newChest;
    }
}
