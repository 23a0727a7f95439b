using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// An object that can be used in a List-Based view.
/// 
/// This object was designed to handle all of its item's behaviors (such as displaying an Index value, changing states when Expanded, etc)
/// while allowing simple customization and extensibility, in order to pair this with your pre-existing project should require minimal adjustments in logic.
/// 
/// The main goal of this object is to be tool usable by both Programmers and User-Interface/UX Designers.
/// </summary>
public partial class UIScrollerItem : UIBehaviour, IItemEventListener, ICloneAndDeprecate
{

    #region Variables
    // Everything marked as SerializeField and HideInInspector will be picked up in the Inspector by the custom editor, and thus will be serialized
    // by prefabs. The values will therefore be carried onto any clones! Say how many times you've used a prefab version of UIScrollerItem and
    // couldn't understand why your object expanded 1000px every time.
    // Either way, they are still SerializeField(s) since there won't be a lot of instances when items are spawned AND removed regularly, and that field
    // data will be thrown away. Either way the benefits outweigh the costs in just clearing these fields out manually, and thus keeping parsing speed.

    /// <summary>
    /// The Text used to display data visually.
    /// </summary>
    [SerializeField] [HideInInspector]
    protected Text m_itemText;
    public Text ItemText
    {
        get { return m_itemText; }
    }

    /// <summary>
    /// The format used to display the Index Value. Use {0} to indicate where in the string the value will be inserted.
    /// 
    /// <example> Example: "Item: {0}".
    /// 
    /// This will then display as "Item: 1", "Item: 2", "Item: 3", etc, on their respective instances.
    /// </example>
    /// </summary>
    [SerializeField] [HideInInspector]
    private string m_itemTextFormat;
    public string ItemTextFormat
    {
        get { return m_itemTextFormat; }
        set { m_itemTextFormat = value; }
    }

    // Expansion Settings

    /// <summary>
    /// Whether or not this item will expand by itself, by explicit change in height and width.
    /// </summary>
    [HideInInspector] [SerializeField]
    private bool m_useProceduralExpansion;
    public bool UseProceduralExpansion
    {
        get { return m_useProceduralExpansion; }
    }

    /// <summary>
    /// Whether or not this item will attempt to use an Animator to display transition information when Expanded.
    /// </summary>
    [HideInInspector] [SerializeField]
    private bool m_useAnimator;
    public bool UseAnimator
    {
        get { return m_useAnimator; }
    }

    [SerializeField] [HideInInspector]
    private float m_expansionDeltaX;

    [HideInInspector] [SerializeField]
    private float m_expansionDeltaY;

    [SerializeField] [HideInInspector]
    private float m_expansionTime;
    public float ExpansionTime
    {
        get { return m_expansionTime; }
    }

    [HideInInspector] [SerializeField]
    private CurveUtils.CurveType m_expansionCurve;

    // Selection Settings

    /// <summary>
    /// Whether or not this item will display procedural selection information when Selected.
    /// </summary>
    [SerializeField] [HideInInspector]
    private bool m_useProceduralSelection;

    /// <summary>
    /// Procedural Selection for <c>UIScrollerItem</c> simulates a glow around the bounds of the object
    /// that can be turned on and off depending on whether it's selected or not.
    /// 
    /// To use, first setup a panel or image that should be shown when Selected. Put it as a child
    /// of this particular <c>UIScrollerItem</c>, and hook it up's reference to the Inspector under the reference named
    /// "Selection Glow". The glow should also have the <c>Graphic Raycaster</c> set to NONE (None) in the <c>Canvas</c> it is attached to,
    /// so it doesn't mess around with clicks.
    /// 
    /// Finally enable the "Use Procedural Selection" field in the Inspector once you've hooked up the reference.
    /// </summary>
    [HideInInspector] [SerializeField]
    protected Graphic m_selectionGlow;

    [HideInInspector] [SerializeField]
    private bool m_allowDeselection;

    private RectTransform m_rectTransform;
    public RectTransform RectTransform
    {
        get
        {
            // The lookup is cached only once a RectTransform is found. Until then, every access
            // retries GetComponent.
            if (!m_hasRectTransform)
            {
                m_rectTransform = GetComponent<RectTransform>();
                m_hasRectTransform = m_rectTransform != null;
            }
            return m_rectTransform;
        }
    }
    private bool m_hasRectTransform;

    private bool m_ignoreCallback;

    private bool m_hasDimensionsCallback;
    private bool m_hasExpandCallback;
    private bool m_hasSelectCallback;

