// Stand-in for Unity UI: UIBehaviour, the base of UI components, with the virtual hooks the frame loop calls.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnCanvasHierarchyChanged() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
