/*
 * Keeps a UI element's anchors on the viewport position of a world transform, shifted along the
 * camera's right axis and world up by an offset. Init with a non-null target stores it and places
 * the element; after that, Update places it again every frame.
 */
using UnityEngine;

public partial class FloatingWidget : MonoBehaviour
{
    public bool setted { get; private set; }

    private void Awake()
    {
        setted = false;
        if (myRectTransform == null)
        {
            myRectTransform = GetComponent<RectTransform>();
        }
    }

    public void Init(Transform _target)
    {
        if (_target == null)
            return;

        if (!setted)
        {
            // The camera is taken only on the first successful Init.
            camera3D = Camera.main;
        }
        setted = true;

        target = _target;
        if (myRectTransform == null)
            myRectTransform = GetComponent<RectTransform>();
        Reposition();
    }

    public void Init(Transform _target, Vector2 _offset)
    {
        Init(_target);
        if (setted)
        {
            // The offset is set after Init has already placed the element, so it takes effect on
            // the next Update.
            offset = _offset;
        }
    }

    void Update()
    {
        if (setted)
        {
            Reposition();
        }
    }

    void Reposition()
    {
        Vector3 aux = Vector3.zero;
        Vector3 offs = camera3D.transform.right * offset.x;
        aux = camera3D.WorldToViewportPoint(target.position + offs + Vector3.up * offset.y);
        // Setting anchorMin and anchorMax to the same point pins the element to that viewport
        // position.
        myRectTransform.anchorMax = myRectTransform.anchorMin = new Vector2(aux.x, aux.y);
    }
}
