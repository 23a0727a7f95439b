// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject == null || m_Destroyed || !m_GameObject.activeInHierarchy || m_GameObject.IsAsset) return;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null) return;
                if (value) { Lifecycle.EnsureAwake(mb); Lifecycle.Call(mb, "OnEnable"); }
                else Lifecycle.Call(mb, "OnDisable");
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }
}
