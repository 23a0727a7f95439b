// Stand-in for the Unity engine: AsyncOperation, a load that completes in a later frame.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float Progress;
        bool m_Done;
        Action<AsyncOperation> m_Completed;

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : Progress; } }
        public int priority { get; set; }
        /// <summary>
        /// Only stored here, since Complete never reads it, unlike Unity, which holds a scene load
        /// at 0.9 progress while this is false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_Done) value(this);
                else m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        internal void Complete()
        {
            if (m_Done) return;
            m_Done = true;
            if (m_Completed != null) m_Completed(this);
        }
    }
}
