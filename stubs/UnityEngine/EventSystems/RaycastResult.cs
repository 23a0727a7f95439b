// Stand-in for Unity UI: RaycastResult, one object hit by an EventSystem raycast.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public int sortingOrder;
    }
}
