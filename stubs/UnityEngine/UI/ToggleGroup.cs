// Stand-in for Unity UI: ToggleGroup; turning one of its toggles on turns the others off.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
                m_Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        internal bool AnyOtherOn(Toggle toggle)
        {
            return m_Toggles.Exists(t => t != toggle && t.isOn);
        }

        /// <summary>
        /// A toggle that is not in the group is accepted here, unlike Unity, whose NotifyToggleOn
        /// throws an ArgumentException for it.
        /// </summary>
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other != toggle && other.isOn)
                {
                    bool allow = m_AllowSwitchOff;
                    m_AllowSwitchOff = true;
                    other.isOn = false;
                    m_AllowSwitchOff = allow;
                }
            }
        }
    }
}
