/*
 * Shows one customization inventory entry, either a hard-coin icon or a tinted bottle, along with
 * an optional count label. Initialize sets the kind, tint, gradient and sprites. Add and Subtract
 * then change the count and can destroy the object when the count drops to zero or below. Awake
 * can set the bottle type in advance by matching the liquid sprite that was placed in the scene.
 */
using System.Runtime.CompilerServices;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class UICustomizationItem : MonoBehaviour
{
	public bool IsHardCoin
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_isHardCoin;
		}
	}

	public TintType BottleType
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_bottleType;
		}
	}

	public Color Tint
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_tint;
		}
	}

	public Color Gradient1
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_gradient.vertex1;
		}
	}

	public Color Gradient2
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_gradient.vertex2;
		}
	}

	public TintReward Data
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_data;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			m_data = value;
		}
	}

	public int Amount
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return m_amount;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			// The count is reset first so the new value replaces the old one. Because
			// destroyOnZero is false, setting 0 or a negative value refreshes the label and never
			// destroys the item.
			m_amount = 0;
			Add(value, destroyOnZero: false);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Awake()
	{
		if (m_bottleGroup != null && m_bottleGroup.activeInHierarchy)
		{
			m_gradient = m_liquidImage.GetComponent<GradientV2>();
			// The liquid sprite's position in m_liquidSprites is cast to TintType, so the array
			// order must match the enum order. If no sprite matches, the default m_bottleType is
			// kept.
			for (int index = 0; index < m_liquidSprites.Length; index++)
			{
				if (m_liquidImage.sprite == m_liquidSprites[index])
				{
					m_bottleType = (TintType)index;
					break;
				}
			}
			// Marks the gradient component as already cached, so Initialize skips looking it up
			// again.
			m_isSetup = true;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(TintReward reward, int amount = 0, bool showNumber = false)
	{
		m_data = reward;
		// Only this overload stores the reward in m_data. Its showNumber defaults to false, while
		// the other overload defaults to true.
		Initialize(isHardCoin: false, amount, reward.TintType, reward.Color, reward.ColorGradient1, reward.ColorGradient2, showNumber);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(bool isHardCoin, int amount, TintType bottleType, Color tint, Color gradient1, Color gradient2, bool showNumber = true)
	{
		m_isHardCoin = isHardCoin;
		m_amount = amount;
		m_tint = tint;
		m_bottleType = bottleType;
		m_showNumber = showNumber;
		int index = (int)bottleType;
		if (m_numberText != null)
		{
			m_numberText.enabled = showNumber;
		}
		if (m_hardCoinGroup != null)
		{
			m_hardCoinGroup.SetActive(isHardCoin);
		}
		if (m_bottleGroup != null)
		{
			m_bottleGroup.SetActive(!isHardCoin);
		}
		// If the bottle type falls outside the sprite arrays, the bottle visuals are left as they
		// were.
		if (!m_isHardCoin && index >= 0 && index < m_bottleSprites.Length)
		{
			if (!m_isSetup)
			{
				m_gradient = m_liquidImage.GetComponent<GradientV2>();
			}
			m_bottleImage.sprite = m_bottleSprites[index];
			m_liquidImage.sprite = m_liquidSprites[index];
			m_liquidImage.color = Color.white;
			m_gradient.vertex1 = gradient1;
			m_gradient.vertex2 = gradient2;
			// Turning the gradient off and back on makes Unity run its disable and enable
			// callbacks after the new vertex colors have been set.
			m_gradient.enabled = false;
			m_gradient.enabled = true;
		}
		if (showNumber && m_numberText != null)
		{
			m_numberText.text = amount.ToString();
			// The label is shown only for positive counts. For example, Initialize with amount 0
			// and showNumber true sets the text to "0" but hides it.
			m_numberText.enabled = m_amount > 0;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool IsSameType(UICustomizationItem other)
	{
		if (other == null)
		{
			return false;
		}
		if (other.IsHardCoin != IsHardCoin)
		{
			return false;
		}
		if (other.BottleType != BottleType)
		{
			return false;
		}
		// The amount and the reward data are not compared, so two stacks of the same tint count as
		// the same type.
		return other.Tint == Tint;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Add(int amount, bool destroyOnZero = true)
	{
		m_amount += amount;
		if (destroyOnZero && m_amount <= 0)
		{
			// For example, a count of 2 followed by Subtract(3) gives -1, and the object is
			// destroyed. The return skips the label update.
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		if (m_showNumber && m_numberText != null)
		{
			m_numberText.text = m_amount.ToString();
			m_numberText.enabled = m_amount > 0;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Subtract(int amount, bool destroyOnZero = true)
	{
		Add(-amount, destroyOnZero);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetRedText(bool state)
	{
		if (m_numberText != null)
		{
			m_numberText.color = (state ? Color.red : Color.white);
		}
	}
}
