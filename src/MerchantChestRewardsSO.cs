/*
 * Looks up a merchant chest's cost and contents, first by metalevel and then by chest size. A
 * metalevel past the end is clamped to the last entry, but a negative one is not clamped. Chest
 * sizes LOW, MID and HIGH index positions 0, 1 and 2, so each inner list must hold the entries in
 * that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MerchantChestRewardsSO : ScriptableObject
{
    [System.Serializable]
    public class MerchantInfoByLevel
    {
        public ChestSize kindOfChest;
        public float cost;

        public ChestReward.ChestRewardInfo chestContent;
    }

    [System.Serializable]
    public class MerchantChestKindOfChest
    {
        public List<MerchantInfoByLevel> infoByChestKind;
    }

    public List<MerchantChestKindOfChest> merchantInfoByLevel;
    public enum ChestSize : int { LOW = 0, MID = 1, HIGH = 2}



    public MerchantInfoByLevel GetMerchantInfo(int _metalevel, ChestSize _kindOfChest)
    {
        MerchantChestKindOfChest ls;
        
        if (_metalevel >= merchantInfoByLevel.Count)
        {
            _metalevel = merchantInfoByLevel.Count - 1;
        }
        
        ls = merchantInfoByLevel[_metalevel];

        return ls.infoByChestKind[(int) _kindOfChest];
    }
}
