/*
 * Drives a window that shows three purchasable offers side by side. Open stores the offer, can
 * start a once-per-second countdown, localizes the title, requests a background image and gives
 * each offer panel its own in-app id and key. The countdown closes the window once server time
 * passes the expiry date. Close, whether reached from the countdown, the close button or a caller,
 * resets the panels, notifies the shop window and raises OnCloseWindow.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowThreeOffersLayout : MonoBehaviour
{
		public event GameOfferWindow.OnClose OnCloseWindow;

		/// <summary>
		/// The close-button handler is added here and removed in OnDisable, so it is attached only
		/// while the object is active.
		/// </summary>
		public void OnEnable()
		{
				if (this.closeButton != null)
				{
						this.closeButton.OnClickEvent += this.OnCliCkCloseButton;
				}
		}

		public void OnDisable()
		{
				if (this.closeButton != null)
				{
						this.closeButton.OnClickEvent -= this.OnCliCkCloseButton;
				}
		}

		public void Open(GameOffer _offer, string _titleKey, bool _openFromStore = false)
		{
				base.gameObject.SetActive(true);
				this.currentOffer = _offer;
				this.openFromStore = _openFromStore;
				if (this.currentOffer.properties.showDuration)
				{
						this.timer.SetActive(true);
						// SetTimer runs at once and then every second until RestartContent cancels
						// it.
						base.InvokeRepeating("SetTimer", 0f, 1f);
				}
				else
				{
						this.timer.SetActive(false);
				}
				if (this.titleText != null)
				{
						this.titleText.text = RebornLocalization.Get(_titleKey);
						RebornLocalizationExt.ArabicFix(this.titleText);
				}
				// The background stays hidden until ImageDonwloaded receives a texture.
				this.eventBackground.gameObject.SetActive(false);
				if (!string.IsNullOrEmpty(this.currentOffer.content.backgroundImagePath))
				{
						ImageDownloader.Instance.GetImage(this.currentOffer.content.backgroundImagePath, this.ImageDonwloaded, true);
				}
				// The key joins the offer id and the slot number, so an offer with id 7 gives 7_1,
				// 7_2 and 7_3 for the three panels.
				this.offer1.Initialize(_offer.content.offer1, _offer.properties.inApp1Id, string.Format("{0}_{1}", _offer.properties.id, 1), _offer.properties.consumeId, _offer.isStarterPack);
				this.offer2.Initialize(_offer.content.offer2, _offer.properties.inApp2Id, string.Format("{0}_{1}", _offer.properties.id, 2), _offer.properties.consumeId, _offer.isStarterPack);
				this.offer3.Initialize(_offer.content.offer3, _offer.properties.inApp3Id, string.Format("{0}_{1}", _offer.properties.id, 3), _offer.properties.consumeId, _offer.isStarterPack);
		}

		public void Close(bool _withAnimation = true)
		{
				base.gameObject.SetActive(false);
				this.RestartContent();
				// When opened from the store, only the offer window is closed; otherwise the whole
				// shop window is closed.
				if (this.openFromStore)
				{
						if (GladiatorShopWindows.Instance != null)
						{
								GladiatorShopWindows.Instance.CloseOfferWindow();
						}
				}
				else
				{
						GladiatorShopWindows.Instance.Close(null);
				}
				if (this.OnCloseWindow != null)
				{
						this.OnCloseWindow();
				}
		}

		public void RestartContent()
		{
				base.CancelInvoke("SetTimer");
				base.gameObject.SetActive(false);
				this.offer1.Close();
				this.offer2.Close();
				this.offer3.Close();
		}

		private void ImageDonwloaded(Texture2D _image)
		{
				// Unity's overloaded comparison makes this false once the component is destroyed,
				// so a download that finishes after the window is gone is ignored; a window that
				// is only inactive also skips the sprite.
				if (this != null)
				{
						if (base.gameObject.activeInHierarchy)
						{
								Sprite sprite = Sprite.Create(_image, new Rect(0f, 0f, _image.width, _image.height), new Vector2(0.5f, 0.5f));
								if (sprite != null)
								{
										this.eventBackground.gameObject.SetActive(true);
										this.eventBackground.sprite = sprite;
								}
						}
				}
		}

		private void SetTimer()
		{
				DateTime time = TimeManager.Instance.GetServerTime();
				TimeSpan timeSpan = this.currentOffer.properties.expireDate - time;
				// On expiry the window closes, and Close runs RestartContent, which cancels this
				// repeating call.
				if (timeSpan.TotalSeconds <= 0.0)
				{
						this.Close(true);
				}
				else
				{
						this.timerText.text = Reborn.TaskManaging.Task<ResourceTypes>.GetSpecialFormatedTime((float)timeSpan.TotalSeconds);
				}
		}

		private void OnCliCkCloseButton(GameObject _source)
		{
				this.Close(true);
		}
}
