/*
 * Drives one chest panel of a season merchant window. Initialize uses the serialized chest type to
 * pick that chest's open cost, purchase bundle, prefab path and contents from the event, then
 * fills the resource bar, open button and purchase icon, and starts an async thumbnail render. The
 * resource handler it subscribes rebuilds the open button whenever resources change, and all its
 * subscriptions are removed on scene exit. Buying closes the window until the purchase window
 * calls back; opening pays the cost and hands off to the window's reward display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MerchantResourcesBarUpdate))]
public class SeasonEventMerchantWindowChest : MonoBehaviour
{
	[Header("Components")]
	public MerchantResourcesBarUpdate 	userResources 	= null	;
	public RebornButton		buyButton 		= null	;
	public GFFMultiResourceButton	openButton 		= null	;
	public OpenChest		chest 			= null	;
	public Thumbnail		thumbnail 		= null	;

	[Header("Internal Data")]
	public SeasonEventMerchantWindow.ChestType	type 			= SeasonEventMerchantWindow.ChestType.NAN	;
	public GFFResourcesCollection[]				costToOpen		= null										;
	public GFFResourcesCollection[]				resourcesToBuy	= null										;
	public GFFResourceIconPair						buyResource 	= null										;
	public SeasonEventMerchantWindow			window			= null										;
	public string								chestPath		= null										;
	public ChestReward.ChestRewardInfo				chestContent	= null										;

	public void Initialize( SerializableCarnival _event, SeasonEventMerchantWindow _window )
	{
		// Removing before adding keeps a single subscription when Initialize runs more than once.
		buyButton.OnClickEvent -= OnClickBuyButton;
		buyButton.OnClickEvent += OnClickBuyButton;

		GFFResourcesManager.Instance.OnResourcesModified -= UpdateResources;
		GFFResourcesManager.Instance.OnResourcesModified += UpdateResources;

		GameFSM.SceneExit -= OnSceneExit;
		GameFSM.SceneExit += OnSceneExit;

		window = _window;

		// Any type other than SMALL_CHEST, including NAN, takes the special chest data.
		if( type == SeasonEventMerchantWindow.ChestType.SMALL_CHEST )
		{
			costToOpen = _event.GetSmallChestOpenCost();
			resourcesToBuy = _event.GetSmallChestResourcesToBuy();
			chestPath = _event.GetSmallChestPath();
			chestContent = _event.GetSmallChestContent();
		}
		else
		{
			costToOpen = _event.GetSpecialChestOpenCost();
			resourcesToBuy = _event.GetSpecialChestResourcesToBuy();
			chestPath = _event.GetSpecialChestPath();
			chestContent = _event.GetSpecialChestContent();
		}

		// Only the first cost entry sets which resource the bar shows, so costToOpen must hold at
		// least one entry.
		userResources.type = costToOpen[0].type;
		userResources.UpdateResourceValues();

		openButton.Initialize( costToOpen, 10000000, OnClickOpenButton, "_GET_IT", null );
		buyResource.Set( resourcesToBuy[0].quantity, GFFResourcesManager.Instance.GetResourceIcon( resourcesToBuy[0].type ).sprite );

		CreateRender( chestPath );
	}

	private void OnSceneExit()
	{
		buyButton.OnClickEvent -= OnClickBuyButton;
		GFFResourcesManager.Instance.OnResourcesModified -= UpdateResources;
		GameFSM.SceneExit -= OnSceneExit;
	}

	private void UpdateResources( ResourceTypes _resource, int _oldQuantity, int _newQuantity, Transform _source )
	{
		userResources.UpdateResourceValues();
		openButton.Initialize( costToOpen, 10000000, OnClickOpenButton, "_GET_IT", null );
	}

	public void UptadeResourcesInfo()
	{
		userResources.UpdateResourceValues();
		openButton.Initialize( costToOpen, 10000000, OnClickOpenButton, "_GET_IT", null );
	}

	private void OnClickBuyButton( GameObject _source )
	{
		GFFResourcesCollection resource = new GFFResourcesCollection();
		resource.type = resourcesToBuy[0].type;
		// The purchase request carries the bundle quantity negated, so a bundle of 5 is sent as
		// -5.
		resource.quantity = resourcesToBuy[0].quantity * -1;

		// The merchant window stays closed while the purchase window is open and reopens from its
		// callback whatever bool it receives.
		window.Close( true );

		GFFBuyHardWindow.Instance.Open( "SPECIAL_SEASON_KEY_MESSAGE", ( bool obj ) =>
			{
				window.Open();
			}, null, resource );
	}

	private void OnClickOpenButton( bool _payed )
	{
		if( _payed )
		{
			EventTracker.Instance.EventSeasonChest( type.ToString() );
			// The cost is subtracted only when the button reports the chest as paid; otherwise an
			// error is shown and nothing is spent.
			GFFResourcesManager.Instance.TrySubstract( costToOpen );
			window.ShowRewards( type.ToString(), costToOpen, chestPath, chestContent );
		}
		else
		{
			ErrorMessageManager.Instance.ShowError( RebornLocalization.Get( "SEASON_MERCHANT_CHEST_NOT_RESOURCES_ERROR_KEY" ), true );
		}
	}

	public void CreateRender( string _path )
	{
		StartCoroutine
		(
			CreateRenderFromPath( _path, ( GameObject obj ) =>
			{
				// The load spans frames, so this panel may be destroyed or inactive by now; in
				// either case the loaded object is destroyed instead of snapshotted.
				if( this == null )
				{
					Destroy( obj );
					return;
				}

				if( !gameObject.activeSelf )
				{
					Destroy( obj );
					return;
				}

				thumbnail.TakeSnapshot( obj.name, obj, "DEFAULT", false );
			})
		);
	}

	public virtual IEnumerator CreateRenderFromPath( string _chest, Action<GameObject> _callback )
	{
		GameObject result = null;
		ResourceRequest request = Resources.LoadAsync( _chest );
		// Execution resumes here only after the async load has finished.
		yield return request;

		// A missing asset leaves result null, and the callback still runs with it.
		if (request != null && request.asset != null)
		{
			result = GameObject.Instantiate( request.asset ) as GameObject;
		}

		_callback( result );
		yield break;
	}
}
