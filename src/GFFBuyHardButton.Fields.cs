/*
 * Holds a hard-currency buy button's setup: current and original costs, message, title and target
 * keys, a context string, flags and a result callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFBuyHardButton
{
    /// <summary>
    /// Takes a bool result; as a delegate it is null until assigned, and invoking it while null
    /// throws.
    /// </summary>
    public Action<bool> buyCallback;

    public RebornButton buyHardButton;

    public string buyHardMessageKey;

    public string buyHardTitleKey;

    public string context;

    public ResourcesCollection<ResourceTypes>[] costs;

    public Text hardCostLabel;

    public bool launchConfirmationWindow;

    public ResourcesCollection<ResourceTypes>[] originalCost;

    public string targetKey;

    public bool timeToHardcoinsEquationForChests;
}
