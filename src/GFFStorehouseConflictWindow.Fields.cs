/*
 * Fields of the partial GFFStorehouseConflictWindow class: two texts, an IsOpen flag, the current
 * and selected booster prefabs and the current booster's definition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFStorehouseConflictWindow
{
    public Text BoosterInfoText;
    public bool IsOpen;
    public Text PendingTimeText;
    public ConsumableBoosterPrefab currentBooster;
    public ConsumableBooster currentConsumableBoosterDefinition;
    public ConsumableBoosterPrefab selectedBooter;
}
