/*
 * Scrolling item-list version of the offer layout. The base Open sets offerContent, which is then
 * handed to both the layout content and the infinite scroll. Close always runs the base close and
 * then RestartContent, which hides the object and resets both.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using static ChestReward;

public partial class GameOfferWindowItemsScrollLayout : GameOfferWindowLayoutBase
{
    public override void Open(GameOffer _offer, string _titleKey, bool _openFromStore)
    {
        base.Open(_offer, _titleKey, _openFromStore);
        layoutContent.Initialize(offerContent);

        infinityScroll.Initialize(offerContent);
    }

    /// <inheritdoc />
    public override void Close(bool _withAnimation = true)
    {
        // _withAnimation is ignored, and true is always passed on.
        base.Close(true);
        RestartContent();
    }

    public void RestartContent()
    {
        base.gameObject.SetActive(false);

        layoutContent.RestartContent();
        infinityScroll.Close();
    }
}
