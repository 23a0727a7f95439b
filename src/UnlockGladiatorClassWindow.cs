using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;
using System.Linq;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine.Analytics;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public partial class UnlockGladiatorClassWindow : GFFWindow
{
	#region Properties
	/// <summary>
	/// Set only through Open; the shop lookup and the unlock both read it, so it must be assigned
	/// before either runs.
	/// </summary>
	public FighterTypeUnlockSO.UnlockGroupSerializableContent UnlockGroup { get; private set; }

	#endregion
	
	#region Methods
	//////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary> Opens-up the window. </summary>
    /// <param name="_unlockGroupContent"> Group of fighters to be displayed. </param>
	//////////////////////////////////////////////////////////////////////////////////////////////////
    public void Open(FighterTypeUnlockSO _fighterUnlockTable, FighterTypeUnlockSO.UnlockGroupSerializableContent _unlockGroupContent)
    {
        base.Open();
        fighterUnlockTable = _fighterUnlockTable;

        // Must be set before SearchShopItemByUnlockGroup, which reads UnlockGroup to match the
        // shop item.
        UnlockGroup = _unlockGroupContent;

        // May be null when no shop item name contains the group name; the button still gets
        // initialised with it.
        unlockByInAppButton.shopItem = SearchShopItemByUnlockGroup();
        unlockByInAppButton.Init(fighterUnlockTable, UnlockGroup);

        gladiatorImage.sprite = UnlockGroup.sprite;
        gladiatorClass.text = RebornLocalization.Get(_unlockGroupContent.unlockGroup.ToString());
        gladiatorClass.ArabicFix();
    }

    
    //////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary> Closes the window. </summary>
	//////////////////////////////////////////////////////////////////////////////////////////////////
    public override void Close(bool _withAnimation = true)
    {
        // While a purchase is pending the close request is dropped, so the purchase callback still
        // finds the window and its button subscribed.
        if (ShopManager.Instance.PendingTransactions)
        {
            return;
        }
        base.Close(_withAnimation);
    }
    
    //////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary> Looks for the shop item according to group. </summary>
    /// <returns> Shop item </returns>
	//////////////////////////////////////////////////////////////////////////////////////////////////
    private BravoShopItem SearchShopItemByUnlockGroup()
    {
        // In case we could not find it, do not use it either
        BravoShopItem foundItem = null;
        // The loop does not stop on a match, so when several items contain the group name the last
        // one wins.
        for (int i = 0; i < listOfShopItems.Count; i++)
        {
            // This if won't work with Necro as its not an UnlockName for a shopitem
            if (listOfShopItems[i].inGameItemName.Contains(UnlockGroup.unlockGroup.ToString()))
            {
                foundItem = listOfShopItems[i];
            }
        }
        return foundItem;
    }
    #endregion

    #region Lifecycle
	//////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>	Callback, called when the enable. </summary>
	//////////////////////////////////////////////////////////////////////////////////////////////////
    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed on enable and removed on disable so a hidden window never unlocks fighters
        // and repeated opens never stack handlers.
        unlockByInAppButton.OnPurchaseSuccesfull += OnPurchaseSuccesfull;
    }
    
	//////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>	Callback, called when the is disable. </summary>
	//////////////////////////////////////////////////////////////////////////////////////////////////
    protected override void OnDisable()
    {
        base.OnDisable();
        unlockByInAppButton.OnPurchaseSuccesfull -= OnPurchaseSuccesfull;
    }
    #endregion


    #region Private methods
	//////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary> Unlock fighter by inApp. </summary>
	//////////////////////////////////////////////////////////////////////////////////////////////////
    private void UnlockFighter()
    {
        // The class is unlocked before a fighter is drawn, so the presentation shows a fighter
        // after the unlock is recorded.
        FighterManager.Instance.UnlockGladiatorTypeByInApp(UnlockGroup.unlockGroup);

        int levelType = GameFSM.gameData.GetHqLevel();
        
        FighterData unlockFighterData = FighterManager.Instance.GetRandomStatueFighter(m_freeStatueForUnlocks, levelType, null);
        // Every window is closed before the presentation window opens, so it appears with nothing
        // left behind it.
        CloseAll(null);
        CityHud.Instance.OpenGladiatorPresentationWindow(unlockFighterData, false, m_freeStatueForUnlocks, false, false, true);
    }
    #endregion
    #region Callbacks
    
	//////////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>   Callback, called when the purchase succeeds. </summary>
	//////////////////////////////////////////////////////////////////////////////////////////////////
    private void OnPurchaseSuccesfull()
    {
        UnlockFighter();
    }
    #endregion
}
