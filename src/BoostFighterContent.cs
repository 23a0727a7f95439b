/*
 * Shows the booster offers for one fighter class at a time, with optional class tabs. Enabling the
 * object subscribes a handler to each of the four class buttons, and disabling it removes them.
 * Open either shows the class buttons and starts on sword-and-shield, or hides them and shows the
 * ALL set. Every class switch goes through RefreshItemsScroll. It fills offer1..offer3 with that
 * class's low, normal and high offers, then points m_itemsScroll at the class's table and type and
 * feeds it the high offer's chest reward.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class GladiatorOffersWindowBoost : MonoBehaviour {
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnEnable ()
    {
		// These subscriptions pair with the removals in OnDisable, so toggling the window on and
		// off does not stack duplicate handlers on the button events.
		m_swordAndShieldButton.OnClickEvent += OnSwordAndShieldButtonClicked;
		m_dualButton.OnClickEvent += OnDualButtonClicked;
		m_twoHandsButton.OnClickEvent += OnTwoHandsButtonClicked;		
		m_spearButton.OnClickEvent += OnSpearButtonClicked;
	}
    [MethodImpl(MethodImplOptions.NoInlining)]
	
    public void OnDisable ()
    {
		// Removes the same four handlers added in OnEnable, so a disabled window no longer reacts
		// to button clicks.
		m_swordAndShieldButton.OnClickEvent -= OnSwordAndShieldButtonClicked;
		m_dualButton.OnClickEvent -= OnDualButtonClicked;
		m_twoHandsButton.OnClickEvent -= OnTwoHandsButtonClicked;		
		m_spearButton.OnClickEvent -= OnSpearButtonClicked;		
	}
    [MethodImpl(MethodImplOptions.NoInlining)]
	
    public void Open()
	{
		// Activating the GameObject runs OnEnable when the component is enabled, so the button
		// handlers are in place before a class is chosen.
		gameObject.SetActive(true);
		if (m_splitItemsInClasses)
                    {
			// In split mode the window reopens on sword-and-shield every time: all glows are
			// cleared, that one glow is lit and the tabs are shown.
			TurnOffAllButtons();
			m_swordAndShieldGlow.SetActive(true);
			m_classesButtons.SetActive(true);
			RefreshItemsScroll(FighterTypes.SWORD_SHIELD);												
		}
		else{					
			// Without split mode the tabs are hidden, so the ALL set is the only one reachable,
			// and the glow objects are left untouched.
			m_classesButtons.SetActive(false);
			RefreshItemsScroll(FighterTypes.ALL);			
		}
	}								
    [MethodImpl(MethodImplOptions.NoInlining)]
	
		
	public void Close()
        {
		// Only the scroll is closed here; the three offer panels are next closed on the following
		// RefreshItemsScroll.
		m_itemsScroll.Close();		
		gameObject.SetActive(false);
	}
		
    [MethodImpl(MethodImplOptions.NoInlining)]
	
    private void RefreshItemsScroll(FighterTypes types)
	{		
		// A FighterTypes value that matches no case leaves table null, t as ALL and chestInfo
		// null, and these are still passed to m_itemsScroll below.
		GameObject table = null;														
		FighterTypes t = FighterTypes.ALL;
		ChestReward.ChestRewardInfo chestInfo = null;
		// All three offer panels are closed before any case re-initializes them, so a class switch
		// starts from closed panels.
		offer1.Close();
		offer2.Close();
		offer3.Close();
		switch (types){			
			case FighterTypes.ALL:
				table = m_generalTable.gameObject;
				t = FighterTypes.ALL;
				// Every case follows the same order: the LOW offer goes to offer1, NORMAL to
				// offer2 and HIGH to offer3.
				offer1.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_ALL_LOW));
				offer2.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_ALL_NORMAL));
				offer3.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_ALL_HIGH));
				// The chest contents shown in the scroll come only from the HIGH tier offer, which
				// is looked up a second time here.
				chestInfo = GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_ALL_HIGH).GetChestReward();
				break;
			case FighterTypes.DUAL_WEAPON:
				t = FighterTypes.DUAL_WEAPON;
				table = m_dualTable.gameObject;
				offer1.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_DUAL_LOW));
				offer2.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_DUAL_NORMAL));
				offer3.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_DUAL_HIGH));
				chestInfo = GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_DUAL_HIGH).GetChestReward();
				break;
			case FighterTypes.TWO_HANDED:
				t = FighterTypes.TWO_HANDED;
				table = m_twoHandsTable.gameObject;			
				offer1.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_TWO_HANDS_LOW));
				offer2.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_TWO_HANDS_NORMAL));
				offer3.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_TWO_HANDS_HIGH));
				chestInfo = GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_TWO_HANDS_HIGH).GetChestReward();
				break;		
			case FighterTypes.SWORD_SHIELD:				
				t = FighterTypes.SWORD_SHIELD;
				table = m_swordAndShieldTable.gameObject;				
				offer1.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_SS_LOW));
				offer2.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_SS_NORMAL));
				offer3.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_SS_HIGH));
				chestInfo = GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_SS_HIGH).GetChestReward();
				break;						
			case FighterTypes.SPEAR:				
				t = FighterTypes.SPEAR;
				table = m_spearTable.gameObject;				
				offer1.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_SPEAR_LOW));
				offer2.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_SPEAR_NORMAL));
				offer3.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_SPEAR_HIGH));
				chestInfo = GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.BOOSTER_GLAD_SPEAR_HIGH).GetChestReward();
				break;				
				
		}		
		// The scroll is closed, then retargeted to the new table and type, and only then
		// initialized, so it rebuilds for the selected class.
		m_itemsScroll.Close ();	
		m_itemsScroll.ChangeWeaponsTable(table);											
		m_itemsScroll.ChangeWeaponsType(t);
		
		//for chest content item on itemsScroll
		m_itemsScroll.Initialize(chestInfo);
	}	
		
    [MethodImpl(MethodImplOptions.NoInlining)]
	
    private void OnSwordAndShieldButtonClicked(GameObject _source)
	{
		// Each class handler runs the same three steps: it clears every glow, lights its own, then
		// rebuilds the offers and scroll. The _source argument is not read.
		TurnOffAllButtons();
		m_swordAndShieldGlow.SetActive(true);
		RefreshItemsScroll(FighterTypes.SWORD_SHIELD);						
	}
		
    [MethodImpl(MethodImplOptions.NoInlining)]
	
    private void OnDualButtonClicked(GameObject _source)
	{		
		TurnOffAllButtons();
		m_dualGlow.SetActive(true);
		RefreshItemsScroll(FighterTypes.DUAL_WEAPON);				
	}
		
    [MethodImpl(MethodImplOptions.NoInlining)]
	
    private void OnTwoHandsButtonClicked(GameObject _source)
	{
		TurnOffAllButtons();
		m_twoHandsGlow.SetActive(true);
		RefreshItemsScroll(FighterTypes.TWO_HANDED);						
	}
		
    [MethodImpl(MethodImplOptions.NoInlining)]
	
    private void OnSpearButtonClicked(GameObject _source)
	{		
		TurnOffAllButtons();
		m_spearGlow.SetActive(true);
		RefreshItemsScroll(FighterTypes.SPEAR);						
	}
		
    [MethodImpl(MethodImplOptions.NoInlining)]
	
    private void TurnOffAllButtons()
	{
		// After this clears all four glows, callers light exactly one, so a single class appears
		// selected.
		m_swordAndShieldGlow.SetActive(false);		
		m_dualGlow.SetActive(false);		
		m_twoHandsGlow.SetActive(false);
		m_spearGlow.SetActive(false);
	}		
}
