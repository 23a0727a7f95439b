using UnityEngine;

public partial class ShopOffersManager
{
    public delegate void OfferConfigure();
}
