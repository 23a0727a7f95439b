using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class ToolTipManager : MonoBehaviour
{
    /// <summary>
    /// The manager is a SINGLETON based script
    /// </summary>
    public static ToolTipManager Instance
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // Resolves lazily from whichever hud root is active, city first, so a disabled hud
            // never supplies the manager.
            if (instance == null)
            {
                if (CityHud.Instance != null && CityHud.Instance.transform.root.gameObject.activeSelf)
                {
                    instance = CityHud.Instance.GetComponent<ToolTipManager>();
                }
                else if (MapHud.Instance != null && MapHud.Instance.transform.root.gameObject.activeSelf)
                {
                    instance = MapHud.Instance.GetComponent<ToolTipManager>();
                }
            }

            
            // May still be null when neither hud is present and active.
            return instance;
        }       
    }

    /// <summary>
    /// In the Awake the tooltip arrow is instantiated once to be used as a single instance across all tooltips
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Awake()
    {
        // The first manager to wake keeps the instance; later ones do not replace it.
        if (instance == null)
        {
            instance = this;
        }

        // The arrow is made a child of this object and starts hidden
        arrow = Instantiate(arrow);
        // Passing false keeps the arrow's local layout values instead of preserving its world
        // position under the new parent.
        arrow.transform.SetParent(this.transform,false);        
        // Hidden until DelayedPlaceArrow has positioned it.
        arrow.gameObject.SetActive(false);

        // Get the canvas
        canvas = GetComponent<Canvas>();
    }

    /// <summary>
    /// When the object is destroyed (on scene changes) if it is the instance it will clear the instance
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnDestroy()
    {
        // Only the current instance clears the reference, so destroying a secondary manager leaves
        // the active one registered.
        if (instance == this)
        {
            instance = null;
        }            
    }

    /// <summary>
    /// The OnEnable assinges the instance to itself if is null
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnEnable()
    {
        // Re-registers after being disabled, unless another manager took the slot meanwhile.
        if (instance == null)
        {
            instance = this;
        }            
    }

    /// <summary>
    /// When the object is disabled (just on disable not on destroy) if it is the instance it will set the instance to null
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnDisable()
    {
        // Clearing here lets the Instance getter fall back to the other hud while this one is
        // inactive.
        if (instance == this)
        {
            instance = null;
        }            
    }     

    /// <summary>
    /// Main function to show the tool tip
    ///      _target is the target of the tool tip pointed as a RectTransform because is inside a Canvas
    ///      _offset is the offset for both axis that the tool tip won't to the target
    ///      _toolTipPosition is the alignment that the tool tip will have in relation with the target
    /// The pool is used to cache the tooltips and if the tooltip already exists it will use it instead of instantiating another one.
    /// A tooltip that is already opened is not shown again.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Tooltip ShowToolTip(Tooltip _tooltip, RectTransform _target, Vector2 _offset, TOOLTIP_POSITION _toolTipPosition)
    {
        // Adds to the pool if it doesn't exist yet and assigns to selected tooltip
        Tooltip selectedTooltip;
        // The pool is keyed by the prefab, so each prefab has at most one live copy, reused on
        // every show.
        if (!pool.ContainsKey(_tooltip))
        {
            // Instantiated without a parent, so Initialize must receive the canvas.
            selectedTooltip = Instantiate(_tooltip);
            pool.Add(_tooltip, selectedTooltip);

            // If we add to the pool we should initialize it
            selectedTooltip.Initialize(canvas);
        }
        else
        {
            // If it exist we just update the selected tool tip with the existing
            selectedTooltip = pool[_tooltip];
        }


        // If the tooltip is not opened yet
        if (!selectedTooltip.IsAlreadyOpened)
        {
            // Show tooltip call
            selectedTooltip.Show(_target, _offset, _toolTipPosition);

            // Start the delayed coroutine that places the arrow
            if (selectedTooltip.showArrow)
            {
                // Only one arrow exists, so a second tooltip's coroutine moves the same arrow.
                StartCoroutine(DelayedPlaceArrow(selectedTooltip));
            }

            // On hide action event dispatcher to disable the arrow when the tooltip is hidden and
            // stopping all coroutines in case an action occured and the coroutine wasn't over (like a coroutine that has delay)
            // The handler removes itself after running once
            Action hideDelegate = null;
            // Declared before assignment so the delegate can unsubscribe itself; without this,
            // handlers would pile up on each show.
            hideDelegate = delegate ()
            {
                // Stops every coroutine on this manager, including pending arrow placement for
                // other tooltips.
                StopAllCoroutines();
                arrow.gameObject.SetActive(false);
                selectedTooltip.OnHide -= hideDelegate;
            };
            selectedTooltip.OnHide += hideDelegate;
        }

        // Return tooltip for outside seting
        return selectedTooltip;
    }

    /// <summary>
    /// The coroutine that positions the arrow.
    /// 
    /// It waits two frames so the layout update of the tooltip takes effect, then places the arrow
    /// next to the tooltip and shows it
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator DelayedPlaceArrow(Tooltip _tooltip)
    {
        // Two end-of-frame waits let the tooltip's layout and position settle before it is read.
        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        // Final placement of arrow
        arrow.anchoredPosition3D = _tooltip.GetComponent<RectTransform>().anchoredPosition3D;
        Vector3 _pivot = _tooltip.GetComponent<RectTransform>().pivot;

        // If the pivot is centered horizontally the arrow points up or down
        if (_pivot.x == 0.5f)
        {
            // Move the component to the right center position
            arrow.transform.position = arrow.transform.position + new Vector3(_tooltip.Offset.x, 0.0f, 0.0f);

            // Restore arrow when the _pivot is 0.5 on X
            if (_tooltip.Offset.y >= 0)
            {
                // A zero vertical offset counts as positive and rotates the arrow to 180 degrees.
                arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
            }
            else
            {
                arrow.transform.rotation = Quaternion.identity;
            }
        }
        else if (_pivot.y == 0.5f)
        {
            // If the pivot is centered vertically the arrow points left or right
            arrow.transform.position = arrow.transform.position + new Vector3(0.0f, _tooltip.Offset.y, 0.0f);

            // A zero horizontal offset picks the 90 degree rotation.
            if (_tooltip.Offset.x >= 0)
            {
                arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
            }
            else
            {
                arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));
            }
        }

        // If the pivot is centered on neither axis the arrow keeps its previous rotation and gets
        // no offset.
        arrow.gameObject.SetActive(true);

        // Make it the last object on the parenting so it is rendered on top
        arrow.transform.SetAsLastSibling();
    }
}
