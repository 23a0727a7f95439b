/*
 * A buy-hard window variant with one extra button, which opens the VIP shop, logs the click and
 * closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class BuyHardWindowConstructionBecomeVIP : GFFBuyHardWindow
{
	protected override void OnEnable()
	{
		base.OnEnable();
		// Subscribing on enable and unsubscribing on disable keeps exactly one handler attached
		// per opening.
		this.becomeVIPAdvertButton.OnClickEvent += this.OnBecomeVIPClicked;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		this.becomeVIPAdvertButton.OnClickEvent -= this.OnBecomeVIPClicked;
	}

	private void OnBecomeVIPClicked(GameObject source)
	{
		ShopManager.Instance.OpenShopWindows(ShopOpenModes.VIP, "Finish Other Building Window", null, null);

		EventTracker.Instance.UIInteraction("Become VIP clicked", "Finish another building window", "Button");
		this.Close(false);
	}
}
