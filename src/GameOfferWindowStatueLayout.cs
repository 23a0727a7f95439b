/*
 * Fills a statue offer window: after the base layout opens, it shows highlighted items and one
 * chosen statue. It then shows either a full reward grid or a single highlighted booster,
 * depending on the offer's window layout, and finally the savings percentage. Close and
 * RestartContent hide the window and close the same three sub-panels that Open filled.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowStatueLayout : GameOfferWindowLayoutBase
{
  /// <summary>
  /// Declared with new rather than override, so it runs only when called through a reference typed
  /// as this class; a call through the base type runs base.Open alone.
  /// </summary>
  public new void Open(GameOffer _offer, string _titleKey, bool _openFromStore)
  {
    base.Open(_offer, _titleKey, _openFromStore);
    this.highlighteditems.Initialize(this.offerContent);
    // The index returned here must be valid for guaranteeStatues, since it is used directly to
    // pick the statue shown.
    this.highlightedStatue.Initialize(this.offerContent.guaranteeStatues[this.GetBetterStatueIndexAndAddedToProcessList()]);
    // The HIGHLITEDSTATUECONTENT layout copies every reward category into the grid and hides the
    // booster panel; any other layout hides the grid and shows only hard coins plus one booster
    // taken from guaranteeBoosters.
    if (this.currentOffer.content.windowLayout == GameOfferContent.GameOffersWindowLayout.HIGHLITEDSTATUECONTENT)
    {
      this.content.gameObject.SetActive(true);
      this.highlightedBooster.gameObject.SetActive(false);
      ChestReward.ChestRewardInfo _info = new ChestReward.ChestRewardInfo();
      _info.guaranteeForgeStone = this.offerContent.guaranteeForgeStone;
      _info.guaranteeResources = this.offerContent.guaranteeResources;
      _info.fixedItems = this.offerContent.fixedItems;
      _info.guaranteeStatues = this.offerContent.guaranteeStatues;
      _info.hardCoinsContent = this.offerContent.hardCoinsContent;
      _info.guaranteeConsumables = this.offerContent.guaranteeConsumables;
      _info.guaranteeBoosters = this.offerContent.guaranteeBoosters;
      _info.guaranteeCustomizationWildCard = this.offerContent.guaranteeCustomizationWildCard;
      this.content.Initialize(_info, this.itemsShown);
    }
    else
    {
      this.highlightedBooster.gameObject.SetActive(true);
      this.content.gameObject.SetActive(false);
      ChestReward.ChestRewardInfo _info1 = new ChestReward.ChestRewardInfo();
      _info1.hardCoinsContent = this.offerContent.hardCoinsContent;
      _info1.guaranteeBoosters.Add(this.GetBetterBoosterAndRemoveFromList(this.offerContent.guaranteeBoosters));
      this.highlightedBooster.Initialize(_info1);
    }
    this.savingPercentageText.text = RebornLocalization.GetAndReplace("STARTER_PACK_SAVE_PERCENTAJE", "[VALUE]", this.currentOffer.content.percentageOfSavings.ToString());
    RebornLocalizationExt.ArabicFix(this.savingPercentageText);
  }

  public override void Close(bool _withAnimation = true)
  {
    base.Close(true);
    this.RestartContent();
  }

  public void RestartContent()
  {
    base.gameObject.SetActive(false);
    this.highlighteditems.Close();
    this.content.Close();
    this.highlightedBooster.Close();
  }
}