    protected bool m_isExpanded;
    protected bool m_isSelected;
    public bool IsSelected
    {
        get { return m_isSelected; }
    }

    private bool m_hasAnim;

    private bool m_hasText;

    private bool m_isSetup;

    /// <summary>
    /// The index of this object:
    /// This is used to let the UIScroller controlling it know where in the list of items it belongs. It's unique per instance
    /// and should fall between <c>[ 0 , itemsInScroller - 1]</c>
    /// 
    /// The index is also recalculated when changing pages.
    /// </summary>
    private int m_index;
    public int Index
    {
        set
        {
            // Suppresses the dimensions callback while OnIndexChanged resizes the item. m_index is
            // assigned only after the flag is cleared, so OnIndexChanged still sees the old Index.
            m_ignoreCallback = true;
            OnIndexChanged(value);

            m_ignoreCallback = false;
            m_index = value;
        }
        get { return m_index; }
    }

    private Action<UIScrollerItem> m_dimensionsCallback;

    private Action<UIScrollerItem> m_expandCallback;

    private Action<int> m_selectCallback;

    private Vector2 m_sizeDelta;

    private IEnumerator m_expansionCoroutine;

    /// <summary>
    /// The expansion status of this item. <b>If manually changing this external to the <c>Expand()</c> method,
    /// it is intended that the item will <i>not</i> visually expand.</b>
    /// 
    /// Similarly, this will be changed by implicitly calling <c>Expand()</c> externally,
    /// so a manual change is only needed if working automated expansion animations.
    /// </summary>
    protected float m_currentExpansion;

