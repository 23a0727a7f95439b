/*
 * Caches the ScrollRect, its content and the axes enabled at Awake. DelayedUpdateBounds waits for
 * the end of the frame, then leaves each originally enabled axis scrollable only when the content
 * is larger than the viewport on that axis.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public partial class ScrollFitter : MonoBehaviour
{
    void Awake()
    {
        scroll = GetComponent<ScrollRect>();
        scrollTr = transform as RectTransform;
        contentTr = scroll.content;
        vertical = scroll.vertical;
        horizontal = scroll.horizontal;
    }

    void OnEnable()
    {
        UpdateBounds();
    }

    public void UpdateBounds()
    {
    }

    System.Collections.IEnumerator DelayedUpdateBounds()
    {
        yield return new WaitForEndOfFrame();

        if ( vertical )
        {
            scroll.vertical = contentTr.rect.height > scrollTr.rect.height;
        }

        if ( horizontal )
        {
            scroll.horizontal = contentTr.rect.width > scrollTr.rect.width;
        }
    }
}
