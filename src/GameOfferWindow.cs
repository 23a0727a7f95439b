/*
 * Routes an offer to one of six layout views by its window layout and relays their close events.
 * Open hooks every layout's OnCloseWindow to OnCloseOtherWindow and opens only the matching
 * layout. Close unhooks all six, closes every layout and raises OnCloseWindow itself.
 * canCloseWithBg on the optional shop window is set per layout and set back to true on any close.
 */
using UnityEngine;
using DG.Tweening;

public partial class GameOfferWindow: MonoBehaviour {
    public delegate void OnClose();
    public event OnClose OnCloseWindow; 

    public void Open(GameOffer _offer, string _titleKey, bool _openFromStore = false, GladiatorShopWindows _shopWindow = null) {
        shopWindow = _shopWindow; 

        // Each Open must be followed by Close before the next Open, or these handlers are added
        // again and a single layout close would raise OnCloseWindow several times.
        statueLayout.OnCloseWindow += OnCloseOtherWindow; 
        specialOffer.OnCloseWindow += OnCloseOtherWindow; 
        threeOffersLayout.OnCloseWindow += OnCloseOtherWindow; 
        threeOffersScrollLayout.OnCloseWindow += OnCloseOtherWindow; 
        unlockClassLayout.OnCloseWindow += OnCloseOtherWindow; 
        customizationLayout.OnCloseWindow += OnCloseOtherWindow; 

        if(_offer.content.windowLayout == GameOfferContent.GameOffersWindowLayout.ITEMSSCROOL || _offer.content.windowLayout == GameOfferContent.GameOffersWindowLayout.ITEMSSCROLLWITHBOOSTER) {
            if(shopWindow != null) shopWindow.canCloseWithBg = true; 
            specialOffer.Open(_offer, _titleKey, _openFromStore); 
        } else if(_offer.content.windowLayout == GameOfferContent.GameOffersWindowLayout.THREEOFFERS) {
            if(shopWindow != null) shopWindow.canCloseWithBg = true; 
            threeOffersLayout.Open(_offer, _titleKey, _openFromStore); 
        } else if(_offer.content.windowLayout == GameOfferContent.GameOffersWindowLayout.THREEOFFERSCROLL) {
            // The scrolling three-offer layout is the only case that stops the shop window from
            // closing on a background tap.
            if(shopWindow != null) shopWindow.canCloseWithBg = false; 
            threeOffersScrollLayout.Open(_offer, _titleKey, _openFromStore); 
        } else if(_offer.content.windowLayout == GameOfferContent.GameOffersWindowLayout.UNLOCKCLASS) {
            if(shopWindow != null) shopWindow.canCloseWithBg = true; 
            unlockClassLayout.Open(_offer, _titleKey, _openFromStore); 
        } else if(_offer.content.windowLayout == GameOfferContent.GameOffersWindowLayout.CUSTOMIZABLE) {
            if(shopWindow != null) shopWindow.canCloseWithBg = true; 
            customizationLayout.Open(_offer, _titleKey, _openFromStore); 
        } else {
            // Any layout value not matched above falls back to the statue layout.
            if(shopWindow != null) shopWindow.canCloseWithBg = true; 
            statueLayout.Open(_offer, _titleKey, _openFromStore); 
        }
    }


    /// <summary>
    /// Runs when any hooked layout closes itself: it re-enables background closing and forwards the
    /// close to this window's listeners.
    /// </summary>
    private void OnCloseOtherWindow() {
        if(shopWindow != null) shopWindow.canCloseWithBg = true; 
        if(OnCloseWindow != null) OnCloseWindow(); 
    }

    public void Close() {
        statueLayout.OnCloseWindow -= OnCloseOtherWindow; 
        specialOffer.OnCloseWindow -= OnCloseOtherWindow; 
        threeOffersLayout.OnCloseWindow -= OnCloseOtherWindow; 
        threeOffersScrollLayout.OnCloseWindow -= OnCloseOtherWindow; 
        unlockClassLayout.OnCloseWindow -= OnCloseOtherWindow; 
        customizationLayout.OnCloseWindow -= OnCloseOtherWindow; 

        if(shopWindow != null) shopWindow.canCloseWithBg = true; 

        specialOffer.Close(true); 
        threeOffersLayout.Close(true); 
        threeOffersScrollLayout.Close(true); 
        unlockClassLayout.Close(true); 
        statueLayout.Close(true); 
        customizationLayout.Close(true); 

        if(OnCloseWindow != null) OnCloseWindow(); 
    }
}
