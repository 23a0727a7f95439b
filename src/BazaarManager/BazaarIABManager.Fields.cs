/*
 * Declares BazaarIABManager's settings, which are a key, a logs flag and a query attempt count,
 * and its private state: a second attempt counter, buying and registration flags, and lists of
 * shop items and SKU info.
 */
using BazaarPlugin;
using System.Collections.Generic;
using UnityEngine;

namespace BazaarManager
{
    public partial class BazaarIABManager
    {
        public string key;

        public bool logs;

        public int attemptsToQuerySkus;

        private int _attemptsToQuerySkus;

        private bool buying;

        private bool queryInventoryRegistered;

        private List<BravoShopItem> shopItems;

        private List<BazaarSkuInfo> skusInfo;
    }
}
