/*
 * Converts resource quantities to gold using per-resource rate tables indexed by level. Each rate
 * is gold per unit, the readable ratio is its rounded inverse, and the max level is the length of
 * the first entry's table.
 */
using UnityEngine;

public partial class Alchemist : Building {

	[System.Serializable]
	public class ConversionRateAndResource
	{
		public  ResourceTypes m_resource;
		public  float[] convertionRate;
		
	}
	
	public	int GetGoldFromResource(ResourceTypes resource, int quantity)
	{
		int gold = 0;
		float conversionRatio = 0;

		conversionRatio = GetConversionRatio (resource);

		// For example, 250 units at a ratio of 0.02 round to 5 gold.
		gold = Mathf.RoundToInt(quantity * conversionRatio);
		
		return gold;
	}
	
	public	int GetReadableConversionRatio(ResourceTypes resource)
	{
		int readableRatio = 0;
		float resourceRatio;

		resourceRatio = GetConversionRatio (resource);
		
		// For example, a ratio of 0.02 reads as 50 units per gold.
		readableRatio = Mathf.RoundToInt(1 / resourceRatio);
		return readableRatio;
	}
	
	public	int GetReadableConversionRatio(ResourceTypes resource, int level)
	{
		int readableRatio = 0;
		float resourceRatio;
		
		resourceRatio = GetConversionRatio (resource, level);
		
		readableRatio = Mathf.RoundToInt(1 / resourceRatio);
		return readableRatio;
	}
	
	public	float GetConversionRatio(ResourceTypes resource)
	{
		float ratio = 0;

		// If several entries match, the last one wins, and an unlisted resource gives 0.
		// GetLevel() - 1 maps level 1 to index 0.
		for(int i = 0; i < resourcesConvertionRates.Length; i++)
		{
			if(resourcesConvertionRates[i].m_resource == resource)
			{
				ratio = resourcesConvertionRates[i].convertionRate[GetLevel() - 1];
			}
		}
		
		return ratio;
	}
	
	public	float GetConversionRatio(ResourceTypes resource, int level)
	{
		float ratio = 0;
		
		// Levels at or past the table length are clamped to the last index, and the level is then
		// used directly as the index.
		if (level >= GetMaxLevel())
			level = GetMaxLevel() - 1; 
		for(int i = 0; i < resourcesConvertionRates.Length; i++)
		{
			if(resourcesConvertionRates[i].m_resource == resource)
			{
				ratio = resourcesConvertionRates[i].convertionRate[level];
			}
		}
		
		return ratio;
	}
	
	public	int GetMaxLevel()
	{
		int levelNum = 0;
		
		// An empty rate list gives 0.
		if(resourcesConvertionRates.Length > 0)
			levelNum = resourcesConvertionRates[0].convertionRate.Length;
		
		return levelNum;
	}
}
