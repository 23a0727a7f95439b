/*
 * Enables or disables the other MonoBehaviours on this object depending on whether its
 * RectTransform overlaps the parent ScrollRect's rect widened by distanceMargin. The check runs on
 * each scroll value change, in LateUpdate when the tracked item has moved, and regardless of state
 * through ForceRefresh. Overlap is tested in the scroll's local space, and OnShown reports each
 * change. Remove detaches the scroll listener and by default destroys the component.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class ScrollAutoHideElement : MonoBehaviour
{
    public event Action<bool> OnShown;

    void Awake()
    {
        shown = false;

        // recache for move between parents
        if ( scroll == null )
        {
            scroll = GetComponentInParent<ScrollRect>();
        }

        scroll.onValueChanged.AddListener(OnScrollMoved);

        tr = transform as RectTransform;

        // Cached once, so components added later are never toggled.
        m_monoArray = GetComponents<MonoBehaviour>();
    }

    IEnumerator Start()
    {
        // Waits until the end of the first frame so layout has placed the item before its baseline
        // position is recorded.
        yield return new WaitForEndOfFrame();

        if ( m_itemTransform != null )
        {
            lastLocalPosition = m_itemTransform.localPosition;
        }
    }

    void OnEnable()
    {
        // The widened rect is cached here, so a change to distanceMargin only applies after the
        // object is enabled again.
        m_scrollRect = GetScrollRect();
    }

    void OnDestroy()
    {
        Remove(false);
    }

    void LateUpdate()
    {
        Vector3? tmpPos;

        tmpPos = lastLocalPosition;

        if ( tmpPos == null ||  m_itemTransform == null )
        {
            return;
        }

        Vector3 currPos = m_itemTransform.localPosition;
        Vector3? lastPos = lastLocalPosition;
        // Only a change in local position triggers a recheck, so an item that stays still costs
        // one comparison per frame.
        if ( lastPos == null || currPos != lastPos.GetValueOrDefault() )
        {
            lastLocalPosition = m_itemTransform.localPosition;
            ScrollRectUpdate(false);
        }
    }

    void OnScrollMoved(Vector2 _pos)
    {
        ScrollRectUpdate(false);
    }

    public void Remove(bool _destroy = true)
    {
        if ( scroll != null )
        {
            scroll.onValueChanged.RemoveListener(OnScrollMoved);
        }

        if ( _destroy )
        {
            Destroy(this);
        }
    }

    private void ScrollRectUpdate(bool forced)
    {
        // If the gameobject is disabled, it erroneously thinks that this object is visible
        if ( gameObject.activeInHierarchy == false )
        {
            // break out before anything gets done
            return;
        }

        // get rect from scroll root, bring into local space
        Rect rect = RectRelativeTo(tr, scroll.transform);

        bool bOverlapping = m_scrollRect.Overlaps(rect);
        // Acts only when visibility flips, unless forced, so repeated scroll events with the state
        // unchanged do nothing.
        if ( forced || shown != bOverlapping )
        {
            shown = bOverlapping;

            // doing this instead of SetActive such that we can update dependant components
            // such as an enabled LayoutElement still being ignored
            MonoBehaviour[] monoArray = m_monoArray;
            for( int i = 0; i < monoArray.Length; ++i )
            {
                MonoBehaviour mono = monoArray[i];
                // Skips this component so it keeps receiving scroll events, and skips only the
                // exact LayoutElement type.
                if ( mono == this || mono.GetType() == typeof(LayoutElement) || mono == null )
                {
                    continue;
                }
                mono.enabled = shown;
            }

            if ( OnShown != null )
            {
                OnShown(shown);
            }
        }
    }

    private Rect GetScrollRect()
    {
        Rect rect = ((RectTransform) scroll.transform).rect;

        // Widens every side by distanceMargin: x from -100 to 100 with margin 50 becomes -150 to
        // 150, so items up to 50 units outside still count as shown.
        rect.xMin -= distanceMargin;
        rect.xMax += distanceMargin;

        rect.yMin -= distanceMargin;
        rect.yMax += distanceMargin;

        return rect;
    }

    private Rect RectRelativeTo(RectTransform _from, Transform _to)
    {
        Vector3 bl = new Vector2(_from.rect.xMin, _from.rect.yMin);
        Vector3 tr = new Vector2(_from.rect.xMax, _from.rect.yMax);

        // Maps the item's local corners to world space, then into the scroll's local space.
        Matrix4x4 matrix = _to.worldToLocalMatrix * _from.localToWorldMatrix;
        bl = matrix.MultiplyPoint(bl);
        tr = matrix.MultiplyPoint(tr);

        return new Rect
        {
            xMin = bl.x,
            yMin = bl.y,
            xMax = tr.x,
            yMax = tr.y
        };
    }

    public void ForceRefresh()
    {
        ScrollRectUpdate(true);
    }
}
