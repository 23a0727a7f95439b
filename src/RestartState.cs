/*
 * Builds, once through the static constructor, a shared list of object name strings for
 * RestartState; names such as "DefaultTransition(Clone)" keep Unity's suffix for instantiated
 * copies.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameFSM : MonoBehaviour
{
	public partial class RestartState : GameState
	{
		/// <summary>
		/// Readonly only fixes the reference; the list's contents could still be changed.
		/// </summary>
		readonly static List<string> exceptions;

		/// <summary>
		/// Runs once before RestartState is first used, so the list is filled before any instance
		/// reads it.
		/// </summary>
		static RestartState()
		{
			exceptions = new List<string>();
			exceptions.Add("GameFSM");

			// GFF
			exceptions.Add("[DOTween]");
			exceptions.Add("LoadingScene"); 
			// Must keep the "(Clone)" suffix to match an instantiated object's name exactly.
			exceptions.Add("DefaultTransition(Clone)"); 

			// YESLOGIN
			exceptions.Add("ShopManager");
			exceptions.Add("Adjust");
			exceptions.Add("AdjustPurchase");
			exceptions.Add("DeltaDNA.DDNA");
			exceptions.Add("FacebookLogin");
			exceptions.Add("prime[31]");
			exceptions.Add("Reporter");
			exceptions.Add("DebugErrorController");
			exceptions.Add("BlockPlayWindow");
			exceptions.Add("FabricInit");
			exceptions.Add("CrashlyticsInit");

			exceptions.Add("QualitySettingsConfigurator");
			exceptions.Add("TimeManager");
			exceptions.Add("Trophit(Clone)");
			exceptions.Add("imageDownloader");
			exceptions.Add("DeltaDNAAds.DDNASmartAds");
			exceptions.Add("AppsFlyerTrackerCallbacks");
			exceptions.Add("ResourcesManager");
			exceptions.Add("GameSparksUnity");
			exceptions.Add("ChestRewardGenerator");
			// IAP
			exceptions.Add("Unity IAP");
			exceptions.Add("IAPUtil");
			exceptions.Add("PurchaseInfoWindow");
		}
	}
}
