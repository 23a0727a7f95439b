/*
 * A Unity asset that stores one serializable live event for editing in the inspector, with
 * accessors to read, replace or version it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LiveEvent_", menuName = "Events/LiveEventData")]
public class LiveEventConfigurator : ScriptableObject
{
    [SerializeField]
    private SerializableLiveEvent m_liveEvent = null;

    public SerializableLiveEvent GetLiveEvent()
    {
        return m_liveEvent;
    }

    public void SetEvent(SerializableLiveEvent _event)

    {
        m_liveEvent = _event;
    }

    public void UpdateLiveEventVersion()
    {
        m_liveEvent.UpdateVersion();
    }
}
