/*
 * Saves a transform's parent and layer when the object is created, so that after the transform has
 * been reparented elsewhere it can be put back under that parent on that layer. ContainThis finds
 * the entry for a given transform, and IsValid makes the restore skip destroyed objects.
 */
using UnityEngine;

public class CityHudCanvasObjectCache
{
    private Transform m_objectTransform;
    private Transform m_originalParent;
    private int m_originalLayer;

    public CityHudCanvasObjectCache(Transform _objectTransform)
    {
        m_objectTransform = _objectTransform;
        m_originalParent = _objectTransform.parent;
        m_originalLayer = _objectTransform.gameObject.layer;
    }

    public void ReturnToOriginalParent()
    {
        if (IsValid())
        {
            m_objectTransform.MoveToLayer(m_originalLayer);      
            m_objectTransform.parent = m_originalParent;
        }
    }

    public bool ContainThis(Transform transform)
    {
        return m_objectTransform == transform;
    }

    public bool IsValid()
    {
        return m_objectTransform != null && m_originalParent != null;
    }
}
