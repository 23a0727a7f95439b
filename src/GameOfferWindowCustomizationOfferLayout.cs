/*
 * After the base layout opens the offer, writes its hard coin and customization wildcard counts
 * from contentToCreateReward into their two text labels.
 */
using UnityEngine; 
using UnityEngine.UI; 
using DG.Tweening;

public partial class GameOfferWindowCustomizationOfferLayout:GameOfferWindowLayoutBase {
    public override void Open(GameOffer _offer, string _titleKey, bool _openFromStore = false) {
        base.Open(_offer, _titleKey, _openFromStore); 
        hardCoinsText.text = contentToCreateReward.hardCoinsContent.ToString(); 
        customizationWildCardText.text = contentToCreateReward.guaranteeCustomizationWildCard.ToString(); 
    }
}
