/*
 * Holds the unlock-class window's unlock table, class text and image, shop items, a free statue
 * asset and the in-app unlock button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UnlockGladiatorClassWindow
{
    public FighterTypeUnlockSO fighterUnlockTable;
    public Text gladiatorClass;
    public Image gladiatorImage;
    public List<BravoShopItem> listOfShopItems;
    public StatueSO m_freeStatueForUnlocks;
    public UnlockNewClassByInAppButton unlockByInAppButton;
}
