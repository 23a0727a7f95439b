/*
 * Rolls a rarity from per-rarity weights, where index i of rarityChances maps to the Rarity with
 * value i.
 */
using UnityEngine;

public partial class RandomRarity : MonoBehaviour
{
    public Rarity GetRarity()
    {
        // A copy is turned into running sums and divided by the total, so weights 2,1,1 become
        // 0.5,0.75,1 and the stored weights stay untouched.
        float[] rarityChanceClone = (float[]) rarityChances.Clone();
        float totalChance = rarityChanceClone[0];
        for(int i = 1; i < rarityChances.Length; i++)
        {
            totalChance += rarityChanceClone[i];
            rarityChanceClone[i] += rarityChanceClone[i - 1];
        }

        for(int i = 0; i < rarityChances.Length; i++)
        {
            rarityChanceClone[i] /= totalChance;
        }

        int chance = GetChanceIndex(rarityChanceClone);
        if (chance == -1)
            return Rarity.NONE;
        return (Rarity) chance;
    }

    private int GetChanceIndex(float[] _chances)
    {
        int chance = -1;
        float randomVal = UnityEngine.Random.value;
        for (int i = 0;i < _chances.Length;i++)
        {
            if(randomVal <= _chances[i])
            {
                chance = i;
                break;
            }
        }

        return chance;
    }
}
