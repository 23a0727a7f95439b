/*
 * Shows rarity as a row of star objects: a single rarity lights the first (int)rarity + 1 stars,
 * while a min–max range fills two groups, the second starting halfway along the array, and shows
 * the dash between them. The public methods first enable every star, then let ConfigureRarityStars
 * and ToggleRarityStars switch individual stars off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class RarityStars : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetRarity(Rarity _rarity)
	{
		ToggleRarityStars(0, rarityStars.Length, true);
		ConfigureRarityStars(_rarity, 0);
		// Hides every star past the rarity's count; a rarity value of 2 leaves indices 0–2 active.
		ToggleRarityStars((int)_rarity + 1, rarityStars.Length, false);

		if(dash != null)
		{
			dash.gameObject.SetActive(false);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetRarities(Rarity _min, Rarity _max)
	{
		if(_min == _max)
		{
			SetRarity(_min);
		}
		else
		{
			ToggleRarityStars(0, rarityStars.Length, true);
			ConfigureRarityStars(_min, 0);
			// The max group starts at half the array length, rounded; a 10-star array gives index
			// 5.
			ConfigureRarityStars(_max, Mathf.RoundToInt(rarityStars.Length / 2.0f));

			if(dash != null)
			{
				dash.gameObject.SetActive(true);
			}
		}
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetColor(Color _color)
	{
		int i = 0;
		for (; i < rarityStars.Length; ++i)
		{
			rarityStars[i].color = _color;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ConfigureRarityStars(Rarity _rarity, int _initialIndex)
	{
		int numberOfStars = (int)_rarity + 1;
		// Each group covers five slots from its start index, and stars after the active ones up to
		// that end are hidden.
		int end = _initialIndex + 4 + 1;
		for(int i = _initialIndex; i < numberOfStars; ++i)
		{
			rarityStars[i].gameObject.SetActive(true);
		}

		ToggleRarityStars(_initialIndex + numberOfStars, end, false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ToggleRarityStars(int _from, int _to, bool _toggle)
	{
		// Clamping keeps an end index past the array, such as a group's five-slot end, from going
		// out of range.
		if(_to > rarityStars.Length)
		{
			_to = rarityStars.Length;
		}

		for(int i = _from; i < _to; ++i)
		{
			rarityStars[i].gameObject.SetActive(_toggle);
		}
	}
}
