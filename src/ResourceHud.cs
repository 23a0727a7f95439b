/*
 * Keeps a HUD's resource bars, counters and popups in step with a shared resources manager. Init
 * subscribes to the manager's change event once, then replays every current quantity through
 * HandleOnResourcesModified while firstTime is still true, so no gain feedback plays. Afterwards
 * each change either refreshes a bar directly or, when a gain has a source transform, plays a
 * floating number and particles that fly to the bar's icon. Bar visibility follows the game data's
 * unlock state. OnDisable unsubscribes and destroys the tracked popups, so Init must run again
 * before change events reach the HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public abstract partial class ResourceHud : AbstractHud
{
    /// <summary>
    /// One resource shown as a text counter. The linked object is shown or hidden separately from
    /// the label.
    /// </summary>
    [Serializable]
    public class SpecialResourceSerializable
    {
        public UnityEngine.UI.Text resourceLabel;
        public GameObject gameObjectToActivate;
        public ResourceTypes type;
    }

    /// <summary>
    /// Links a type to a bar used only for showing and hiding. Quantities go to the five named bar
    /// fields chosen by the switch in HandleOnResourcesModified.
    /// </summary>
    [Serializable]
    public class CommonResourceSerializable
    {
        public GFFResourcesBar resourceBar;
        public ResourceTypes type;
    }


    #region Private Serialized Fields

    [SerializeField] private SpecialResourceSerializable[] specialResources = new SpecialResourceSerializable[0];
    [SerializeField] private SpecialResourceSerializable[] seasonResources = new SpecialResourceSerializable[0];
    [SerializeField] private CommonResourceSerializable[] commonResources = new CommonResourceSerializable[0];

    /// <summary>
    /// Targets for quantity updates. A type with no bar here, or whose field is null, falls through
    /// to the special and season labels.
    /// </summary>
    [SerializeField] public GFFResourcesBar goldBar                         = null;
    [SerializeField] private GFFResourcesBar woodBar                         = null;
    [SerializeField] private GFFResourcesBar ironBar                         = null;
    [SerializeField] private GFFResourcesBar stoneBar                        = null;
    [SerializeField] private GFFResourcesBar hardBar                         = null;

    [SerializeField] public RebornButton addHardCoinsButton                 = null;

    [SerializeField] private GFFAchievementUnlocked achievementUnlockedPrefab = null;

    [SerializeField] private FloatingText floatingTextPrefab = null;
    #endregion


    #region Private Properties

    public ResourcesParticlesFeedback particlesFeedback = null;

    /// <summary>
    /// Guards against subscribing twice to OnResourcesModified. It is reset wherever the handler is
    /// removed, so the next Init subscribes again.
    /// </summary>
    private bool feedbackRegistered = false;
    /// <summary>
    /// True until the end of the first Init. While it is true, gains skip floating text and
    /// particles and the bars update with the first-time flag.
    /// </summary>
    private bool firstTime          = true;

    #endregion

    #region Awake / Start
    protected override void Awake()
    {
        base.Awake();

        // Register the floatingText
        PoolManager.Instance.Register(floatingTextPrefab.gameObject);
        // The field now holds the scene instance placed on the WINDOWS layer, not the prefab.
        // HandleOnUnlockedAchievement relies on this.
        achievementUnlockedPrefab = CreateChild(achievementUnlockedPrefab, CanvasLayer.WINDOWS);

        particlesFeedback = GetComponent<ResourcesParticlesFeedback>();
    }

    protected override void Start()
    {
        base.Start();

        addHardCoinsButton.OnClickEvent += OpenBuyDiamondsWindow;
    }
    #endregion

    #region Init / OnDestroy
    public override void Init(UserInfo _user)
    {
        base.Init(_user);

        // Without this guard, repeated Init calls would add the handler again and each change
        // would be handled once per subscription.
        if (!feedbackRegistered)
        {
            GFFResourcesManager.Instance.OnResourcesModified += HandleOnResourcesModified;
            feedbackRegistered = true;
        }

        // Resets all resources and re-emits a signal so the HUD updates
        foreach (GFFResourceOptions resOption in GFFResourcesManager.Instance.resourceOptions)
        {
            ResourceTypes resourceType = resOption.type;
            int actualResourceQuantity = GFFResourcesManager.Instance.GetResource(resourceType);

            // Passing 0 as the last quantity and a null source makes the handler refresh the bar
            // without a gain animation, even apart from firstTime.
            HandleOnResourcesModified(resourceType, 0, actualResourceQuantity, null);
        }

        // Update common Resources
        for (int i = 0; i < commonResources.Length; ++i)
        {
            CommonResourceSerializable resourceCommon = commonResources[i];

            int actualResourceQuantity = GFFResourcesManager.Instance.GetResource(resourceCommon.type);

            HandleOnResourcesModified(resourceCommon.type, 0, actualResourceQuantity, null);
        }


        // Update Special resources
        for (int i = 0; i < specialResources.Length; ++i)
        {
            SpecialResourceSerializable specialResource = specialResources[i];
            int actualResourceQuantity = GFFResourcesManager.Instance.GetResource(specialResource.type);

            UpdateSpecialResource(specialResource.resourceLabel, actualResourceQuantity);
            // Only the label is refreshed here. The linked objects start hidden until
            // EnableSpecificResources shows them.
            specialResource.gameObjectToActivate.SetActive(false);
        }

        // Update Season Resources
        for (int i = 0; i < seasonResources.Length; ++i)
        {
            SpecialResourceSerializable specialResource = seasonResources[i];
            int actualResourceQuantity = GFFResourcesManager.Instance.GetResource(specialResource.type);

            UpdateSpecialResource(specialResource.resourceLabel, actualResourceQuantity);
            specialResource.gameObjectToActivate.SetActive(false);
        }

        // Cleared only after every replay above, so later changes may play gain feedback.
        firstTime = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (GFFResourcesManager.Instance != null)
        {
            // Lets a later Init subscribe again after the handler is removed.
            feedbackRegistered = false;
            GFFResourcesManager.Instance.OnResourcesModified -= HandleOnResourcesModified;
        }
    }
    #endregion

    #region Resources

    void ToggleResourcesBarIfNeeded(ResourceTypes _resource, GameObject _resourceUIParent)
    {
        bool isUnlocked = GameFSM.gameData.IsResourceUnlocked(_resource);
        
        // Visibility simply mirrors the unlock state, so a locked resource stays hidden however
        // often it is refreshed.
        if (!isUnlocked)
        {
            _resourceUIParent.SetActive(false);
            return;
        }
        
        _resourceUIParent.SetActive(true);
    }

    /// <summary>
    /// Shows the resources manager's current quantities on the common bars.
    /// </summary>
    public void RefreshBars()
    {
        for (int i = 0; i < commonResources.Length; ++i)
        {
            CommonResourceSerializable resourceCommon = commonResources[i];
            HandleOnResourcesModified(resourceCommon.type, 0, GFFResourcesManager.Instance.GetResource(resourceCommon.type), null);
        }
    }

    public void RestoreResources()
    {
        for (int i = 0; i < commonResources.Length; i++)
        {
            CommonResourceSerializable item = commonResources[i];
            // Common bars return to unlock-based visibility, while every special and season object
            // below is hidden.
            ToggleResourcesBarIfNeeded(item.type, item.resourceBar.gameObject);
        }

        for (int i = 0; i < specialResources.Length; i++)
        {
            SpecialResourceSerializable item = specialResources[i];
            item.gameObjectToActivate.SetActive(false);
        }

        for (int i = 0; i < seasonResources.Length; i++)
        {
            SpecialResourceSerializable item = seasonResources[i];
            item.gameObjectToActivate.SetActive(false);
        }
    }
    
    //only enabled these resource types in any situation
    public void EnableSpecificResources(params ResourceTypes[] _resourceTypesToEnable)
    {
        //common Resources
        for (int i = 0; i < commonResources.Length; i++)
        {
            // A listed type is shown only if unlocked, and an unlisted one is always hidden. For
            // example, EnableSpecificResources(GOLD) hides every other common bar and shows gold
            // only when gold is unlocked.
            CommonResourceSerializable item = commonResources[i];
            bool toggleResourceType = false;

            for (int j = 0; j < _resourceTypesToEnable.Length; j++)
            {
                ResourceTypes resource = _resourceTypesToEnable[j];
                
                if (item.type == resource)
                {
                    ToggleResourcesBarIfNeeded(item.type, item.resourceBar.gameObject);
                    toggleResourceType = true;
                    break;
                }
            }

            // Also reached when no types are passed, so an empty call hides every common bar.
            if (!toggleResourceType)
                item.resourceBar.gameObject.SetActive(false);
        }


        //special resources
        for (int i = 0; i < specialResources.Length; i++)
        {
            SpecialResourceSerializable item = specialResources[i];
            bool toggleResourceType = false;

            for (int j = 0; j < _resourceTypesToEnable.Length; j++)
            {
                ResourceTypes resource = _resourceTypesToEnable[j];

                if (item.type == resource)
                {
                    ToggleResourcesBarIfNeeded(item.type, item.gameObjectToActivate);
                    toggleResourceType = true;
                    break;
                }
            }

            if (!toggleResourceType)
                item.gameObjectToActivate.SetActive(false);
        }


        //season Resources
        for (int i = 0; i < seasonResources.Length; i++)
        {
            SpecialResourceSerializable item = seasonResources[i];
            bool enableGameobject = false;

            for (int j = 0; j < _resourceTypesToEnable.Length; j++)
            {
                ResourceTypes resource = _resourceTypesToEnable[j];

                if (item.type != resource)
                    continue;

                // Unlike common and special entries, a listed season object is shown without
                // checking the unlock state.
                item.gameObjectToActivate.SetActive(true);
                enableGameobject = true;
                break;
            }

            if (!enableGameobject)
                item.gameObjectToActivate.SetActive(false);
        }
    }

    protected virtual void OnEnable()
    {
        if (AchievementsManager.Instance != null)
        {
            AchievementsManager.Instance.AchievementUnlockedEvent += HandleOnUnlockedAchievement;
        }
    }

    protected virtual void OnDisable()
    {
        if (GFFResourcesManager.Instance != null)
        {
            feedbackRegistered = false;
            // OnEnable re-adds only the achievement handler, so resource updates stay off until
            // Init runs again.
            GFFResourcesManager.Instance.OnResourcesModified -= HandleOnResourcesModified;
        }

        for (int i = 0; i < m_objectsToDestroyOnExit.Count; i++) {
            if (m_objectsToDestroyOnExit [i] != null) {
                // The short delay lets a closing popup run briefly before removal. Null entries
                // are skipped because listed objects may already be gone.
                GameObject.Destroy (m_objectsToDestroyOnExit [i], 0.125f);
            }
        }

        if (AchievementsManager.Instance != null) {
            AchievementsManager.Instance.AchievementUnlockedEvent -= HandleOnUnlockedAchievement;
        }
    }

    public void HandleOnResourcesModified(ResourceTypes _type, int _lastQuantity, int _newQuantity, Transform _source)
    {
        GFFResourcesBar resourceBar = null;
        // Types without a case leave resourceBar null and take the label path below.
        switch (_type)
        {
            case ResourceTypes.WOOD:
                resourceBar = woodBar;
                break;
            case ResourceTypes.GOLD:
                resourceBar = goldBar;
                break;
            case ResourceTypes.STONE:
                resourceBar = stoneBar;
                break;
            case ResourceTypes.IRON:
                resourceBar = ironBar;
                break;
            case ResourceTypes.HARD_COIN:
                resourceBar = hardBar;
                break;
            default:
                break;
        }

        if (resourceBar == null)
        {
            int i = 0;
            // Only the first special entry and the first season entry with a matching type are
            // updated. A type may appear in both lists and then updates both labels.
            for (; i < specialResources.Length; i++)
            {
                SpecialResourceSerializable specialRes = specialResources[i];

                if (specialRes.type != _type)
                    continue;

                UpdateSpecialResource(specialRes.resourceLabel, _newQuantity);
                break;
            }

            for (int j = 0; j < seasonResources.Length; j++)
            {
                var temp = seasonResources[j];

                if (temp.type != _type)
                    continue;

                UpdateSpecialResource(temp.resourceLabel, _newQuantity);
                break;
            }
        }
        else
        {
            // Feedback plays only for increases after the first Init. Losses and equal values go
            // straight to ManualUpdate.
            if (_newQuantity > _lastQuantity && !firstTime)
            {
                int resourceGained = _newQuantity - _lastQuantity;
                if (_source != null)
                {
                    // The floating text comes from the pool registered in Awake. It goes under
                    // child 1, the FLOATING_FRONT layer, so the CanvasLayer order matters here.
                    FloatingText floatingText = PoolManager.Get<FloatingText>(floatingTextPrefab.gameObject, Vector3.zero);
                    floatingText.transform.SetParent(transform.GetChild(1), false);
                    // For example, a change from 100 to 1600 shows the gain 1500 formatted with
                    // group separators by the current culture, such as "1,500", tinted with the
                    // resource icon's color.
                    floatingText.Setup(resourceGained.ToString("n0"), GFFResourcesManager.Instance.GetResourceIcon(_type).color);
                    floatingText.Open(_source);
                    m_objectsToDestroyOnExit.Add(floatingText.gameObject);

                    // Particles fly from the source to the bar icon. The last argument tells the
                    // particle system whether the source is a UI element or a world transform.
                    particlesFeedback.Launch(
                       _type, _source.position,
                       resourceBar.icon.transform,
                       resourceGained,
                       _source is RectTransform
                    );
                }
                else
                {
                    // A gain with no source, such as the replays from Init and RefreshBars,
                    // updates the bar immediately with no animation.
                    resourceBar.ManualUpdate(_newQuantity, firstTime);
                }
            }
            else
            {
                resourceBar.ManualUpdate(_newQuantity, firstTime);
            }

            // Runs after every bar update, so a refresh also re-applies unlock visibility and can
            // undo a hide made by EnableSpecificResources.
            ToggleResourcesBarIfNeeded(_type, resourceBar.gameObject);
        }
    }

    /// <summary>
    /// Changes a Rect's coordinate system.
    /// </summary>
    /// <param name="transform">Transform whose rect will be converted to screen space.</param>
    /// <returns>The transformed rectangle.</returns>
    private static Rect RectTransformToScreenSpace(RectTransform transform)
    {
        // Size is multiplied by the lossy scale to get on-screen pixels.
        Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        float x = transform.position.x + transform.anchoredPosition.x;
        // Flips y because screen rects start at the top. With a screen height of 1080, position.y
        // 200 and anchored y 0, y is 880.
        float y = Screen.height - transform.position.y - transform.anchoredPosition.y;
        return new Rect(x, y, size.x, size.y);
    }

    private void HandleOnUnlockedAchievement(AchievementMission _mission) {
        // Reuses the single instance created in Awake, passing this HUD's transform.
        achievementUnlockedPrefab.Initialize (transform);
    }

    private void UpdateResource(GFFResourcesBar _resourceBar, int _quantity, float _progress)
    {
        // A missing bar is ignored. Only the quantity reaches ManualUpdate.
        if (_resourceBar == null)
            return;

        _resourceBar.ManualUpdate(_quantity);
    }

    private void UpdateSpecialResource(Text _resourceLable, int _quantity)
    {
        // A quantity of 3 displays as "x3".
        _resourceLable.text = string.Format("x{0}", _quantity);
    }
    #endregion

    #region Canvas Management
    /// <summary>
    /// The HUD's layers, in the order of its children: floating icons behind and in front, then
    /// windows, then the chat on top.
    /// </summary>
    public enum CanvasLayer
    {
        FLOATING_BACK,
        FLOATING_FRONT,
        WINDOWS,
        CHAT
    }

    public void ToggleCanvasLayer(CanvasLayer _layer, bool _toggle)
    {
        // The enum value is used as a child index, so the children must stay in the enum's order
        // or the wrong layer toggles.
        Transform layer = transform.GetChild((int)_layer);
        layer.gameObject.SetActive(_toggle);
    }
    #endregion

    #region Outgoing Events

    private void OpenBuyDiamondsWindow(GameObject _source)
    {
        // The shop button does nothing while a tutorial runs.
        if (GameFSM.Instance.IsTutorialActive())
            return;

        ShopManager.Instance.OpenShopWindows(ShopOpenModes.REGULAR, "CityHudButton");
    }

    #endregion

    public T CreateChild<T>(T _prefab, CanvasLayer _canvas, bool _prefabActive = true) where T : MonoBehaviour
    {
        T t = UnityEngine.Object.Instantiate<T>(_prefab);
        // Passing false keeps the prefab's local layout, not its world position, under the layer.
        t.transform.SetParent(transform.GetChild((int)_canvas), false);
        return t;
    }

    public T CreateChild<T>(T _prefab, Transform _parent, bool _prefabActive = true) where T : MonoBehaviour
    {
        // Parents at instantiation to the given transform, bypassing the canvas layers.
        T t = UnityEngine.Object.Instantiate<T>(_prefab, _parent);
        return t;
    }

    public void RegisterDestroyOnExit(GameObject targetObject){
        // Objects added here are destroyed shortly after the HUD is disabled, unless they are
        // removed with DeregisterDestroyOnExit first.
        m_objectsToDestroyOnExit.Add (targetObject);
    }

    public void DeregisterDestroyOnExit(GameObject targetObject){
        m_objectsToDestroyOnExit.Remove (targetObject);
    }
}
