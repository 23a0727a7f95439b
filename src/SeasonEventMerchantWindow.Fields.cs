using UnityEngine;

public partial class SeasonEventMerchantWindow
{
    public enum ChestType
    {
        NAN,
        SMALL_CHEST,
        SPECIAL_CHEST
    }
}
