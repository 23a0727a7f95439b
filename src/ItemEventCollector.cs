/*
 * Forwards the index and selection queries and both toggle calls to the IItemEventListener that
 * GetAnotherComponent returns in Awake; if none is returned, reads give 0 or false and toggles do
 * nothing.
 */
using ExtensionMethods;
using UnityEngine;

public partial class ItemEventCollector : MonoBehaviour, IItemEventListener
{
	public int Index
	{
		get
		{
			if (m_hasItem)
			{
				return m_item.Index;
			}
			return 0;
		}
	}

	public bool IsSelected
	{
		get
		{
			return m_hasItem && m_item.IsSelected;
		}
	}

	private void Awake()
	{
		m_item = this.GetAnotherComponent<IItemEventListener>();
		m_hasItem = m_item != null;
	}

	public void ToggleExpanded()
	{
		if (m_hasItem)
		{
			m_item.ToggleExpanded();
		}
	}

	public void ToggleSelected()
	{
		if (m_hasItem)
		{
			m_item.ToggleSelected();
		}
	}
}
