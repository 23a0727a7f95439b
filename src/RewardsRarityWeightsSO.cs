/*
 * Asset mapping each rarity to an array of float keys; GetRarityAndKeys scans the entries in order
 * and returns the first whose rarity matches, or null when none does.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class RewardsRarityWeightsSO : ScriptableObject
{
    public RarityAndKeys[] rarityAndKeys;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public RarityAndKeys GetRarityAndKeys(Rarity _rarity)
    {
        RarityAndKeys[] keysArray = rarityAndKeys;

        for (int i = 0; i < keysArray.Length; i++)
        {
            RarityAndKeys currentKey = keysArray[i];

            if (currentKey.rarity == _rarity)
            {
                return currentKey;
            }
        }

        return null;
    }

    [System.Serializable]
    public class RarityAndKeys
    {
        public Rarity rarity;
        public float[] usedKeys;
    }
}
