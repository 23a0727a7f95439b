using UnityEngine;

public partial class GladiatorOffersShopWindows
{
    public enum WindowStates
    {
        NONE,
        GETGLADIATOR,
        BOOSTGLADIATOR,
        HARDCOINS,
        VIP,
        CUSTOMIZATION,
        CONSUMABLES,
        FORGE,
        OFFERS
    }
}
