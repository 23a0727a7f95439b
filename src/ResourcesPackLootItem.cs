using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class ResourcesPackLootItem : DynamicCurveLootItem
{
    
    /// <summary>
    /// Inits a reward with a random rarity and quantity
    /// </summary>
    /// <param name="_lootMetaLevel">Meta level</param>
    /// <param name="_rarity">Rarity of the item</param>
    /// <returns>Random reward of resource</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public RewardCollectionMonobehavior InitRandomReward(int _lootMetaLevel,Rarity _rarity)
    {
        Rarity rarity;
        int quantity;
        // With a fixed rarity, the quantity is read at the first curve offset from the meta level
        // that yields that rarity, clamped to the array.
        if(_rarity != Rarity.NONE)
        {
            rarity = _rarity;
            int offset = 0;
            if(_rarity == rarity2)
                offset = upperClamp;
            else if(_rarity == rarity1)
                offset = Mathf.CeilToInt(upperClamp / 2.0f);
            int index = Mathf.Clamp(_lootMetaLevel + offset, 0, quantities.Length - 1);
            quantity = quantities[index];
        }
        else
        {
            // Rolls the rarity and the quantity together from the level window.
            ComputeRarityAndQuantity(_lootMetaLevel,out rarity,out quantity);
        }

        //Instantiate and set reward
        ResourcesPackLootItem resourcePackLootTable = Instantiate(this);
        RewardCollectionMonobehavior reward = resourcePackLootTable.GetComponent<RewardCollectionMonobehavior>();
        reward.reward.quantity = quantity;
        reward.reward.rarity = rarity;

        return reward;
    }

    /// <summary>
    /// Compute the rarity and the quantity for a reward with _lootMetaLevel
    /// </summary>
    /// <param name="_lootMetaLevel">Meta level of the loot box</param>
    /// <param name="_rarity">Output random rarity</param>
    /// <param name="_quantity">Output quantity with _rarity</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ComputeRarityAndQuantity(int _lootMetaLevel,out Rarity _rarity,out int _quantity)
    {
        // Compute the number of items to evaluate
        int minIndex = Mathf.Max(0,_lootMetaLevel - lowerClamp);
        int maxIndex = Mathf.Min(_lootMetaLevel + upperClamp, quantities.Length - 1);

        // Make chances and rarities arrays
        float[] chances = new float[maxIndex-minIndex + 1];
        Rarity[] rarities = new Rarity[chances.Length];
        float chanceSum = 0;

        // Set chances and rarities
        int itr = minIndex;
        for(int i = 0;i < chances.Length;i++,itr++)
        {
            // Calculate the current axis value
            int k = itr - _lootMetaLevel;            
            
            // Compute the chance
            if(k < 0)
            {
                // Is in the left side of the curve
                float normalizedCurveInputValue = (float)k / lowerClamp;
                chances[i] = rarityCurve.curve.Evaluate(normalizedCurveInputValue);
            }
            else
            {
                // Is in the rigth side of the curve
                float normalizedCurveInputValue = (float)k / upperClamp;
                chances[i] = rarityCurve.curve.Evaluate(normalizedCurveInputValue);
                
                // Set special rarity flags
                if(k == upperClamp)
                    rarities[i] = rarity2;
                else if(k >= upperClamp / 2.0f)
                    rarities[i] = rarity1;
            }
            
            // Accumulate chances
            chanceSum += chances[i];
        }
           
        // Generate a random float in the range [0,chanceSum]
        float r = UnityEngine.Random.Range(0,chanceSum);
        
        // Subtracting weights from r lands on the first slot where the cumulative sum reaches r.
        // When r is 0, the first slot is chosen even if its weight is 0.
        int rarityIndex = -1;
        int quantityIndex = -1;
        for(int i = 0;i < chances.Length;i++)
        {
            r -= chances[i];
            if(r <= 0.0f)
            {
                quantityIndex = i + minIndex;                
                rarityIndex = i;
                break;
            }
        }        
        _rarity = rarities[rarityIndex];
        _quantity = quantities[quantityIndex];
    }
}