    /// <summary>
    /// Information variable for UIS tools to use for segregating items right after creation. Not used beyond this purpose.
    /// </summary>
    [HideInInspector] [SerializeField]
    private bool m_justAdded;
    public bool WasJustAdded
    {
        get { return m_justAdded; }
        set { m_justAdded = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Manually Toggles this item between being Expanded and Non-Expanded.
    /// </summary>
    public void ToggleExpanded()
    {
        Expand(!m_isExpanded);
    }

    /// <summary>
    /// Toggles the Selection of this item between true and false.
    /// 
    /// Calling this is valid even if Selection is disabled.
    /// </summary>
    public void ToggleSelected()
    {
        // When deselection is not allowed, a selected item stays selected on toggle.
        if (m_allowDeselection || !m_isSelected)
            Select(!m_isSelected);
    }

    /// <summary>
    /// Set a callback to be invoked when the RectTransform of this object changes its Size value (width and height).
    /// 
    /// By default, and for ease of internal use, any external callbacks will never be invoked while the Index of this item is being changed.
    /// 
    /// <list type="bullet">
    ///     <item>If you want to work with this instance of the members of this object in scripts, note that the instance will not change, and will be persistent (except in cloning).</item>
    ///     <item>The callbacks are automatically cleared out once the object is destroyed.</item>
    /// </list>
    /// </summary>
    /// <param name="callback">The callback to be invoked. This method should return void.</param>
    public void SetDimensionChangedCallback(Action<UIScrollerItem> callback)
    {
        m_dimensionsCallback = callback;
        m_hasDimensionsCallback = (callback != null);
    }

    /// <summary>
    /// Sets a callback to be invoked when this item is Expanded.
    /// 
    /// By default, and for ease of internal use, the callback this very likely someone is trying to set up to fix item position,
    /// so the <b>callback will be invoked (if it exists) even when being setup</b>, or when a new item is supposed to be exanded as well.
    /// 
    /// Otherwise the same notes as in <c>SetDimensionChangedCallback()</c> apply.
    /// </summary>
    /// <param name="callback">The callback to invoke.</param>
    public void SetExpandCallback(Action<UIScrollerItem> callback)
    {
        m_expandCallback = callback;
        m_hasExpandCallback = (callback != null);
    }

    /// <summary>
    /// Sets a callback to be invoked when this item is selected.
    /// 
    /// By default, and for ease of internal use, the callback will only be invoked when a manual user selection
    /// happens through either an actual Raycast, or manually calling <c>Select()</c>, in the latter case being when <b>fromScrollRect</b> is false.
    /// 
    /// Otherwise the same notes as in <c>SetExpandCallback()</c> apply.
    /// </summary>
    /// <param name="callback">The callback to invoke. It should include an Integer that will be forwarded the <c>Index</c> value.</param>
    public void SetSelectCallback(Action<int> callback)
    {
        m_selectCallback = callback;
        m_hasSelectCallback = (callback != null);
    }

    protected override void Awake()
    {
        // Pooled items may already have been set up manually, so Setup runs only once here.
        if (!m_isSetup)
            Setup();
        
        // Brings the glow in line with the stored selection state. This relies on Setup having
        // turned procedural selection off when no glow is assigned.
        if (m_useProceduralSelection)
            m_selectionGlow.enabled = m_isSelected;

        base.Awake();
    }
    
    /// <summary>
    /// Sets up the values for this object to work internally. Should be called before use.
    /// 
    /// Not to be confused with Awake, as this will only be called manually for pooled objects and on awake sequences otherwise.
    /// 
    /// Don't add initialization code here. Live Awake. Life's Awake. You're in it.
    /// </summary>
    public virtual void Setup()
    {
        m_isSetup = true;
        
        m_animManager = GetComponent<UIAnimatorManager>();
        m_hasAnim = m_animManager != null;

        m_hasText = m_itemText != null;

        // Procedural selection is turned off when no glow is assigned, so later code can use
        // m_selectionGlow without a null check.
        if (m_useProceduralSelection && m_selectionGlow == null)
            m_useProceduralSelection = false;
    }

    #endregion

    #region Virtual Methods

    protected override void OnRectTransformDimensionsChange()
    {
        // External callbacks are skipped while the index is being changed.
        if (m_hasDimensionsCallback && !m_ignoreCallback)
            m_dimensionsCallback(this);

        base.OnRectTransformDimensionsChange();
    }

    protected override void OnDestroy()
    {
        // Drops the callbacks and their flags, so no callback can fire after destruction.
        m_dimensionsCallback = null;
        m_expandCallback = null;
        m_selectCallback = null;
        
        m_hasDimensionsCallback = false;
        m_hasExpandCallback = false;
        m_hasSelectCallback = false;

        base.OnDestroy();
    }

    /// <summary>
    /// Called when this scroller item's Index Value has changed.
    /// 
    /// Recommended that this value is <b>not</b> used for any sort of Array or List indexing logic, as this value will change as the items in the source list are spawned or removed
    /// on the fly, or when the user moves between pages of items.
    /// </summary>
    /// <param name="index">The Index value to change to.</param>
    protected virtual void OnIndexChanged(int index)
    {
        // Index may be set before Awake, for example on pooled items, so the cached flags are
        // filled in here first.
        if (!m_isSetup)
            Setup();

        if (m_hasText)
        {
            // Without a format, the raw zero-based index is shown. With a format, the value is
            // one-based: index 0 with "Item: {0}" shows "Item: 1".
            if (string.IsNullOrEmpty(m_itemTextFormat))
                m_itemText.text = index.ToString();
            else
                m_itemText.text = string.Format(m_itemTextFormat, index + 1);
        }

        // Captures the current size as the un-expanded baseline. Both the expansion target
        // (baseline plus the deltas) and the contraction target are measured from this value, so
        // a procedurally expanded item keeps its existing baseline for the collapse below.
        if (!m_isExpanded || !m_useProceduralExpansion)
            m_sizeDelta = new Vector2(RectTransform.sizeDelta.x, RectTransform.sizeDelta.y);

        if (m_isExpanded)
        {
            // A re-indexed item always starts collapsed. The toggle runs while m_ignoreCallback is
            // set, so size changes from the collapse do not reach the dimensions callback.
            ToggleExpanded();

            // Skips the transition so a recycled item shows its normal state straight away instead
            // of animating out of its previous state.
            if (m_hasAnim)
                m_animManager.FastForward("Normal");
        }
    }

    /// <summary>
    /// Manually animates the item expanding or contracting in sizes.
    /// 
    /// If an Animator is used, its animation states are triggered alongside any procedural transitions.
    /// </summary>
    /// <param name="isExpanded">The expanded state of the item.</param>
    public virtual void Expand(bool isExpanded = true)
    {
        // Repeated calls with the same state do nothing. This keeps callbacks and triggers from
        // firing twice.
        if (isExpanded == m_isExpanded)
            return;

        m_isExpanded = isExpanded;

        // The expand callback fires only on expanding, and it fires before any resizing starts.
        if (isExpanded && m_hasExpandCallback)
            m_expandCallback(this);

        if (m_useProceduralExpansion)
        {
            // A running transition is stopped first, so two coroutines never write sizeDelta at
            // once. The new one continues from the current m_currentExpansion.
            if (m_expansionCoroutine != null)
            {
                StopCoroutine(m_expansionCoroutine);
                m_expansionCoroutine = null;
            }

            if (m_isExpanded)
            {
                // With a time of zero or less, the size jumps straight to its end value.
                // m_currentExpansion is not updated on this path.
                if (m_expansionTime <= 0f)
                    RectTransform.sizeDelta = new Vector2(m_sizeDelta.x + m_expansionDeltaX, m_sizeDelta.y + m_expansionDeltaY);
                else
                    m_expansionCoroutine = ExpansionCoroutine(1f);
            }
            else
            {
                if (m_expansionTime <= 0f)
                    RectTransform.sizeDelta = new Vector2(m_sizeDelta.x, m_sizeDelta.y);
                else
                    m_expansionCoroutine = ExpansionCoroutine(0f);
            }

            if (m_expansionCoroutine != null)
                StartCoroutine(m_expansionCoroutine);
        }

        if (m_useAnimator && m_hasAnim)
            m_animManager.SetTrigger(m_isExpanded ? "Expanded" : "Normal");
    }

    /// <summary>
    /// Manually Selects this object, given that the project is setup to use Selection.
    /// 
    /// <b>To use Selection in this object, a Selection Image property must be set in the Inspector.</b>
    /// </summary>
    /// <param name="isSelected">Whether or not the object is Selected.</param>
    /// <param name="fromScrollRect">Internal variable to allow procedural selection fading in Scrollable views. <b>Strongly discouraged from being used in any other instance.</b></param>
    public virtual void Select(bool isSelected = true, bool fromScrollRect = false)
    {
        // State, the callback and the glow change only on a real change. The animator below is
        // driven on every call.
        if (isSelected != m_isSelected)
        {
            m_isSelected = isSelected;

            // Selection changes coming from the scroll view do not notify the select callback.
            if (m_hasSelectCallback && !fromScrollRect)
                m_selectCallback(m_index);

            if (m_useProceduralSelection)
                m_selectionGlow.enabled = m_isSelected;
        }

        if (m_useAnimator && m_hasAnim)
        {
            // Changes from the scroll view jump straight to the end state. User changes play the
            // transition.
            if (fromScrollRect)
                m_animManager.FastForward(m_isSelected ? "Selected" : "Normal");
            else
                m_animManager.SetTrigger(m_isSelected ? "Selected" : "Normal");
        }
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Procedural transition between its un-Expanded state and its Expanded state.
    /// 
    /// Can be overriden with a should-be-final <c>yield break</c> to disable procedural transitions.
    /// </summary>
    protected virtual IEnumerator ExpansionCoroutine(float targetExpansion)
    {
        // Need to figure out how fast we want to get to our target position
        // on our timetable.
        float direction = Mathf.Sign(targetExpansion - m_currentExpansion);

        // Need to quit after we hit the target in the case mapping the animation time to the procedural change doesn't work out.
        bool targetExpansionHit = false;

        // However we're still going to make sure it doesn't go on forever
        int safetyCheck = 0;

        // The loop can run for at most 10000 frames.
        while (direction != 0f && !targetExpansionHit && safetyCheck < 10000)
        {
            ++safetyCheck;

            // Current Expansion is used to allow external manipulation of the procedural expansion.
            // Which means the actual ratio of direction to expansion time, unscaled since it's UI,
            // coupled with how much time has passed.
            m_currentExpansion += direction * Time.unscaledDeltaTime / m_expansionTime;

            // Boundary Checks. We need to stop at some point.
            if (m_currentExpansion <= 0f)
            {
                m_currentExpansion = 0f;
                targetExpansionHit = true;
            }
            else if (m_currentExpansion >= 1f)
            {
                m_currentExpansion = 1f;
                targetExpansionHit = true;
            }

            // Now we set the width and height based on where our curve is currently at.
            float curveValue = CurveUtils.ApplyCurve(m_expansionCurve, m_currentExpansion);
            Vector2 deltaSizes = new Vector2(m_expansionDeltaX, m_expansionDeltaY);

            // Now we do our actual width and height
            RectTransform.sizeDelta = Vector2.Lerp(m_sizeDelta, m_sizeDelta + deltaSizes, curveValue);

            // The final frame writes the exact end size without yielding, so the loop exits right
            // after reaching the bound.
            if (!targetExpansionHit)
                yield return null;
        }

        // Yields one more frame after finishing.
        yield return null;
    }
    #endregion
}
