/*
 * Shows three offers in a scrolling layout, with separate buy buttons for the second and third
 * in-app products. Open fills the items scroll with offer1, binds buy buttons 2 and 3 to their
 * shop items, resets the scroll position and selects the first offer. Scrolling then reports an
 * index, and SetInAppState uses it to switch the rewards shown.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowThreeOffersScrollLayout : GameOfferWindowLayoutBase, IScrollIndex
{
		/// <summary>
		/// While any of the three inner scrolls is being dragged, the main scroll is disabled so
		/// the drag does not also move the outer scroll.
		/// </summary>
		private void Update()
		{
				if (!this.scroll1.IsDragging && !this.scroll2.IsDragging && !this.scroll3.IsDragging)
				{
						this.mainScroll.enabled = true;
				}
				else
				{
						this.mainScroll.enabled = false;
				}
		}

		protected override void OnEnable()
		{
				base.OnEnable();
				// Handlers are added here and removed in OnDisable, so click and purchase events
				// from buttons 2 and 3 are received only while the object is active.
				this.buyButton2.buyButton.OnClickEvent += this.OnClickBuyButton;
				this.buyButton3.buyButton.OnClickEvent += this.OnClickBuyButton;
				this.buyButton3.OnPurchaseSuccesfull += this.OnPurchaseSuccesfull;
				this.buyButton2.OnPurchaseSuccesfull += this.OnPurchaseSuccesfull;
		}

		protected override void OnDisable()
		{
				base.OnDisable();
				this.buyButton2.buyButton.OnClickEvent -= this.OnClickBuyButton;
				this.buyButton3.buyButton.OnClickEvent -= this.OnClickBuyButton;
				this.buyButton3.OnPurchaseSuccesfull -= this.OnPurchaseSuccesfull;
				this.buyButton2.OnPurchaseSuccesfull -= this.OnPurchaseSuccesfull;
		}

		public override void Open(GameOffer _offer, string _titleKey, bool _openFromStore = false)
		{
				base.Open(_offer, _titleKey, _openFromStore);
				this.itemsScrollManager.Initialize(_offer.content.offer1);
				this.buyButton2.shopItem = ShopManager.Instance.GetItemFromId(this.currentOffer.properties.inApp2Id);
				this.buyButton2.Init();
				this.buyButton3.shopItem = ShopManager.Instance.GetItemFromId(this.currentOffer.properties.inApp3Id);
				this.buyButton3.Init();
				this.scrollParent.transform.SetLocalPositionX(1886f);
				// Starts on the first offer so the rewards shown match offer1, which also fills
				// the items scroll.
				this.SetInAppState(0);
				this.offer1.Initialize(_offer.content.offer1);
				this.offer2.Initialize(_offer.content.offer2);
				this.offer3.Initialize(_offer.content.offer3);
		}

		public override void Close(bool _withAnimation = true)
		{
				base.Close(true);
				this.itemsScrollManager.Close();
				this.offer1.Close(true);
				this.offer2.Close(true);
				this.offer3.Close(true);
		}

		/// <summary>
		/// Called through IScrollIndex with the new scroll index.
		/// </summary>
		public void OnScrollChangeIndex(int _index)
		{
				this.SetInAppState(_index);
		}

		public void RestartContent()
		{
				base.gameObject.SetActive(false);
				this.itemsScrollManager.Close();
				this.offer1.Close(true);
				this.offer2.Close(true);
				this.offer3.Close(true);
		}

		/// <summary>
		/// Maps scroll index 0, 1 and 2 to offer1, offer2 and offer3 with reward numbers 1, 2 and
		/// 3; for example, index 1 builds rewards from offer2 with number 2. Any other index
		/// changes nothing.
		/// </summary>
		public void SetInAppState(int index)
		{
				if (index == 1)
				{
						this.SetContentToCreateReward(this.currentOffer.content.offer2, 2);
				}
				else if (index == 0)
				{
						this.SetContentToCreateReward(this.currentOffer.content.offer1, 1);
				}
				else if (index == 2)
				{
						this.SetContentToCreateReward(this.currentOffer.content.offer3, 3);
				}
		}

}
