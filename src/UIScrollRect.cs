/*
 * Implements a recycling list scroller for a UI canvas, optionally looped: a fixed pool of item
 * copies cloned from a template stands in for ItemCount logical indexes. Items that leave the
 * viewport by more than the buffer are moved to the opposite end and given new indexes. Start runs
 * Setup, either at once or after the end of the frame; Setup sizes the template, lays out the
 * content RectTransform and instantiates the pool. Each frame Update runs drift, input, drag or
 * autoscroll, inertia and elastic pull, then wrapping when the content moved, then expansion and
 * edge bounds. Item positions are chained along m_itemList order, which RebuildScroller rebuilds
 * after every wrap or snap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// As a UIBehaviour it receives the canvas-hierarchy, rect-resize, disable and destroy hooks
/// overridden below; the scrolling itself runs from Update and only while playing.
/// </summary>
public class UIScrollRect : UIBehaviour
{
	/// <summary>
	/// The logical number of entries, which may exceed the pool. Setting it runs CheckItemCount at
	/// once, so pool items at list positions past the new count are hidden and short-content layout
	/// is redone; the pool itself is not resized.
	/// </summary>
	public int ItemCount { 
		get {
			return m_numberOfItems;
		}
		set {
			m_numberOfItems = value;
			CheckItemCount ();
		} 
	}
	/// <summary>
	/// Setting it runs CheckMask, which moves the content under the mask rect when true or back
	/// under the viewport when false, and toggles the mask component to match.
	/// </summary>
	public bool IsMasked {
		get {
			return m_isMasked;
		}
		set {
			m_isMasked = value;
			CheckMask ();
		}
	}
	/// <summary>
	/// The content RectTransform's GameObject: the object Drag moves and the parent of every pool
	/// item.
	/// </summary>
	public GameObject Content {
		get {
			return m_components.m_content.gameObject;
		}
	}
	/// <summary>
	/// Read only by InitTemplate and CreateItems during Setup, so a new template takes effect at
	/// the next setup, such as the one RebuildNextFrame runs after a viewport resize, and not on
	/// the current pool.
	/// </summary>
	public UIScrollerItem ItemTemplate {
		get {
			return m_itemTemplate;
		}
		set {
			m_itemTemplate = value;
		}
	}
	/// <summary>
	/// A new value forces Setup first so the pool exists, then selects the pool item that now holds
	/// that index, if one is drawn, and OnItemSelected deselects the others. m_selectedIndex takes
	/// the value only if that item then reports IsSelected; if no drawn item holds the index, the
	/// stored value stays as it was.
	/// </summary>
	public int SelectedIndex {
		get {
			return m_selectedIndex;
		}
		set {
			if (value != m_selectedIndex) {
				if (!m_isSetup) {
					Setup ();
				}
				for (int i = 0; i < m_itemCount; ++i) {
					if (m_itemList [i].Index == value) {
						m_itemList [i].Select (true, true);
						break;
					}
				}
				OnItemSelected (value);
			}
		}
	}
	/// <summary>
	/// Pool size: the number of instantiated item objects, not the logical ItemCount.
	/// </summary>
	public int ItemObjCount {
		get{ return m_itemCount; }
	}
	/// <summary>
	/// When nonzero, UpdateForces stops the content from moving below this anchored y while the
	/// scroll speed is negative; zero turns the check off.
	/// </summary>
	public float TopBound {
		get { return m_topBound; }
		set { m_topBound = value; }
	}
	/// <summary>
	/// Index of the first item in list order. In a looped scroller after a wrap this can exceed
	/// MaxIndexDrawn: with 10 entries the list may hold 8, 9, 0, 1, which gives 8 here and 1 there.
	/// </summary>
	public int MinIndexDrawn {
		get {
			return m_itemList [0].Index;
		}
	}
	public int MaxIndexDrawn {
		get {
			return m_itemList [m_itemCount - 1].Index;
		}
	}
	public bool IsDragging {
		get {
			return m_isDragging;
		}
	}

	/// <summary>
	/// Applied by ApplyItemScaling: KeepAspectRatio multiplies both sizeDelta axes by the same
	/// factor, BreakAspectRatio only the scroll axis, and Scale sets a uniform localScale instead.
	/// </summary>
	public enum ItemScalingMode
	{
		None,
		KeepAspectRatio,
		BreakAspectRatio,
		Scale
	}

	public enum ScrollerType
	{
		Horizontal,
		Vertical
	}

	/// <summary>
	/// Where short content sits in the viewport; CheckItemCount reads it only when
	/// m_useShortBehaviour finds fewer entries than pool items.
	/// </summary>
	public enum ShortAlignment
	{
		LeftOrTop,
		Middle,
		RightOrBottom
	}

	/// <summary>
	/// Scene references: the viewport's rect gives the visible size and the edges, the content is
	/// what moves and holds the items, and the mask rect is the other parent CheckMask can use.
	/// </summary>
	[Serializable]
	public class ScrollerComponentsBlock
	{
		public RectTransform m_viewport;
		public RectTransform m_maskRect;
		public RectTransform m_content;
	}

	/// <summary>
	/// Tuning values read by the per-frame update; a Range attribute limits a field in the
	/// Inspector only, not in the code.
	/// </summary>
	[Serializable]
	public class ScrollerAdvancedBlock
	{
		[Tooltip( "This is the number of items drawn outside of the scroll rect on either side. Increasing this number makes the scroller more expensive to draw but gives you more frames to dynamically load content before an item becomes visible. NOTE: You may also want to set a higher item padding if you are using dynamically resized items")]
		[Range(1, 10)]
		public int m_itemBuffer;
		[Tooltip( "Once the scroller has been dragged this distance the content canvas group will stop blocking raycasts. This is in order to prevent users from accidentally activating buttons when they try to scroll. Buttons become enabled again when the scroller is released.")]
		[Range(1f, 250f)]
		public float m_dragDisableThreshold;
		/// <summary>
		/// Unrestricted skips all edge handling in CheckBounds, Clamped snaps the content back to
		/// the edge, and Elastic lets it overshoot by up to m_elasticBuffer while m_elasticConstant
		/// times the overshoot is fed to UpdateForces as a pull back. Ignored for looped scrollers.
		/// </summary>
		public ScrollRect.MovementType m_movementType;
		public float m_elasticBuffer;
		public float m_elasticConstant;
		public bool m_inertia;
		/// <summary>
		/// Each inertia frame removes speed times this value divided by four, without letting the
		/// sign flip: 0.4 multiplies the speed by 0.9 per frame, so 1000 becomes 900, then 810.
		/// </summary>
		public float m_decelerationRate;
		public float m_scrollSensitivity;
		public float m_startPosition;
		public float m_scrollWheelSensitivity;
		public bool m_resetFocusOnEnable;
		[Tooltip("Enabling this flag will make the startup slightly slower but it can fix common issues caused by Content Size Fitters and other scripts that might change the dimensions of the scroll area on awake.")]
		public bool m_setupAtEndOfFrame;
		public bool m_allowMultipleExpaned;
		[Tooltip("This is the amount of time that the scroll rect will auto-scroll to ensure that an expanding item remains fully within the viewport.")]
		public float m_itemExpansionTime;
		public RectTransform m_overrideHitZone;
		public bool m_useShortBehaviour;
		public ShortAlignment m_shortAlignment;
		/// <summary>
		/// Applied once in Start through the SelectedIndex setter when zero or more; a negative
		/// value leaves nothing selected.
		/// </summary>
		public int m_selectedIndex;
		public AutoscrollBlock m_autoscroll;
		/// <summary>
		/// When nonzero, UpdateDrift sets the scroll speed to its negation each frame once
		/// m_driftDeadTime has passed since the last drag frame, so a positive value moves the
		/// content left or down. Only UpdateForces turns speed into movement, so drift also needs
		/// m_inertia.
		/// </summary>
		public float m_driftSpeed;
		public float m_driftDeadTime;
	}

	/// <summary>
	/// Tuning for the way UpdateAutoScroll steers toward a target focus.
	/// </summary>
	[Serializable]
	public class AutoscrollBlock
	{
		[Tooltip("This determines how quickly the scroller accelerates and moves towards the target. This forces decreases once we are \"Near\" to the target")]
		[Range(100f, 100000f)]
		public float m_autoscrollForce;
		[Range(10f, 400f)]
		[Tooltip("If we are less than this number of pixels away then we consider ourselves \"Near\" the target.")]
		public float m_autoscrollNearLimit;
		[Tooltip("If we are \"Near\" the target then this extra damping force is applied to the scroll speed.")]
		[Range(0.05f, 1f)]
		public float m_autoscrollNearDamping;
		[Tooltip("If an autoscroll target is this distance (or greater) from either end of the item buffer then the scroller will snap the focus to that point. Setting this value to zero disables the snapping.")]
		[Range(0, 400)]
		public int m_autoscrollTeleportThresh;
	}

	/// <summary>
	/// CanvasGroup on the content whose blocksRaycasts is turned off during long drags and
	/// autoscrolls, so items don't take clicks meant as scrolling. StopDrag, StartAutoScroll and
	/// StopAutoScroll use it without a null check, so the content is expected to carry one.
	/// </summary>
	private CanvasGroup m_contentGroup;

	#region Private Variables
	private bool m_isHorizontal;
	private bool m_isSetup;
	private bool m_hasGraphic;
	/// <summary>
	/// Set by Snap; while true CheckBounds treats the movement type as Clamped. StartDrag,
	/// StartAutoScroll and StopAutoScroll clear it.
	/// </summary>
	private bool m_isFocusMovement;
	/// <summary>
	/// Setup found the viewport 5 units or less along the scroll axis; this keeps
	/// OnRectTransformDimensionsChange active so a later resize can finish setup.
	/// </summary>
	private bool m_hasBadViewport;
	/// <summary>
	/// A rebuild was wanted while the component was inactive; OnCanvasHierarchyChanged acts on it
	/// once the component is enabled again.
	/// </summary>
	private bool m_rebuildOnAwake;
	private bool m_hasExpandingItem;
	private bool m_hasTargetItem;
	private bool m_isAutoScrolling;
	/// <summary>
	/// Set by CheckBounds each frame when an end item is held at an edge; UpdateAutoScroll reads
	/// the previous frame's values to stop at the ends.
	/// </summary>
	private bool m_hitMinBounds;
	private bool m_hitMaxBounds;
	private bool m_doesOverrideHitZone;
	/// <summary>
	/// Template size after ApplyItemScaling, used for pool sizing and for the wrap edges.
	/// </summary>
	private float m_itemWidth;
	private float m_itemHeight;
	/// <summary>
	/// Number of pool items the per-frame loops visit. InitTemplate sets it from the viewport;
	/// CheckItemCount resets it to the list length and may lower it to m_numberOfItems when short
	/// content turns out not to fit.
	/// </summary>
	private int m_itemCount;
	private bool m_isDragging;
	private float m_scrollSpeed;
	private Vector3 m_lastMousePosition;
	private List<UIScrollerItem> m_itemList;
	/// <summary>
	/// Index of the first list item after the last RebuildScroller; ResetToLastSafeIndex uses it
	/// when every item has been clipped.
	/// </summary>
	private int m_lastSafeIndex;
	/// <summary>
	/// Pull toward the edge in units per second. CheckBounds recomputes it each frame and
	/// UpdateForces adds it to the speed-based movement.
	/// </summary>
	private float m_elasticForce;
	private float m_totalDragDistance;
	/// <summary>
	/// Until this unscaled time UpdateForces applies no inertia movement, so a wheel step isn't
	/// followed by a glide; each wheel step sets it 0.1 seconds ahead.
	/// </summary>
	private float m_scrollWheelTimer;
	/// <summary>
	/// Viewport size along the scroll axis at the last Setup; a different size in
	/// OnRectTransformDimensionsChange triggers a rebuild.
	/// </summary>
	private float m_viewportSize;
	/// <summary>
	/// Scaling factors from ApplyItemScaling; they stay 1 when scaling is off, so the size
	/// multiplication there changes nothing.
	/// </summary>
	private float m_sizeDeltaX = 1f;
	private float m_sizeDeltaY = 1f;
	private float m_scale = 1f;
	private Graphic m_graphic;
	/// <summary>
	/// A single handle shared by SetupNextFrame and RebuildNextFrame, so starting either one stops
	/// the other. It is not cleared when a coroutine finishes.
	/// </summary>
	private IEnumerator m_coroutine;
	private UIScrollerItem m_expandingItem;
	private float m_expansionTimer;
	/// <summary>
	/// Target focus in item units; UpdateAutoScroll floors it to pick the target index.
	/// </summary>
	private float m_autoScrollTarget;
	private UIScrollerItem m_targetItem;
	/// <summary>
	/// -1 means no selection, and SetItemIndex then only writes indexes.
	/// </summary>
	private int m_selectedIndex = -1;
	/// <summary>
	/// Short content: all entries fit, Update skips the movement code and the fixed layout from
	/// CheckItemCount stays in place.
	/// </summary>
	private bool m_isShort;
	/// <summary>
	/// The template's anchored position with its scroll-axis part zeroed by InitTemplate; it is the
	/// first item's position and every item's cross-axis coordinate.
	/// </summary>
	private Vector2 m_anchoredPosition;
	private float m_topBound;
	private Canvas m_canvas;
	/// <summary>
	/// World units per screen pixel for the canvas camera, applied to every Translate of content or
	/// items.
	/// </summary>
	private float m_camFactor;
	/// <summary>
	/// Unscaled time after which drift may take over the scroll speed.
	/// </summary>
	private float m_nextDrift;
	#endregion

	#region Serialized Private Variables
	[SerializeField]
	private ScrollerType m_type;
	/// <summary>
	/// Looped scrollers wrap indexes past either end and skip the edge checks in CheckBounds.
	/// </summary>
	[SerializeField]
	private bool m_isLooped;
	[SerializeField]
	private bool m_isMasked;
	[SerializeField]
	private UIScrollerItem m_itemTemplate;
	/// <summary>
	/// Gap between neighbouring items along the scroll axis; it also enters the wrap edges and the
	/// pool size.
	/// </summary>
	[SerializeField]
	private float m_spacing;
	/// <summary>
	/// Offset of the first item from the content's leading edge, and the inset used by the edge
	/// checks and short layout.
	/// </summary>
	[SerializeField]
	private float m_padding;
	/// <summary>
	/// Logical entry count; valid indexes run from 0 to this minus one.
	/// </summary>
	[SerializeField]
	private int m_numberOfItems;
	[SerializeField]
	private ItemScalingMode m_itemScalingMode;
	/// <summary>
	/// How many items the viewport should show when scaling is on; outside 0.1 to 100 scaling is
	/// switched off.
	/// </summary>
	[SerializeField]
	private float m_scaleItemsToFit;
	/// <summary>
	/// ResetPosition snaps to this value minus one, so 1 means focus 0; Setup applies it only when
	/// it is above 1.
	/// </summary>
	[SerializeField]
	private float m_startingFocus;
	[SerializeField]
	private ScrollerComponentsBlock m_components;
	[SerializeField]
	private ScrollerAdvancedBlock m_advanced;
	#endregion 

	/// <summary>
	/// ValidateAndStart runs before base.Start. When m_setupAtEndOfFrame delays Setup, the
	/// SelectedIndex setter below forces Setup right away, and the Setup call from the later
	/// coroutine then returns early.
	/// </summary>
	protected override void Start()
	{
		// Validate 
		ValidateAndStart ();
		base.Start ();
		if (m_advanced.m_selectedIndex >= 0) {
			SelectedIndex = m_advanced.m_selectedIndex;
		}
	}

	void Update ()
	{
		if (Application.isPlaying) 
		{
			// Short content keeps the layout CheckItemCount gave it, so none of the movement code
			// runs.
			if (m_isSetup && !m_isShort) 
			{
				UpdateDrift ();
				if (m_isDragging && !GestureController.CanDrag) 
				{
					StopDrag ();
				}
				UpdateInput ();
				UpdateDrag ();
				UpdateForces ();
				if (m_components.m_content.hasChanged) 
				{
					// The flag is cleared before wrapping; content moves that CheckBounds makes
					// later this frame set it again and are handled on the next frame.
					m_components.m_content.hasChanged = false;
					CheckWrapping ();
				}
				if (m_hasExpandingItem && !m_isDragging) 
				{
					CheckExpandingItemBounds ();
				}
				// CheckBounds runs last so the edge flags it sets are the ones UpdateAutoScroll
				// reads on the next frame.
				CheckBounds ();
			}
		}
	}

	/// <summary>
	/// Clamps the target to valid indexes, so 25 with 20 entries becomes 19, then switches to
	/// autoscroll state; UpdateDrag then runs UpdateAutoScroll each frame, and new drags are
	/// ignored until it stops.
	/// </summary>
	public void AutoScroll (float focus)
	{
		if (focus < 0) 
		{
			focus = 0;
		} 
		else if (focus > m_numberOfItems - 1) 
		{
			focus = m_numberOfItems - 1;
		}
		m_autoScrollTarget = focus;
		StartAutoScroll ();
	}

	/// <summary>
	/// Maps to position times the entry count, minus one: 0.5 with 20 entries targets 9, and 0
	/// gives -1, which AutoScroll clamps to 0.
	/// </summary>
	public void AutoScrollNormalized(float position) {
		AutoScroll(position * m_numberOfItems - 1);
	}

	/// <summary>
	/// Jumps without animation: rebuilds the pool around an anchor index, then places the content
	/// so that index sits at the viewport centre, shifted by the fractional part. Setup is forced
	/// first because the pool must exist.
	/// </summary>
	public void Snap(float focus) 
	{
		if (!m_isSetup) 
		{
			Setup ();
		}
		float anchorOffset;
		// Clamped to 0 through count minus 0.5, so the floored anchor is at most the last index;
		// 4.25 gives anchor 4 and offset 0.25.
		if (focus < 0) 
		{
			focus = 0;
		}
		else if (focus > m_numberOfItems - 0.5f)
		{
			focus = m_numberOfItems - 0.5f;
		}
		int anchorIndex = Mathf.FloorToInt(focus);
		anchorOffset = focus - anchorIndex;
		// This list, holding pool item 0, becomes RebuildScroller's unclipped argument and then
		// m_itemList, so after the rebuild its first entry is the new leading item.
		List<UIScrollerItem> list = new List<UIScrollerItem> (); list.Add (m_itemList[0]);
		List<UIScrollerItem> backClipped = list;
		List<UIScrollerItem> unclipped = new List<UIScrollerItem> ();

		// Reset the anchor
		SetItemIndex (m_itemList[0], anchorIndex);
		m_itemList[0].RectTransform.anchoredPosition = m_anchoredPosition;

		// newHalfCount is floor((pool - 1) / 2): with 7 pool items, items 1 to 3 go into the local
		// unclipped list and items 4 to 6 into frontClipped.
		int newHalfCount = Mathf.FloorToInt ((m_itemCount - 1) * 0.5f);
		for (int j = 1; j < newHalfCount + 1; j++) 
		{
			unclipped.Add (m_itemList[j]);
		}
		int range = newHalfCount + 1;
		List<UIScrollerItem> frontClipped = new List<UIScrollerItem>();
		for(int i = range; i < m_itemCount; ++i) 
		{
			frontClipped.Add(m_itemList[i]);
		}

		// The arguments land in RebuildScroller's order (unclipped, backClipped, frontClipped):
		// items 4 to 6 are chained after the anchor with anchor+1 upward, and items 1 to 3 before
		// it with anchor-1 downward. Without looping, the rebuild moves items that would drop
		// below index 0 to the back.
		RebuildScroller(backClipped, frontClipped, unclipped);

		// Anchor 0 leaves the content at the template position with index 0 first, and focus
		// clamping stays off.
		if (anchorIndex == 0)
		{
			m_components.m_content.anchoredPosition = m_anchoredPosition; 
			return;
		}
		else 
		{
			float contentPosition;
			if (m_isHorizontal) 
			{
				// A viewport 800 wide with 100-wide items and offset 0.25 gives 400 - 100 * 0.75 =
				// 325, which puts the anchor item's centre 25 short of the viewport centre, a
				// quarter of the way toward the next item.
				float x = m_components.m_viewport.rect.width * 0.5f;
				contentPosition = x - backClipped [0].RectTransform.rect.width * (0.5f + anchorOffset);
				m_components.m_content.anchoredPosition = new Vector2 (contentPosition, m_anchoredPosition.y);
			}
			else 
			{
				// Vertical mirrors this with y measured downward from the top, so the viewport
				// centre is at minus half the height.
				float y = -m_components.m_viewport.rect.height * 0.5f;
				contentPosition = y + backClipped [0].RectTransform.rect.height * (0.5f + anchorOffset);
				m_components.m_content.anchoredPosition = new Vector2 (m_anchoredPosition.x, contentPosition); 
			}
		}
		// From here CheckBounds clamps the ends whatever m_movementType says, until StartDrag or
		// an autoscroll clears the flag.
		m_isFocusMovement = true;
	}

	/// <summary>
	/// Same mapping as AutoScrollNormalized: 1 with 20 entries snaps to 19.
	/// </summary>
	public void SnapNormalized(float position) {
		Snap(position * m_numberOfItems - 1);
	}

	public void ResetPosition() 
	{
		Snap (m_startingFocus - 1);
	}

	/// <summary>
	/// Only replaces the references; nothing is laid out again until Setup or CheckMask reads them.
	/// </summary>
	public void SetComponents(ScrollerComponentsBlock components) 
	{
		m_components = components;
	}

	/// <summary>
	/// Passes each drawn item's own index back through SetItemIndex, which reassigns Index and
	/// reapplies the selected state; does nothing before Setup.
	/// </summary>
	public void RefreshContent() 
	{
		if (m_isSetup)
		{
			for(int i = 0; i < m_itemCount; i++) 
			{
				SetItemIndex(m_itemList[i], m_itemList[i].Index);
			}
		}
	}

	/// <summary>
	/// Reflows every item after the first from the first item's current size, as if its dimensions
	/// had just changed.
	/// </summary>
	public void PokeFirstItem()
	{
		if (m_itemList != null && m_itemList.Count > 0)
		{
			OnItemDimensionsChanged(m_itemList[0]);	
		}	
	}

	/// <summary>
	/// Unlike the ItemCount setter this skips CheckItemCount, so visibility and short layout are
	/// not refreshed until something else calls it.
	/// </summary>
	public void SetNumberOfItems(int _numberOfItems) {
		m_numberOfItems = _numberOfItems; 
	}

	#region Inherited Behaviours
	protected override void OnCanvasHierarchyChanged()
	{
		// Acts only while playing and once a Graphic has been found; if the Graphic is gone and no
		// other is found, m_hasGraphic turns false and later calls skip all of this.
		if (Application.isPlaying && m_hasGraphic) 
		{
			if (m_graphic == null) 
			{
				m_graphic = GetComponentInChildren<Graphic> ();
				m_hasGraphic = m_graphic != null;
				if (!m_hasGraphic) 
				{
					base.OnCanvasHierarchyChanged ();
					return;
				}
			}
			// The component follows its canvas: it is disabled when the canvas is, which stops
			// Update and ends any drag below.
			if(m_graphic.isActiveAndEnabled)
			{
				enabled = m_graphic.canvas.enabled;
			}
			if (enabled) 
			{
				// A rebuild postponed while inactive goes through OnRectTransformDimensionsChange,
				// which rebuilds only if the viewport size really differs.
				if (m_rebuildOnAwake) 
				{
					m_rebuildOnAwake = false;
					OnRectTransformDimensionsChange ();
				}
			} 
			else 
			{
				StopDrag ();
			}
			if (m_isSetup && enabled) 
			{
				if (m_advanced.m_resetFocusOnEnable) 
				{
					ResetPosition ();
				}
			}
			RefreshContent ();
		}
		base.OnCanvasHierarchyChanged ();
	}

	protected override void OnRectTransformDimensionsChange()
	{
		Rect rect;
		float viewportSize;
		// If the viewport was resized then delay a rebuild
		if (m_isSetup || m_hasBadViewport) 
		{
			if (m_isHorizontal) 
			{
				rect = m_components.m_viewport.rect;
				viewportSize = rect.width;
			} 
			else 
			{
				rect = m_components.m_viewport.rect;
				viewportSize = rect.height; 
			}
			if (viewportSize != m_viewportSize) 
			{
				// The rebuild waits for the end of the frame so layout can settle, and a pending
				// setup or rebuild coroutine is stopped first so only one runs.
				if (isActiveAndEnabled) 
				{
					if (m_coroutine != null) 
					{
						StopCoroutine (m_coroutine);
					}
					m_coroutine = RebuildNextFrame ();
					StartCoroutine (m_coroutine);
				}
				else 
				{
					// Coroutines can't start on an inactive object, so the rebuild is left to
					// OnCanvasHierarchyChanged.
					m_rebuildOnAwake = true;
				}
			}
		}
		base.OnRectTransformDimensionsChange ();
	}

	protected override void OnDisable()
	{
		// Unity stops coroutines on disable, so a stored handle marks a rebuild as pending. The
		// handle is kept after a coroutine finishes, so this also happens after a completed setup;
		// the later check still compares viewport sizes before rebuilding.
		if (!m_rebuildOnAwake && m_coroutine != null) 
		{
			m_rebuildOnAwake = true;
			StopCoroutine (m_coroutine);
		}
		base.OnDisable ();
	}

	protected override void OnDestroy()
	{
		// Drops item and target references and empties the pool list; the item GameObjects are not
		// destroyed here.
		m_expandingItem = null;
		m_targetItem = null;
		m_hasExpandingItem = false;
		m_hasTargetItem = false;
		if (m_itemList != null) 
		{
			m_itemList.Clear ();
		}
		base.OnDestroy ();
	}
	#endregion

	#region Private Methods
	// If an item is assigned the same index as our selected index then it is selected. This method ensures that only one item is selected at a time.
	private void SetItemIndex(UIScrollerItem item, int index) 
	{
		item.Index = index;
		// With no selection (-1) only the index is written, and item selection states are left as
		// they are.
		if (m_selectedIndex >= 0) 
		{
			if (index == m_selectedIndex) 
			{
				item.Select (true, true);
			} 
			else if (item.IsSelected) 
			{
				item.Select (false, true);
			}
		}
	}

	private void ValidateAndStart() 
	{
		// Does nothing in edit mode, which leaves the scroller unset.
		if (!Application.isPlaying) 
		{
			return;
		}
		// A parent Canvas is required here; its camera is also used for the hit tests.
		Canvas canvas = GetComponentInParent<Canvas>();
		m_canvas = canvas;
		Camera worldCamera = canvas.worldCamera;
		if (worldCamera != null) {
			// For an orthographic camera this gives world units per pixel: size 5 on a 1080-pixel
			// screen gives 5 / 540, about 0.0093.
			float orthographicSize = worldCamera.orthographicSize;
			float halfScreenHeight = (float)Screen.height / 2;
			m_camFactor = orthographicSize * 1f / halfScreenHeight;
		} else {
			// Without a camera, world units match screen pixels.
			m_camFactor = 1f;
		}
		if (m_itemTemplate != null) 
		{
			if (m_advanced.m_setupAtEndOfFrame) 
			{
				DelayedSetup ();
			} else 
			{
				Setup ();
			}
		} else 
		{
			// Without an assigned template, the first UIScrollerItem found in the hierarchy
			// becomes the template.
			m_itemTemplate = GetComponentInChildren<UIScrollerItem> ();
			if (m_itemTemplate != null) 
			{
				if (m_advanced.m_setupAtEndOfFrame) 
				{
					DelayedSetup ();
				} else 
				{
					Setup ();
				}
			} else 
			{
				// With no template at all the component disables itself, so Update never runs.
				m_isSetup = false;
				enabled = false;
			}
		}
	}

	/// <summary>
	/// Decides whether a press may start a drag. The pointer must be inside the hit zone, and the
	/// topmost UI raycast hit must have the same sorting order as this scroller's canvas, so a
	/// canvas sorted above blocks it. No raycast hits, no EventSystem or no Graphic all count as a
	/// hit.
	/// </summary>
	private bool DoesRaycastHitThisCanvas()
	{
		EventSystem current = EventSystem.current;
		Vector2 vector = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		RectTransform rect = !m_doesOverrideHitZone ? m_components.m_viewport : m_advanced.m_overrideHitZone;
		if(!RectTransformUtility.RectangleContainsScreenPoint(rect, vector, m_canvas.worldCamera)) 
		{
			return false;
		}
		if (current != null && m_hasGraphic) 
		{
			// Shoot the raycast
			List<RaycastResult> list = new List<RaycastResult>();
			PointerEventData eventData = new PointerEventData (current);
			eventData.position = vector;
			current.RaycastAll (eventData, list);
			if (list.Count > 0) 
			{
				if (m_graphic.canvas != null) 
				{
					RaycastResult raycastResult = list [0];
					if (raycastResult.sortingOrder == m_graphic.canvas.sortingOrder) {
						return true;
					}
				}
			} 
			else 
			{
				return true;
			}
		} 
		else 
		{
			// fall back if no graphic was located.
			return true;
		}
		return false;	
	}

	private void DelayedSetup() 
	{
		if (m_coroutine != null) 
		{
			StopCoroutine(m_coroutine);
		}
		m_coroutine = SetupNextFrame ();
		StartCoroutine (m_coroutine);
		return;
	}

	private void Setup() 
	{
		// The guard keeps repeated calls from cloning a second pool.
		if (m_isSetup) 
		{
			return;
		}
		Rect rect;
		m_isHorizontal = m_type == ScrollerType.Horizontal;
		if (m_isHorizontal) {
			rect = m_components.m_viewport.rect;
			m_viewportSize = rect.width;
		} else {
			rect = m_components.m_viewport.rect;
			m_viewportSize = rect.height;
		}
		m_doesOverrideHitZone = m_advanced.m_overrideHitZone != null;
		// A viewport of 5 units or less counts as not laid out yet, and setup waits for a resize.
		if (m_viewportSize > 5) 
		{
			// m_isSetup is set before CreateItems and ResetPosition so that Snap's own Setup call
			// returns at once instead of recursing.
			m_isSetup = true;
			m_hasBadViewport = false;
			m_contentGroup = m_components.m_content.GetComponent<CanvasGroup> ();
			m_graphic = gameObject.GetComponentInChildren<Graphic> ();
			m_hasGraphic = m_graphic != null;
			// InitTemplate must come first: it needs m_viewportSize and m_isHorizontal and
			// produces the item size and pool size that CreateItems uses.
			InitTemplate ();
			CreateItems ();
			if (m_startingFocus > 1) 
			{
				ResetPosition ();
			}
		}
		else 
		{
			m_hasBadViewport = true;
		}
	}

	private void InitTemplate() 
	{
		if (m_itemTemplate == null) 
		{
			return;
		}
		// The template's size and anchored position are read before its anchors change, so
		// m_anchoredPosition keeps the template's cross-axis offset.
		RectTransform rt = m_itemTemplate.GetComponent<RectTransform> ();
		m_itemWidth = rt.rect.width;
		m_itemHeight = rt.rect.height;
		m_anchoredPosition = rt.anchoredPosition;
		ApplyItemScaling ();

		// Vertical content is stretched across the top with a top-centre pivot and the viewport's
		// height; horizontal content is stretched down the left edge with a left-middle pivot and
		// the viewport's width. Either starts offset by the padding along the scroll axis.
		Vector2 vector = !m_isHorizontal ? new Vector2 (0.5f, 1f) : new Vector2 (0f, 0.5f);
		m_components.m_content.anchorMin = !m_isHorizontal ? new Vector2 (0f, 1f) : new Vector2 (0f, 0f);
		m_components.m_content.anchorMax = !m_isHorizontal ? new Vector2 (1f, 1f) : new Vector2 (0f, 1f);
		m_components.m_content.pivot = vector;
		m_components.m_content.sizeDelta = !m_isHorizontal ? new Vector2 (0f, m_components.m_viewport.rect.height) : new Vector2 (m_components.m_viewport.rect.width, 0f);
		m_components.m_content.anchoredPosition = !m_isHorizontal ? new Vector2 (0f, -m_padding) : new Vector2 (m_padding, 0f);

		// Template anchors and pivot move to the leading edge (left or top), so an item's
		// scroll-axis anchored position is its distance from the content edge; the clones made
		// later copy this.
		if (m_isHorizontal) 
		{
			rt.anchorMin = new Vector2 (0, rt.anchorMin.y);
			rt.anchorMax = new Vector2(0, rt.anchorMax.y);
			rt.pivot = new Vector2(0, rt.pivot.y);
			m_anchoredPosition.x = 0;
		} 
		else 
		{
			rt.anchorMin = new Vector2(rt.anchorMin.x, 1);
			rt.anchorMax = new Vector2(rt.anchorMax.x, 1);
			rt.pivot = new Vector2(rt.pivot.x, 1);
			m_anchoredPosition.y = 0;
		}
		// Enough items for the viewport plus m_itemBuffer on each side: viewport 600, item 100,
		// spacing 10 and buffer 2 give 4 + round(600 / 120) = 9.
		m_itemCount = m_advanced.m_itemBuffer * 2 + Mathf.RoundToInt(m_viewportSize / (((m_isHorizontal) ? m_itemWidth : m_itemHeight) + m_spacing * 2f));

		if (m_itemCount < 3) 
		{
			m_itemCount = 3;
		}
	}

	private void ApplyItemScaling() 
	{			
		if (m_itemScalingMode != ItemScalingMode.None) 
		{
			// Outside 0.1 to 100 items per viewport, or with a target length under 5, scaling is
			// turned off; the serialized mode itself is changed, and CreateItems checks it later.
			if (m_scaleItemsToFit < 0.1f || m_scaleItemsToFit > 100f) 
			{
				m_itemScalingMode = ItemScalingMode.None;
			}
			// Target item length: a 600 viewport fitting 4 items with spacing 10 gives 600 / 4 -
			// 10 = 140.
			float dim = m_viewportSize / m_scaleItemsToFit - m_spacing;

			if (dim < 5) 
			{
				m_itemScalingMode = ItemScalingMode.None;
			}
			// Calculate the item sizes and the scaling factor
			switch (m_itemScalingMode) {
			case ItemScalingMode.KeepAspectRatio:
				if (m_isHorizontal) 
				{
					// With a 70-wide item that gives a factor of 2 on both axes.
					m_sizeDeltaX = dim / m_itemWidth;
					m_sizeDeltaY = m_sizeDeltaX; 
				} else 
				{
					m_sizeDeltaY = dim / m_itemHeight;
					m_sizeDeltaX = m_sizeDeltaY; 
				}
				break;
			case ItemScalingMode.BreakAspectRatio:
				if (m_isHorizontal) 
				{
					m_sizeDeltaX = dim / m_itemWidth; 
				} else 
				{
					m_sizeDeltaY = dim / m_itemHeight;
				}
				break;
			case ItemScalingMode.Scale:
				if (m_isHorizontal) 
				{
					m_scale = dim / m_itemWidth;
				} 
				else 
				{
					m_scale = dim / m_itemHeight;
				}
				break;
			}
		}
		// Calculate the item dimensions
		m_itemWidth *= m_sizeDeltaX * m_scale;
		m_itemHeight *= m_sizeDeltaY * m_scale;
	}

	private void CreateItems() 
	{
		if (m_itemTemplate != null) 
		{
			GameObject obj = m_itemTemplate.gameObject;
			List<UIScrollerItem> back = new List<UIScrollerItem>();
			List<UIScrollerItem> unclipped = new List<UIScrollerItem>();
			List<UIScrollerItem> front = new List<UIScrollerItem>();
			for(int i = 0; i < m_itemCount; i++) 
			{
				// Clones go under the content; the template is still active at this point, so the
				// clones start active.
				GameObject itemObj = Instantiate<GameObject> (obj, m_components.m_content);
				RectTransform itemRT = itemObj.GetComponent<RectTransform> ();
				UIScrollerItem component = itemObj.GetComponent<UIScrollerItem> ();
				if (m_itemScalingMode != ItemScalingMode.None) 
				{
					// Both the sizeDelta factors and localScale are applied; m_itemWidth and
					// m_itemHeight already include both.
					itemRT.sizeDelta = new Vector2 (itemRT.sizeDelta.x * m_sizeDeltaX, itemRT.sizeDelta.y * m_sizeDeltaY);
					itemRT.localScale = new Vector3 (m_scale, m_scale, m_scale);
				}
				// Items report size changes, expansion and selection back to the scroller through
				// these callbacks.
				component.SetDimensionChangedCallback (OnItemDimensionsChanged);
				component.SetExpandCallback (OnItemExpaned);
				component.SetSelectCallback (OnItemSelected);
				SetItemIndex (component, i);

				// Item 0 is the anchor at the template position; the rest are passed as
				// RebuildScroller's backClipped argument, so they are chained after it with
				// indexes 1 upward, or moved ahead of it when a non-looped scroller has no higher
				// indexes left.
				if (i == 0) 
				{
					itemRT.anchoredPosition = m_anchoredPosition;
					back.Add (component);
				}
				else 
				{
					front.Add(component);
				}
			}
			RebuildScroller (back, front, unclipped);
			// Hides surplus items and applies short layout now that the list exists.
			CheckItemCount ();
			// The template is hidden once cloned, so a later rebuild clones an inactive template
			// and relies on CheckItemCount to activate the copies that are in range.
			obj.SetActive (false);
		}
	}
	#endregion

	#region Draggables
	private void StartDrag()
	{
		// Ignored during an autoscroll. Clearing m_isFocusMovement lets the configured movement
		// type apply again.
		if (!m_isAutoScrolling) 
		{
			m_isDragging = true;
			m_totalDragDistance = 0;
			m_lastMousePosition = Input.mousePosition;
			m_isFocusMovement = false;
		}
	}

	private void StopDrag() 
	{
		// Also runs when no drag is active but raycasts are still blocked, to restore them; during
		// an autoscroll they stay blocked and StopAutoScroll restores them.
		if (m_isDragging || !m_contentGroup.blocksRaycasts) 
		{
			if (!m_isAutoScrolling) 
			{
				m_contentGroup.blocksRaycasts = true;
			}
			m_isDragging = false;
		}
	}

	private void StartAutoScroll()
	{
		// Cancels any drag and forgets the cached target so UpdateAutoScroll searches again; items
		// take no raycasts until StopAutoScroll.
		m_isAutoScrolling = true;
		m_isDragging = false;
		m_isFocusMovement = false;
		m_hasTargetItem = false;
		m_contentGroup.blocksRaycasts = false;
		m_targetItem = null;
	}

	private void StopAutoScroll() 
	{
		m_isDragging = false;
		m_isFocusMovement = false;
		m_hasTargetItem = false;
		m_contentGroup.blocksRaycasts = true;
		m_isAutoScrolling = false;
		m_targetItem = null;
		// Zeroing the speed keeps inertia from carrying the content on after the autoscroll ends.
		m_scrollSpeed = 0;
	}

	private void UpdateInput()
	{
		// A press starts a drag only inside the hit zone and on this canvas; a release anywhere
		// ends it.
		if (Input.GetMouseButtonDown(0)) 
		{
			if (DoesRaycastHitThisCanvas ()) 
			{
				StartDrag ();
			}
		}
		float axis = Input.GetAxis ("Mouse ScrollWheel");
		if (Mathf.Abs (axis) > 0f && !m_isAutoScrolling) 
		{
			Vector2 mousePosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
			RectTransform rt = !m_doesOverrideHitZone ? m_components.m_viewport : m_advanced.m_overrideHitZone;
			// The wheel is taken when the pointer is in the hit zone, or anywhere while the
			// content still moves faster than 1 unit per second.
			if (Mathf.Abs (m_scrollSpeed) > 1 || RectTransformUtility.RectangleContainsScreenPoint (rt, mousePosition, m_canvas.worldCamera)) 
			{
				// The wheel moves the content directly by the scaled axis, the vertical case with
				// the axis negated, and holds inertia off for 0.1 seconds.
				m_scrollWheelTimer = Time.unscaledTime + 0.1f;
				// Move content
				if (m_isHorizontal) 
				{
					Drag (axis * m_advanced.m_scrollWheelSensitivity);
				} 
				else 
				{
					Drag (-axis * m_advanced.m_scrollWheelSensitivity);
				}
			}
		}
		if (Input.GetMouseButtonUp(0)) 
		{
			StopDrag ();
		}
	}

	private void UpdateDrag()
	{
		if (m_isAutoScrolling) 
		{
			UpdateAutoScroll ();
		} 
		else if (m_isDragging) 
		{
			// A drag follows the pointer's change since the last frame along the scroll axis.
			Vector3 mouseDelta = Input.mousePosition - m_lastMousePosition;
			m_lastMousePosition = Input.mousePosition;
			float dragAmount = ((!m_isHorizontal) ? mouseDelta.y : mouseDelta.x) * m_advanced.m_scrollSensitivity;
			// The speed is kept for inertia after release and for the direction tests in
			// CheckWrapping: 12 pixels in a 1/60 s frame gives 720 per second.
			m_scrollSpeed = dragAmount / Time.unscaledDeltaTime;
			m_totalDragDistance += Mathf.Abs (dragAmount);
			// Past the threshold, items stop taking raycasts so that releasing the drag doesn't
			// click one; StopDrag turns them back on.
			if (m_contentGroup.blocksRaycasts && m_totalDragDistance > m_advanced.m_dragDisableThreshold) 
			{
				m_contentGroup.blocksRaycasts = false;
			}
			Drag (dragAmount);
		}
	}

	// Machine used for making automatic drag after we let the scoller go
	private void UpdateDrift() 
	{
		if (m_isDragging) 
		{
			// While dragging, and for m_driftDeadTime after, drift is held off. After that it
			// overwrites the speed every frame, except during an auto-scroll.
			m_nextDrift = Time.unscaledTime + m_advanced.m_driftDeadTime;
		}
		if (m_advanced.m_driftSpeed != 0 && !m_isAutoScrolling && Time.unscaledTime > m_nextDrift) 
		{
			m_scrollSpeed = -m_advanced.m_driftSpeed;
		}
	}

	private void UpdateAutoScroll() 
	{
		// Each frame picks a direction and a force: accelerate while the target lies beyond the
		// drawn indexes, steer the target item to the viewport centre once it is drawn, then apply
		// the step and stop at the ends.
		bool stop = false;
		float direction = 0;
		int targetIndex = Mathf.FloorToInt (m_autoScrollTarget);
		float force = m_advanced.m_autoscroll.m_autoscrollForce;

		// If our current focus is greater than the target then power backwards
		if (m_itemList[0].Index > targetIndex && m_itemList[m_itemCount-1].Index > m_itemList[0].Index) 
		{
			// The second condition needs indexes rising from first to last, so a wrapped list
			// falls through to the search branch. Backward means the content moves right or down.
			if (m_isHorizontal) 
			{
				direction = 1;
			}
			else 
			{
				direction = -1;
			}
			if (m_isLooped) 
			{
				// Compares going back directly with going forward through the wrap: 100 entries,
				// last drawn 90 and target 5 give 85 against 100 - 90 + 5 = 15, so the direction
				// flips.
				int maxFocus = m_itemList[m_itemCount-1].Index;
				int disWay1 = maxFocus - targetIndex;
				int disWay2 = m_numberOfItems - maxFocus + targetIndex;
				if (disWay1 > disWay2) 
				{
					direction *= -1;
				}
			}
			// Targets farther than the threshold, counted in indexes from the first drawn item,
			// are snapped to instead of scrolled to.
			float distance = Mathf.Abs(m_itemList[0].Index * 1f - m_autoScrollTarget);
			if (distance > m_advanced.m_autoscroll.m_autoscrollTeleportThresh && m_advanced.m_autoscroll.m_autoscrollTeleportThresh > 0) 
			{
				StopAutoScroll ();
				Snap (m_autoScrollTarget); 
				return;
			} 
		} 
		// If our focus is less than the target then power forwards
		else if (m_itemList [m_itemCount - 1].Index < targetIndex && m_itemList [0].Index < m_itemList [m_itemCount - 1].Index) 
		{
			if (m_isHorizontal) 
			{
				direction = -1;
			} 
			else 
			{
				direction = 1;
			}
			if (m_isLooped) 
			{
				int maxFocus = m_itemList [m_itemCount - 1].Index;
				int disWay1 = targetIndex - maxFocus;
				int disWay2 = maxFocus + m_numberOfItems - targetIndex;
				if (disWay1 > disWay2) 
				{
					direction *= -1;
				}
			}
			float distance = Mathf.Abs (m_itemList [m_itemCount - 1].Index * 1f - m_autoScrollTarget);
			if (distance > m_advanced.m_autoscroll.m_autoscrollTeleportThresh && m_advanced.m_autoscroll.m_autoscrollTeleportThresh > 0) 
			{
				StopAutoScroll ();
				Snap (m_autoScrollTarget);
				return;
			}
		} 
		else 
		{
			// The target is within the drawn indexes; a cached item is dropped if wrapping has
			// given it another index.
			if (m_hasTargetItem) 
			{
				if (targetIndex != m_targetItem.Index) 
				{
					m_hasTargetItem = false;
					m_targetItem = null;
				}
			}
			// If we have not found a valid target item then we try to find it in our item list
			if (!m_hasTargetItem) 
			{
				for (int i = 0; i < m_itemCount; i++) 
				{
					if (m_itemList [i].Index == targetIndex) 
					{
						m_targetItem = m_itemList [i];
						m_hasTargetItem = true;
						break;
					}
				}
			}
			if (m_hasTargetItem) 
			{
				// Steer the target item towards the center of the viewport
				RectTransform rT = m_targetItem.RectTransform;
				float viewCenter;
				float itemCenter;
				if (m_isHorizontal) 
				{
					viewCenter = m_components.m_viewport.rect.width * 0.5f;
					itemCenter = rT.localScale.x + rT.anchoredPosition.x + m_components.m_content.anchoredPosition.x + rT.rect.width * 0.5f;
				} 
				else 
				{
					viewCenter = -m_components.m_viewport.rect.height * 0.5f;
					itemCenter = rT.anchoredPosition.y + m_components.m_content.anchoredPosition.y - rT.rect.height * 0.5f;
				}
				// Force shrinks inside the near limit while damping grows: limit 100 and offset 25
				// give t = 0.25, a quarter of the force, and the speed loses 0.75 times the
				// damping each frame.
				float offset = viewCenter - itemCenter;
				float t = Mathf.Clamp01 (Mathf.Abs (offset / m_advanced.m_autoscroll.m_autoscrollNearLimit));
				force *= t;
				m_scrollSpeed -= m_scrollSpeed * m_advanced.m_autoscroll.m_autoscrollNearDamping * (1 - t);
				direction = Mathf.Sign (offset);
				// The target counts as reached when it is under 1 unit away and moving slower than
				// 1 unit per second.
				if (Mathf.Abs (offset) < 1 && Mathf.Abs (m_scrollSpeed) < 1) 
				{ 
					stop = true;
				}
			}
			// If we STILL can't find a target item then a looped scroller keeps searching, otherwise we stop
			else if (m_isLooped) 
			{
				// A looped scroller keeps moving forward, or backward for targets past the middle
				// index (7 of 10 goes backward), until the target appears in the pool.
				if (m_isHorizontal) 
				{
					direction = -1;
				} else 
				{
					direction = 1;
				}
				if (targetIndex > m_numberOfItems / 2) 
				{
					direction *= -1;
				}
			} 
			else 
			{
				// A non-looped scroller whose target is not drawn gives up.
				StopAutoScroll ();
				return;
			}
		}

		// Speed builds up over frames rather than being set, so the approach accelerates.
		m_scrollSpeed += force * direction * Time.unscaledDeltaTime;

		// The previous frame's edge flags stop the scroll when it pushes into the end it is
		// already held at; this frame's step is still applied before stopping.
		if (m_isHorizontal) 
		{
			if (direction <= 0 && m_hitMaxBounds) 
			{ 
				stop = true;
			}
			else if (direction > 0 && m_hitMinBounds) 
			{ 
				stop = true;
			}
		} 
		else if (direction > 0 && m_hitMaxBounds) 
		{
			stop = true;
		}
		else if (direction <= 0 && m_hitMinBounds) 
		{ 
			stop = true;
		}
		float step = m_scrollSpeed * Time.unscaledDeltaTime;
		Drag (step);
		if (stop) 
		{
			StopAutoScroll ();
		}
	}

	// Machine that handles elasticity
	private void UpdateForces()
	{
		// Inertia acts only without a drag and only with m_inertia set, and it keeps going while
		// either the speed or the elastic pull exceeds 1.
		if (m_advanced.m_inertia && !m_isDragging) 
		{
			if (Mathf.Abs (m_scrollSpeed) > 1 || Mathf.Abs(m_elasticForce) > 1) 
			{
				float di = m_scrollSpeed - m_scrollSpeed * m_advanced.m_decelerationRate / 4;
				if (m_scrollSpeed > 0) 
				{
					if (di <= 0) 
					{
						di = 0;
					}
				} 
				else if (di >= 0) 
				{
					di = 0;
				}
				m_scrollSpeed = di;
				if (Time.unscaledTime > m_scrollWheelTimer) 
				{
					// The elastic pull is added to the movement but not stored in the speed, so it
					// lasts only while CheckBounds keeps finding an overshoot.
					float dragAmount = (m_scrollSpeed + m_elasticForce) * Time.unscaledDeltaTime;
					Drag (dragAmount);
				}
			} 
		}
		// The top bound check runs whether or not inertia is on, and it uses y even for horizontal
		// scrollers.
		if(m_topBound != 0) 
		{
			if(m_components.m_content.anchoredPosition.y < m_topBound && m_scrollSpeed < 0) 
			{
				m_scrollSpeed = 0;
				m_components.m_content.anchoredPosition = new Vector2(m_components.m_content.anchoredPosition.x, m_topBound);
			}
		}
	}

	private void Drag(float amount) 
	{
		if (m_isHorizontal) {
			// Content is moved with Translate in world space. m_camFactor converts pixel deltas to
			// world units for the canvas camera; it is 1 when there is no world camera, where
			// world units match screen pixels.
			m_components.m_content.Translate (new Vector3 (amount * m_camFactor, 0f, 0f));
			return;
		}
		m_components.m_content.Translate (new Vector3 (0, amount * m_camFactor, 0));
	}
	#endregion

	#region Frame Bound Checking Methods
	// The core of "looping" happens here. Once an item has moved past the designated item boundaries it is moved to the other end of the content and given its new index.
	private void CheckWrapping() 
	{
		UIScrollerItem itemToTranslate = null;
		RectTransform itemRectTransfrom = null;
		List<UIScrollerItem> backClipped = new List<UIScrollerItem>();
		List<UIScrollerItem> frontClipped = new List<UIScrollerItem>();
		List<UIScrollerItem> unclipped = new List<UIScrollerItem>();
		bool hasClipped = false;
		// The scan works on a copy of the list so items can be removed while scanning; the i--
		// after each removal keeps the next entry from being skipped.
		for (int j = 0; j < m_itemCount; j++) 
		{
			unclipped.Add (m_itemList [j]);
		}
		int i;
		if (m_isHorizontal) 
		{
			// Set our upper and lower bounds
			float minEdge = -m_itemWidth * (m_advanced.m_itemBuffer - 0.5f) - m_spacing * m_advanced.m_itemBuffer;
			float maxEdge = m_components.m_viewport.rect.width + m_itemWidth * (m_advanced.m_itemBuffer - 0.5f);
			i = 0;
			while (i < unclipped.Count) 
			{
				// An item past the left edge moves to the back (after the last item) while speed
				// is zero or less, and one past the right edge moves to the front while speed is
				// zero or more; a non-looped scroller keeps them when that end's last index is
				// already drawn.
				itemToTranslate = unclipped [i];
				itemRectTransfrom = itemToTranslate.RectTransform;
				var p = itemRectTransfrom.rect;
				float xMin = (p.xMin * itemRectTransfrom.localScale.x) + itemRectTransfrom.anchoredPosition.x + m_components.m_content.anchoredPosition.x;
				float xMax = (p.xMax * itemRectTransfrom.localScale.x) + itemRectTransfrom.anchoredPosition.x + m_components.m_content.anchoredPosition.x;
				// Check left
				if (m_scrollSpeed <= 0 && xMax < minEdge && (m_isLooped || unclipped[unclipped.Count-1].Index < m_numberOfItems - 1)) 
				{
					unclipped.RemoveAt (i);
					backClipped.Add (itemToTranslate);
					hasClipped = true;
					i--;
				}
				// Check right
				else if (m_scrollSpeed >= 0 && xMin > maxEdge && (m_isLooped || unclipped[0].Index > 0)) 
				{
					unclipped.RemoveAt (i);
					frontClipped.Add (itemToTranslate);
					hasClipped = true;
					i--;
				}
				i++;
			}
		} 
		else 
		{
			// Set our upper and lower bounds
			var p = m_components.m_viewport.rect;
			// Vertical content y runs downward from 0, so the lower edge lies below minus the
			// viewport height and the upper edge above 0, each by the buffer.
			float minEdge = -p.height - m_itemHeight * (m_advanced.m_itemBuffer - 0.5f) - m_spacing * m_advanced.m_itemBuffer;
			float maxEdge = m_itemHeight * (m_advanced.m_itemBuffer - 0.5f) + m_spacing * m_advanced.m_itemBuffer;
			i = 0;
			while (i < unclipped.Count) 
			{
				// Items below the bottom move to the front and items above the top move to the
				// back, which keeps indexes rising from top to bottom.
				itemToTranslate = unclipped [i];
				itemRectTransfrom = itemToTranslate.RectTransform;
				p = itemRectTransfrom.rect;
				float yMin = (p.yMin * itemRectTransfrom.localScale.y) + itemRectTransfrom.anchoredPosition.y + m_components.m_content.anchoredPosition.y;
				float yMax = (p.yMax * itemRectTransfrom.localScale.y) + itemRectTransfrom.anchoredPosition.y + m_components.m_content.anchoredPosition.y;
				// Check lower
				if (m_scrollSpeed <= 0f && yMax < minEdge && (m_isLooped || unclipped[0].Index > 0)) 
				{
					unclipped.RemoveAt (i);
					frontClipped.Add (itemToTranslate);
					hasClipped = true;
					i--;
				}
				// Check upper
				else if (m_scrollSpeed >= 0f && yMin > maxEdge && (m_isLooped || unclipped[unclipped.Count-1].Index < m_numberOfItems - 1)) 
				{
					unclipped.RemoveAt (i);
					backClipped.Add (itemToTranslate);
					hasClipped = true;
					i--;
				}
				i++;
			}
		}
		if (hasClipped) 
		{
			// If every item was clipped, the pool is rebuilt from the last safe index instead.
			if (unclipped.Count > 0) 
			{
				RebuildScroller (unclipped, backClipped, frontClipped);
			} 
			else 
			{
				ResetToLastSafeIndex ();
			}
		}
	}

	// Whenever we wrap the content we need to immediately translate it back towards the center where 0,0 could be anywhere depending on the anchor. Failing to correct for an over-sized translation will result in visual artifacts when dragging to over-scroll.
	private void RezeroTranslate(Vector3 correction) 
	{
		// Items move opposite to the content by the same amount, so nothing moves on screen:
		// content at x 33000 shifts by -32768 while each item shifts by +32768.
		for (int i = 0; i < m_itemCount; i++) 
		{
			m_itemList [i].RectTransform.Translate (-correction * m_camFactor);
		}
		m_components.m_content.Translate (correction * m_camFactor);
	}

	// This resets the displayed content back to the lastSafeIndex. This will only occur is the scroller thinks all active items are outside of visibility.
	private void ResetToLastSafeIndex() 
	{
		List<UIScrollerItem> unclipped = new List<UIScrollerItem>(); 
		List<UIScrollerItem> backClipped = new List<UIScrollerItem>(); 
		List<UIScrollerItem> frontClipped = new List<UIScrollerItem>(); 
		for (int j = 0; j < m_itemCount; j++) 
		{
			UIScrollerItem itemToTranslate = m_itemList[j];
			RectTransform itemRT = itemToTranslate.RectTransform;
			// Indexes start out consecutive from m_lastSafeIndex, but the items after the first
			// are passed as RebuildScroller's front list, which places them ahead of item 0 and
			// renumbers them m_lastSafeIndex - 1, - 2 and so on; without looping, those that would
			// go below 0 are moved after it.
			SetItemIndex (itemToTranslate, m_lastSafeIndex + j);

			if (j == 0)
			{
				itemRT.anchoredPosition = m_anchoredPosition;
				unclipped.Add(itemToTranslate);
			}
			else 
			{
				frontClipped.Add (itemToTranslate);
			}
		}
		RebuildScroller (unclipped, backClipped, frontClipped);
		// The content returns to zero, so item 0 sits at the template position relative to the
		// content anchor.
		m_components.m_content.anchoredPosition = Vector2.zero;
	}

	// Following the translation of an edge item across the center this method updates all of the indexes to match their appropriate index. 
	private void RebuildScroller(List<UIScrollerItem> unclipped, List<UIScrollerItem> backClipped, List<UIScrollerItem> frontClipped) 
	{
		// Without looping, indexes can't pass either end: with the head at index 2 and four front
		// items, two stay in front for indexes 1 and 0 and two move to the back, and the back list
		// is trimmed the same way against the entry count.
		if (!m_isLooped) 
		{
			for (int i = 0; i < frontClipped.Count; ++i) 
			{
				if (unclipped [0].Index - i - 1 < 0) 
				{
					backClipped.Add (frontClipped [i]);
					frontClipped.RemoveAt (i);
					i--;
				}
			}
			for (int i = 0; i < backClipped.Count; ++i) 
			{
				if (unclipped [unclipped.Count - 1].Index + i + 1 >= m_numberOfItems) 
				{
					frontClipped.Add (backClipped [i]);
					backClipped.RemoveAt (i);
					i--;
				}
			}
		}
		int count = frontClipped.Count;
		// Front items are inserted one at a time at the head, each placed one scaled item plus
		// spacing before the current head and given the next lower index; -1 wraps to the last
		// index when looped.
		for (int i = 0; i < count; ++i) 
		{
			RectTransform front = frontClipped [0].RectTransform;
			RectTransform unclip = unclipped [0].RectTransform;
			int newIndex = unclipped [0].Index - 1;
			if (newIndex < 0) 
			{
				if (m_isLooped) 
				{
					newIndex += m_numberOfItems;
				} 
				else 
				{
					newIndex = 0;
				}
			}
			SetItemIndex (frontClipped[0], newIndex);
			if (m_isHorizontal)
			{
				front.anchoredPosition = new Vector2(unclip.anchoredPosition.x - front.rect.width * front.localScale.x - m_spacing, m_anchoredPosition.y);
			} 
			else
			{
				front.anchoredPosition = new Vector2 (m_anchoredPosition.x, unclip.anchoredPosition.y + front.rect.height * front.localScale.y + m_spacing);
			}
			unclipped.Insert(0, frontClipped [0]);
			frontClipped.RemoveAt(0);
		}
		count = backClipped.Count;
		// Back items are appended after the tail the same way with the next higher index; passing
		// the count wraps to 0 when looped and is held at the last index otherwise.
		for (int i = 0; i < count; ++i) 
		{
			RectTransform back = backClipped [0].RectTransform;
			RectTransform unclip = unclipped [unclipped.Count - 1].RectTransform;
			int newIndex = unclipped [unclipped.Count - 1].Index + 1;
			if (newIndex >= m_numberOfItems) 
			{
				if (m_isLooped) 
				{
					newIndex -= m_numberOfItems;
				} 
				else 
				{
					newIndex = m_numberOfItems - 1;
				}
			}
			SetItemIndex (backClipped[0], newIndex);
			if (m_isHorizontal)
			{
				back.anchoredPosition = new Vector2(unclip.anchoredPosition.x + unclip.rect.width * back.localScale.x + m_spacing, m_anchoredPosition.y);
			} 
			else
			{
				back.anchoredPosition = new Vector2 (m_anchoredPosition.x, unclip.anchoredPosition.y - unclip.rect.height * back.localScale.y - m_spacing);
			}
			unclipped.Add(backClipped[0]);
			backClipped.RemoveAt(0);
		}
		// The unclipped list passed in becomes the pool list itself, so it must not be empty, and
		// later changes to it change the pool.
		m_itemList = unclipped;
		m_lastSafeIndex = m_itemList [0].Index;
	}
	#endregion

	#region Positioning & Boundary Methods
	// Checks that the content position is positioned correctly.
	// Shortened content is always positioned to be "perfect".
	private void CheckItemCount() 
	{
		if (m_itemList == null) 
		{
			return;
		}
		// The per-frame count is first resynced to the pool size, which undoes any earlier
		// lowering.
		m_itemCount = m_itemList.Count;
		// Hide items beyond the number of items
		for(int i = 0; i < m_itemCount; i++) 
		{
			// Visibility goes by list position, not by item index: with 5 entries and 9 pool
			// items, positions 5 to 8 are hidden.
			if (i < m_numberOfItems) 
			{
				if(!m_itemList[i].gameObject.activeSelf) 
				{
					m_itemList[i].gameObject.SetActive (true);
				}
			} 
			else 
			{
				m_itemList[i].gameObject.SetActive (false);
			}
		}
		// Check if we have a short content
		if (m_advanced.m_useShortBehaviour) 
		{
			// Short means fewer entries than pool items; such content is laid out once from the
			// padding, with indexes equal to list positions.
			m_isShort = m_numberOfItems < m_itemCount;
			if (m_isShort) 
			{
				m_components.m_content.anchoredPosition = !m_isHorizontal ? new Vector2 (0, -m_padding) : new Vector2 (m_padding, 0);
				float itemOffset = 0;
				float contentLength = 0;
				for(int i = 0; i < m_itemCount; i++) 
				{
					m_itemList[i].Index = i;
					m_itemList[i].RectTransform.anchoredPosition = !m_isHorizontal ? new Vector2 (m_anchoredPosition.x, -itemOffset) : new Vector2 (itemOffset, m_anchoredPosition.y);
					if (m_isHorizontal) 
					{
						Vector2 anchoredPosition = m_itemList [i].RectTransform.anchoredPosition;
						itemOffset = anchoredPosition.x + m_itemList[i].RectTransform.rect.width + m_spacing;
					} 
					else 
					{
						Vector2 anchoredPosition = m_itemList [i].RectTransform.anchoredPosition;
						itemOffset = -anchoredPosition.y + m_itemList[i].RectTransform.rect.height + m_spacing;
					}
					if (m_itemList [i].gameObject.activeSelf) 
					{
						float extra = m_spacing;
						// The content length runs to the end of the last active item and leaves
						// out its trailing spacing.
						contentLength = itemOffset - extra;
					}
				}
				// If the entries don't fit after all, short mode is dropped and only the first
				// m_numberOfItems pool items are visited per frame.
				if (contentLength > m_viewportSize - m_padding) 
				{
					m_isShort = false;
					m_itemCount = m_numberOfItems;
				}
				if (m_isShort) 
				{
					switch (m_advanced.m_shortAlignment) 
					{
					case ShortAlignment.LeftOrTop:
						break;
					case ShortAlignment.Middle:
						// Middle with a 600 viewport and 200 of content gives y = 100 - 300 =
						// -200, a 200 gap above; RightOrBottom with padding 10 gives 200 - 600 +
						// 10 = -390.
						m_components.m_content.anchoredPosition = !m_isHorizontal ? new Vector2 (0f, contentLength / 2f - m_viewportSize / 2f) : new Vector2 (-contentLength / 2f + m_viewportSize / 2f, 0f);
						break;
					case ShortAlignment.RightOrBottom:
						m_components.m_content.anchoredPosition = !m_isHorizontal ? new Vector2 (0f, contentLength - m_viewportSize + m_padding) : new Vector2 (-contentLength + m_viewportSize - m_padding, 0f);
						break;
					}
				}
			}
		}
	}

	// If an item is expanded then it will update the content position if it is partially offscreen following the expansion.
	private void CheckExpandingItemBounds() 
	{
		if (Time.unscaledTime > m_expansionTimer) 
		{
			m_expandingItem = null;
			m_hasExpandingItem = false;
		} 
		else 
		{
			RectTransform rt = m_expandingItem.RectTransform;
			if (m_isHorizontal) 
			{
				float viewMin = 0;
				float viewMax = m_components.m_viewport.rect.width;
				float itemMin = rt.rect.xMin * rt.localScale.x + rt.anchoredPosition.x + m_components.m_content.anchoredPosition.x;
				float itemMax = rt.rect.xMax * rt.localScale.x + rt.anchoredPosition.x + m_components.m_content.anchoredPosition.x;
				// The leading edge is corrected first and the trailing edge only otherwise, so an
				// item larger than the viewport keeps its start in view.
				if (itemMin < viewMin) 
				{
					Drag (viewMin - itemMin);
					return;
				}
				else if (itemMax > viewMax) 
				{
					Drag (viewMax - itemMax);
				}
			} 
			else 
			{
				float viewMin = -m_components.m_viewport.rect.height;
				float viewMax = 0;
				float itemMin = rt.rect.yMin * rt.localScale.y + rt.anchoredPosition.y + m_components.m_content.anchoredPosition.y;
				float itemMax = rt.rect.yMax * rt.localScale.y + rt.anchoredPosition.y + m_components.m_content.anchoredPosition.y;
				if (itemMin < viewMin) 
				{
					Drag (viewMin - itemMin);
					return;
				}
				else if (itemMax > viewMax) 
				{
					Drag (viewMax - itemMax);
				}
			}
		}
	}

	// Keeps the first and last items within the edges of the viewport according to the movement type
	private void CheckBounds() 
	{
		m_hitMinBounds = false;
		m_hitMaxBounds = false;
		ScrollRect.MovementType movementType = m_advanced.m_movementType;
		// After a Snap the ends are clamped whatever the movement type.
		if (m_isFocusMovement) 
		{
			movementType = ScrollRect.MovementType.Clamped;
		}
		m_elasticForce = 0;
		// Looped and Unrestricted scrollers skip the edge checks but still re-zero below.
		if (!m_isLooped && movementType != ScrollRect.MovementType.Unrestricted) 
		{
			UIScrollerItem itemToTranslate = m_itemList[0];
			RectTransform itemToTranslateRT = itemToTranslate.RectTransform;
			// The leading edge is checked only once index 0 is at the head of the list.
			if (itemToTranslate.Index <= 0) 
			{
				if (m_isHorizontal) 
				{
					float itemEdge = itemToTranslateRT.rect.xMin * itemToTranslateRT.localScale.x + itemToTranslateRT.anchoredPosition.x + m_components.m_content.anchoredPosition.x;
					// Offset is how far the edge must move back to sit at the padding: an edge at
					// 40 with padding 10 gives -30. Elastic with a 50 buffer leaves that overshoot
					// and sets a pull of the elastic constant times -30; anything past 50 is
					// removed at once.
					float offset = m_padding - itemEdge;
					// Normal Lower Bounds
					if (itemEdge > m_padding) 
					{
						m_hitMinBounds = true;
						if (movementType == ScrollRect.MovementType.Clamped) 
						{
							m_components.m_content.Translate (new Vector3 (offset * m_camFactor, 0f, 0f));
							m_scrollSpeed = 0;
						} 
						else if (movementType == ScrollRect.MovementType.Elastic) 
						{
							if (offset < -m_advanced.m_elasticBuffer) 
							{
								m_components.m_content.Translate (new Vector3 ((offset + m_advanced.m_elasticBuffer) * m_camFactor, 0f, 0f));
								m_scrollSpeed = 0;
							}
							m_elasticForce = m_advanced.m_elasticConstant * offset;
						}
					}
				} 
				else 
				{
					float itemEdge = itemToTranslateRT.rect.yMax * itemToTranslateRT.localScale.y + itemToTranslateRT.anchoredPosition.y + m_components.m_content.anchoredPosition.y;
					float offset = -m_padding - itemEdge;
					// Normal Lower Bounds
					if (itemEdge < -m_padding) 
					{
						m_hitMinBounds = true;
						if (movementType == ScrollRect.MovementType.Clamped) 
						{
							m_components.m_content.Translate (new Vector3 (0f, offset * m_camFactor, 0f));
							m_scrollSpeed = 0;
						}
						else if (movementType == ScrollRect.MovementType.Elastic) 
						{
							if (offset > m_advanced.m_elasticBuffer) 
							{
								m_components.m_content.Translate (new Vector3 (0f, (offset - m_advanced.m_elasticBuffer) * m_camFactor, 0f));
								m_scrollSpeed = 0;
							}
							m_elasticForce = m_advanced.m_elasticConstant * offset;
						}
					}
				}					
			}
			// The trailing item is the last drawn one, or the one at list position m_numberOfItems
			// - 1 when the pool is larger than the entry count.
			itemToTranslate = m_itemList [m_itemCount-1];
			if (m_itemCount > m_numberOfItems)
			{
				itemToTranslate = m_itemList [m_numberOfItems-1];
			}
			itemToTranslateRT = itemToTranslate.RectTransform;
			// With more pool items than entries plus the buffer, the content is pinned at the
			// padding and both ends count as hit, which also ends any autoscroll.
			if (m_itemCount > m_numberOfItems + m_advanced.m_itemBuffer) 
			{
				m_hitMinBounds = true;
				m_hitMaxBounds = true;
				// Reset content to side of ScrollRect
				if (m_isHorizontal) 
				{
					m_components.m_content.anchoredPosition = new Vector2 (m_padding, 0);
				} 
				else 
				{
					m_components.m_content.anchoredPosition = new Vector2 (0, -m_padding);
				}
				m_scrollSpeed = 0;
			}
			else if (itemToTranslate.Index >= m_numberOfItems - 1) 
			{
				if (m_isHorizontal) 
				{
					float itemEdge = itemToTranslateRT.rect.xMax * itemToTranslateRT.localScale.x + itemToTranslateRT.anchoredPosition.x + m_components.m_content.anchoredPosition.x;
					float viewEdge = m_components.m_viewport.rect.width - m_padding;
					float offset = viewEdge - itemEdge;
					// Far Lower Bounds
					if (itemEdge < viewEdge) 
					{
						m_hitMaxBounds = true;
						if (movementType == ScrollRect.MovementType.Clamped) 
						{
							m_components.m_content.Translate (new Vector3 (offset * m_camFactor, 0f, 0f));
							m_scrollSpeed = 0;
						}
						else if (movementType == ScrollRect.MovementType.Elastic) 
						{
							if (offset > m_advanced.m_elasticBuffer) 
							{
								m_components.m_content.Translate (new Vector3 ((offset - m_advanced.m_elasticBuffer) * m_camFactor, 0f, 0f));
								m_scrollSpeed = 0;
							}
							m_elasticForce = m_advanced.m_elasticConstant * offset;
						}
					}
				} 
				else 
				{
					float itemEdge = itemToTranslateRT.rect.yMin * itemToTranslateRT.localScale.y + itemToTranslateRT.anchoredPosition.y + m_components.m_content.anchoredPosition.y;
					float viewEdge = -m_components.m_viewport.rect.height + m_padding;
					float offset = viewEdge - itemEdge;
					// Far Lower Bounds
					if (itemEdge > viewEdge) 
					{
						m_hitMaxBounds = true;
						if (movementType == ScrollRect.MovementType.Clamped) 
						{
							m_components.m_content.Translate (new Vector3 (0f, offset * m_camFactor, 0f));
							m_scrollSpeed = 0;
						}
						else if (movementType == ScrollRect.MovementType.Elastic) 
						{
							if (offset < -m_advanced.m_elasticBuffer) 
							{
								m_components.m_content.Translate (new Vector3 (0f, (offset + m_advanced.m_elasticBuffer) * m_camFactor, 0f));
								m_scrollSpeed = 0;
							}
							m_elasticForce = m_advanced.m_elasticConstant * offset;
						}
					}
				}
			}
		}
		// Move the content back towards the origin once it has travelled too far
		if (!m_isAutoScrolling) 
		{
			// Positions beyond ±32768 are pulled back by exactly that much through
			// RezeroTranslate; this waits while an autoscroll runs.
			if (m_isHorizontal) 
			{
				if (m_components.m_content.anchoredPosition.x > 32768) 
				{
					RezeroTranslate (new Vector3 (-32768, 0, 0));
				}
				else if (m_components.m_content.anchoredPosition.x < -32768) 
				{
					RezeroTranslate (new Vector3 (32768, 0, 0));
				}
			}
			else if (m_components.m_content.anchoredPosition.y > 32768) 
			{
				RezeroTranslate (new Vector3 (0, -32768, 0));
			}
			else if (m_components.m_content.anchoredPosition.y < -32768) 
			{
				RezeroTranslate (new Vector3 (0, 32768, 0));
			}
		}
	}
	#endregion

	#region Callbacks
	// Reposition all items below target to their appropriate new position
	private void OnItemDimensionsChanged(UIScrollerItem item) 
	{
		// Check if changed item is in the item list
		int indexOfTarget = -1;
		// The search stops one short of the end because the last item has no following items to
		// move.
		for (int i = 0; i < m_itemCount - 1; i++) 
		{
			if (m_itemList [i] == item) 
			{
				indexOfTarget = i;
				break;
			}
		}
		if (indexOfTarget < 0) 
		{
			return;
		}
		RectTransform element = null;
		if (m_isHorizontal) 
		{
			// Each following item is placed one scaled item plus spacing after the previous one,
			// so growth pushes later items right or down while earlier ones stay put.
			for (int i = indexOfTarget+1; i < m_itemCount; ++i) 
			{
				element = m_itemList[i-1].RectTransform;
				m_itemList[i].RectTransform.anchoredPosition = new Vector2(element.anchoredPosition.x + element.rect.width * element.localScale.x + m_spacing, m_anchoredPosition.y);
			}
		} 
		else 
		{
			for (int i = indexOfTarget+1; i < m_itemCount; ++i) 
			{
				element = m_itemList[i-1].RectTransform;
				m_itemList[i].RectTransform.anchoredPosition = new Vector2(m_anchoredPosition.x, element.anchoredPosition.y - element.rect.height * element.localScale.y - m_spacing);
			}
		}	
	}

	// If we expand an item then its bounds are kept within the viewport while that item's expansion timer is running.
	// Also all other expanded items are collapsed.
	private void OnItemExpaned(UIScrollerItem item) 
	{
		for (int i = 0; i < m_itemCount; i++) 
		{
			if (m_itemList [i] == item) 
			{
				// An expansion time of zero or less leaves the item's edges untracked.
				if (m_advanced.m_itemExpansionTime > 0) 
				{
					m_expandingItem = m_itemList [i];
					m_hasExpandingItem = true;
					m_expansionTimer = Time.unscaledTime + m_advanced.m_itemExpansionTime;
				}
			} 
			else 
			{
				if(!m_advanced.m_allowMultipleExpaned) 
				{
					m_itemList [i].Expand (false);
				}
			}
		}
	}

	// Updates the currently select index. Only one item can be selected at a time.
	private void OnItemSelected(int index) 
	{
		for (int i = 0; i < m_itemCount; i++) 
		{
			// Every other drawn item is deselected. The stored index follows the matching item:
			// its index if it reports selected, -1 if it reports deselected, and unchanged when no
			// drawn item matches.
			if (m_itemList [i].Index != index) 
			{
				m_itemList [i].Select (false, true);
			} 
			else if (m_itemList [i].IsSelected) 
			{
				m_selectedIndex = index;
			} 
			else 
			{
				m_selectedIndex = -1;
			}
		}
	}

	private void CheckMask()
	{
		// Needs all three references, and reparents only when the content's parent disagrees with
		// m_isMasked. A RectMask2D on the mask rect is toggled in preference to a Mask.
		if (m_components.m_content != null && m_components.m_maskRect != null && m_components.m_viewport != null) 
		{
			bool isInMask = m_components.m_content.parent == m_components.m_maskRect;
			if (m_isMasked != isInMask) 
			{
				m_components.m_content.SetParent (m_isMasked ? m_components.m_maskRect : m_components.m_viewport);
				RectMask2D m_rectMask2D = m_components.m_maskRect.GetComponent<RectMask2D> ();
				if (m_rectMask2D != null) 
				{
					m_rectMask2D.enabled = m_isMasked;
				} 
				else 
				{
					var mask = m_components.m_maskRect.GetComponent<Mask> ();
					if (mask != null) 
					{
						mask.enabled = m_isMasked;
					}
				}
			} 
		}
	}
	#endregion

	// Waits until the end of the frame before setting up the scroller so that its content size may be set.
	private IEnumerator SetupNextFrame() 
	{
		yield return new WaitForEndOfFrame ();
		Setup ();
	}

	private IEnumerator RebuildNextFrame() 
	{
		// Setup state drops at once so Update stops moving the pool while the old layout is torn
		// down.
		m_isSetup = false;
		m_expandingItem = null;
		m_hasExpandingItem = false;
		m_scrollSpeed = 0;
		m_elasticForce = 0;
		yield return new WaitForEndOfFrame ();
		// Destroys every pool object by always taking position 0; Setup then measures the viewport
		// again and clones a new pool with indexes from 0, which resets the scroll position and
		// any expansion tracking.
		for (int i = m_itemList.Count; i > 0; i--) 
		{
			Destroy (m_itemList [0].gameObject);
			m_itemList.RemoveAt (0);
		}
		m_itemList.Clear ();
		Setup ();
	}
}
