/*
 * Main merchant window. Open tracks the visit, hooks the hard-coin button, hides the resources
 * HUD, scrolls back to the left and initializes each chest column. Close reverses these steps and
 * also closes the preview window if it is open. CreateChestAsync loads a prefab from Resources and
 * passes a new instance, or null, to its callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MerchantWindow : GFFWindow
{
	public override void Open()
	{
		base.Open();
		EventTracker.Instance.OpenMerchantWindow();
		buyHardCoins.OnClickEvent += OnBuyHardCoinsClicked;
		CityHud.Instance.DisableResourcesHud();
		// Only x is reset; the vertical scroll position is kept.
		scroolContent.anchoredPosition = new Vector2(0f, scroolContent.anchoredPosition.y);
		for (int i = 0; i < chestColumns.Count; i++)
		{
			chestColumns[i].Initialize();
		}
	}

	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		// This removes the handler added in Open so handlers don't pile up over repeated opens.
		buyHardCoins.OnClickEvent -= OnBuyHardCoinsClicked;
		CityHud.Instance.ActivateResourcesHud();
		for (int i = 0; i < chestColumns.Count; i++)
		{
			chestColumns[i].OnCloseWindow();
		}
		if (CityHud.Instance.merchantPreviewWindow.IsOpened)
		{
			CityHud.Instance.merchantPreviewWindow.Close();
		}
	}

	public virtual IEnumerator CreateChestAsync(string _chest, System.Action<GameObject> _callback)
	{
		ResourceRequest resourceRequest = Resources.LoadAsync(_chest);
		yield return resourceRequest;
		GameObject gameObject = null;
		// If the path loads nothing, the callback receives null.
		if (!(resourceRequest == null) && !(resourceRequest.asset == null))
		{
			gameObject = Object.Instantiate(resourceRequest.asset) as GameObject;
		}
		_callback(gameObject);
	}

	public void OnBuyHardCoinsClicked(GameObject _source)
	{
		if (!GameFSM.Instance.IsTutorialActive())
		{
			ShopManager.Instance.OpenShopWindows(ShopOpenModes.REGULAR, "Merchant Window Add HardCoins Button");
		}
	}
}
