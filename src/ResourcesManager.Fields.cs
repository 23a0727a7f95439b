/*
 * Holds ResourcesManager's capacities, quantities wrapped in CryptedData around an empty
 * dictionary, ScrambledInt values by key, the two skip time cost equations and a payment flag.
 */
using System.Collections.Generic;
using ElmeNex.Core.Utils;

public partial class ResourcesManager<T>
{
    public Dictionary<string, int> capacities;
    public CryptedData<Dictionary<string, int>> quantities = new CryptedData<Dictionary<string, int>>(new Dictionary<string, int>());
    public bool registerPaymentFlag;
    public Dictionary<string, ScrambledInt> scrambledData = new Dictionary<string, ScrambledInt>();
    public GFFResourcesStepEquation skipTimeCost;
    public GFFResourcesStepEquation skipTimeCostForChests;
}
