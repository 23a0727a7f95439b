/*
 * Drives one resource's slider in the alchemist conversion panel. The slider counts conversion
 * steps, each worth the building's ratio of the resource. Every change recomputes the gold preview
 * and raises OnCalculateGold so the owning window can rebalance all bars. Initialize must run
 * before any slider change, because gold lookups need the building and ratio it stores.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.UI;
using System;

public partial class AlchemistResourceBar : MonoBehaviour
{

	public event CalculateGold OnCalculateGold;

	public void OnEnable()
	{
		m_resourceSlider.onValueChanged.AddListener(OnSliderChange);
	}

	public void OnDisable()
	{
		m_resourceSlider.onValueChanged.RemoveListener(OnSliderChange);
	}

	public void Initialize(Alchemist building)
	{
		m_building = building;	
		m_resourceName.text = RebornLocalization.Get(string.Format("_{0}", m_resourceType.ToString().ToUpper()));
		m_ratio = m_building.GetReadableConversionRatio(m_resourceType);

		m_resourceRatio.text = string.Format("x{0}", m_ratio.ToString());
		m_currentResourceQuantity.text = "0";
		m_goldFromResource.text = "0";
		m_goldFromResource.color = Color.white;


		var resourceIcon = GFFResourcesManager.Instance.GetResourceIcon(m_resourceType);

		for (int i = 0; i < m_resourceIcons.Length; i++)
		{
			m_resourceIcons[i].sprite = resourceIcon.sprite;
		}

		m_resourceSlider.value = 0;
		SetMaxValue(true);

	}

	/// <summary>
	/// True sets the cap to stored quantity divided by the ratio (100 stored at ratio 5 allows 20
	/// steps); false freezes the cap at the current position.
	/// </summary>
	public void SetMaxValue(bool storageCapacity)
	{
		if (storageCapacity)
			m_resourceSlider.maxValue = GFFResourcesManager.Instance.GetResource(m_resourceType, true) / m_ratio;
		else
			m_resourceSlider.maxValue = m_resourceSlider.value;
	}

	/// <summary>
	/// Removes the selected amount from stock, logs it and reinitializes the bar so its cap
	/// reflects what is left; resetting the slider to 0 also fires OnSliderChange and so
	/// OnCalculateGold.
	/// </summary>
	public void ConsumeSelectedQuantity()
	{
		GFFResourcesCollection resource = new GFFResourcesCollection();
		resource.type = m_resourceType;
		resource.quantity = GetRealValue(m_resourceSlider.value);
		GFFResourcesManager.Instance.TrySubstract(resource, null);
		EventTracker.Instance.RemoveResource(resource.type, resource.quantity, EventTracker.ResourcesEventsTypes.Alchemist, "Alchemist");
		m_resourceSlider.value = 0;
		Initialize(m_building);
	}

	public int CalculateGoldChange(float value)
	{
		return m_building.GetGoldFromResource(m_resourceType, GetRealValue(value));
	}

	public void SetPreviousValue()
	{
		m_resourceSlider.value = m_previousSliderValue;
	}

	public void SetNewValue()
	{
		m_previousSliderValue = m_resourceSlider.value;
	}

	public float GetPreviousValue()
	{
		return m_previousSliderValue;
	}

	public float GetCurrentValue()
	{
		return m_resourceSlider.value;
	}

	/// <summary>
	/// The window uses this to clamp the bar: the sign is dropped, the slider clamps the value to
	/// its range, the result becomes the previous value, and the assignment re-enters
	/// OnSliderChange.
	/// </summary>
	public void FillGoldWithResource(int quantity)
	{
		m_resourceSlider.value = Mathf.Abs(quantity);
		SetNewValue();
	}

	/// <summary>
	/// Reads the slider itself rather than the argument; positive gold shows green with a plus
	/// sign, zero or less shows white.
	/// </summary>
	private void OnSliderChange(float sliderValue)
	{
		m_totalGold = CalculateGoldChange(m_resourceSlider.value);

		if (m_totalGold > 0)
		{
			m_goldFromResource.text = string.Format("+{0}", m_totalGold.ToString());

			m_goldFromResource.color = Color.green;
		}
		else
		{
			m_goldFromResource.text = string.Format("{0}", m_totalGold.ToString());

			m_goldFromResource.color = Color.white;
		}

		m_currentResourceQuantity.text = GetRealValue(m_resourceSlider.value).ToString();

		if (OnCalculateGold != null)
			OnCalculateGold(this);
	}

	/// <summary>
	/// The slider position is truncated before scaling, so 3.7 steps at ratio 5 yields 15 units.
	/// </summary>
	private int GetRealValue(float value)
	{
		return (int)value * m_ratio;
	}

	public delegate void CalculateGold(AlchemistResourceBar resourcesBar);


}
