/*
 * Coordinates the alchemist panel's resource bars so that their combined gold stays within free
 * gold storage. Open caches current gold and capacity and initializes every bar. Each bar change
 * raises OnCalculateGold, which accepts decreases, reverts or clamps increases against free space,
 * and updates the totals and the convert button. A convert click adds the gold, has every bar
 * consume its resources, and then refreshes the cached gold figures.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class AlchemistWindow : GFFWindow
{
	protected override void OnEnable()
    {
		base.OnEnable();

        for (int i = 0; i < resources.Count; i++)
        {
            resources[i].OnCalculateGold += OnCalculateGold;
        }
        
		m_convertButton.OnClickEvent += OnClickConverButton;
    }

    protected override void OnDisable()
    {
		base.OnDisable();

        for (int i = 0; i < resources.Count; i++)
        {
            resources[i].OnCalculateGold -= OnCalculateGold;
        }

        m_convertButton.OnClickEvent -= OnClickConverButton;
    }

    public void Open(Building building)
	{
		base.Open();

		// The button stays hidden until a calculation produces positive gold.
		m_convertButton.gameObject.SetActive(false);
		
		m_building = (Alchemist)building;

		for(int i = 0; i < resources.Count; i++)
		{
			resources[i].Initialize(m_building);
		}

		m_currentGold = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD, true);
		m_goldStorage = GFFResourcesManager.Instance.GetMaxCapacity(ResourceTypes.GOLD);

		m_goldTotalToSum.color = Color.white;
		m_goldTotalToSum.text = "0";
		m_goldTotal.text = string.Format("{0}/{1} {2}",m_currentGold.ToString(), m_goldStorage.ToString(),RebornLocalization.Get("ALCHEMIST_WINDOW_MAX"));
	}

	/// <summary>
	/// Each bar's previous value is its last accepted position: accepted moves call SetNewValue,
	/// and rejected ones restore it with SetPreviousValue.
	/// </summary>
	private void OnCalculateGold(AlchemistResourceBar resourcesBar)
	{
		int maxSum = 0;
		int maxStorageQuantity = m_goldStorage - m_currentGold;

		m_totalGold = 0;

		// Lowering a bar can only reduce gold, so every current position is accepted without a
		// capacity check.
		if(resourcesBar.GetCurrentValue() < resourcesBar.GetPreviousValue())
		{
			for(int i = 0; i < resources.Count; i++)
			{
				m_totalGold += resources[i].CalculateGoldChange(resources[i].GetCurrentValue());
				resources[i].SetNewValue();
			}
		}
		else
		{
			m_totalGold = 0;

			for(int i = 0; i < resources.Count; i++)
			{
				maxSum += resources[i].CalculateGoldChange(resources[i].GetPreviousValue());
				m_totalGold += resources[i].CalculateGoldChange(resources[i].GetPreviousValue());
			}
			
			// If the last accepted positions alone overflow free space, every bar moves back to
			// them and the change is discarded.
			if(maxSum > maxStorageQuantity)
			{
				for(int i = 0; i < resources.Count; i++)
				{
					resources[i].SetPreviousValue();
				}
			}
			else
			{
				m_totalGold = 0;

				for(int i = 0; i < resources.Count; i++)
				{
					m_totalGold += resources[i].CalculateGoldChange(resources[i].GetCurrentValue());
					resources[i].SetNewValue();
				}

				// Example: capacity 1000 and current gold 900 leave 100 free; if the other bars
				// give 40 and the moved bar raises the total to 120, restValue is 60, the moved
				// bar is refilled with it, and the total is capped at 100.
				if (m_totalGold > maxStorageQuantity)
				{
					int totalGold = 0;
					for(int i = 0; i < resources.Count; i++)
					{
						if(resources[i] != resourcesBar)
							totalGold += resources[i].CalculateGoldChange(resources[i].GetCurrentValue());
					}

					var restValue = maxStorageQuantity - totalGold;
					resourcesBar.FillGoldWithResource(restValue);

					m_totalGold = maxStorageQuantity;
				}
			}
		}

		m_goldTotal.text = string.Format("{0}/{1} {2}", (m_currentGold + m_totalGold).ToString(), m_goldStorage.ToString(),RebornLocalization.Get("ALCHEMIST_WINDOW_MAX"));
		
		if (m_totalGold > 0)
		{
			m_convertButton.gameObject.SetActive(true);
			m_goldTotalToSum.color = greenColor;
			m_goldTotalToSum.text = string.Format("+{0}", m_totalGold.ToString());
		}
		else
		{
			m_convertButton.gameObject.SetActive(false);
			m_goldTotalToSum.color = Color.white;
			m_goldTotalToSum.text = string.Format("{0}", m_totalGold.ToString());
		}
	}

	/// <summary>
	/// True when adding the quantity would reach or pass gold capacity.
	/// </summary>
	bool CheckStorageOverflow(int goldQuantity)
	{
		bool toReturn = true;

		toReturn = m_currentGold + goldQuantity >= m_goldStorage;

		return toReturn;
	}

	void OnClickConverButton(GameObject source)
	{
		if (m_currentGold + m_totalGold > m_goldStorage)
			m_totalGold = m_goldStorage - m_currentGold;

		GFFResourcesManager.Instance.TryAdd(ResourceTypes.GOLD, m_totalGold, m_goldTotalToSum.transform, false, true, true);
		EventTracker.Instance.AddResource(ResourceTypes.GOLD, m_totalGold, EventTracker.ResourcesEventsTypes.Alchemist, "Alchemist");

		// Each consume resets its slider, which fires OnCalculateGold again; the cached gold is
		// refreshed afterwards for later calculations.
		for(int i = 0; i < resources.Count; i++)
		{
			resources[i].ConsumeSelectedQuantity();
		}

		m_currentGold = GFFResourcesManager.Instance.GetResource(ResourceTypes.GOLD, true);
		m_goldStorage = GFFResourcesManager.Instance.GetMaxCapacity(ResourceTypes.GOLD);
	}
}
