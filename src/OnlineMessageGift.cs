/*
 * Shows a gift online message with a chest preview and lets the player open it. Pressing the
 * button asks the online manager to consume the message. On success, the body is deserialized into
 * concrete gifts plus a chest reward, merged into one registry and shown in the pending-gifts
 * rewards window, then the message is marked as acted on. Initialize must run first: it hooks the
 * button, sets its interactivity from whether the message was already acted on, and sets the flag
 * that lets OnEnable retry the chest snapshot.
 */
using System;
using GameSparks.RT;
using UnityEngine;
using UnityEngine.UI;

public class OnlineMessageGift : OnlineMessageAbstract {
	public RebornButton openGiftButton;
	public GameObject chestGameObject;
	public Thumbnail chestThumbnail;
	public ChestRewardGenerator chestRewardGenerator;
	public Image separator;
	public GameObject descriptionLabelGameObject;

	/// <summary>
	/// Becomes true only at the end of Initialize, so an OnEnable that fires before the message is
	/// assigned does nothing.
	/// </summary>
	private bool isSetup;

	public override void Initialize(OnlineMessage _onlineMessage) {
		base.Initialize(_onlineMessage);

		openGiftButton.OnClickEvent +=
			OnClikOpenGiftButton;

		openGiftButton.interactable = !_onlineMessage.actionPerformed;
		// Unity calls HideMessage by name 0.2 seconds later, so the message starts collapsed with
		// separator, button and description hidden.
		Invoke("HideMessage", 0.2f);
		chestGameObject.SetActive(true);
		RefreshChestImage();
		isSetup = true;
	}

	private void OnEnable() {
		if (!isSetup) return;
		if (chestThumbnail == null) return;
		if (chestThumbnail.isSetted) return;
		RefreshChestImage();
	}

	public override void OnClose() {
		base.OnClose();
		chestThumbnail.DestroyThumbnail();
	}

	public override void OnDestroy() {
		openGiftButton.OnClickEvent -=
			OnClikOpenGiftButton;
	}

	private void OnClikOpenGiftButton(GameObject _source) {
		// Measured on the unscaled clock, so the 0.75 s delay still elapses while the time scale
		// is zero.
		GFFUIFloat.NextClick = Time.unscaledTime + 0.75f;
		try {
			GFFOnlineManager.Instance.ConsumeMessage(onlineMessage.id,
				(success) => {
					if (success) {
						// The body is parsed only after the server confirms consumption; the chest
						// reward is generated from the fighters' tweaked metalevel and the chest
						// path in the body.
						var giftsContent = GFFSerializator<OnlineGiftMessageSO.GiftContent>.Deserialize(onlineMessage.body);
						var wrapper = new RewardsRegistry();

						var fighters = GiftManager.Instance.CreateGiftRegistry(
							titleLabel.text,
							giftsContent.concreteGifts.ToArray()
						);
						var rewards = chestRewardGenerator.GenerateReward(
							giftsContent.chestReward,
							GameFSM.gameData.GetFightersTweakedMetalevel(),
							giftsContent.chestModelPath, false
						);
						wrapper.Merge(fighters);
						wrapper.Merge(rewards);
						wrapper.chestPath = giftsContent.chestModelPath;
						wrapper.msg = RebornLocalization.Get(onlineMessage.titleKey);
						GFFUIFloat.NextClick = Time.unscaledTime + 0.5f;
						CityHud.Instance.OpenPendingGiftsRewardsWindow(wrapper);

						PerformAction();
					} else {
						ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("GENERAL_CONNECTION_ERROR"));
					}
				}
			);
		} catch (Exception) {
		}
	}

	public override void PerformAction() {
		base.PerformAction();
		openGiftButton.interactable = !onlineMessage.actionPerformed;
	}

	public override void ShowMessage() {
		base.ShowMessage();
		separator.gameObject.SetActive(true);
		openGiftButton.gameObject.SetActive(true);
		descriptionLabelGameObject.SetActive(true);
	}

	public override void HideMessage() {
		base.HideMessage();
		separator.gameObject.SetActive(false);
		openGiftButton.gameObject.SetActive(false);
		descriptionLabelGameObject.SetActive(false);
	}

	private void RefreshChestImage() {
		if (onlineMessage == null) return;
		if (string.IsNullOrEmpty(onlineMessage.chestModelPath)) return;
		if (chestThumbnail == null) return;
		StartCoroutine(CityHud.Instance.merchantWindow.CreateChestAsync(onlineMessage.chestModelPath, (obj) => {
			// The chest may finish loading after this component is destroyed or its object is
			// deactivated; the created object is then destroyed rather than snapshotted, and
			// OnEnable retries later while the thumbnail is still unset.
			if (this == null || !gameObject.activeSelf) {
				Destroy(obj);
				return;
			}
			chestThumbnail.TakeSnapshot(obj.name, obj, "DEFAULT");
		}));
	}
}
