/*
 * Fills an offer panel that highlights random equipment for a chest reward. Initialize stores the
 * reward in items, which GetMaximumRarity reads, and tints the gradients by that rarity. It then
 * draws distinct equipable item paths through randomReward and renders each path asynchronously
 * into a thumbnail, applying a per-slot scale and rotation. Finally it passes the reward to
 * guaranteeItems. Close destroys the rendered models, resets each thumbnail transform to unit
 * scale and zero rotation, closes the child and clears the lists. CreateReward is separate and
 * forwards to the shop's reward generator.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class GameOfferHighlightedStatueWindowItems : MonoBehaviour
{	
	public void Initialize( ChestReward.ChestRewardInfo _items )
	{		
#pragma warning disable
		if ( true ) {
			items = _items;
			// Asks for three paths; the loop below stops at whichever runs out first, the thumbnails
			// or the returned paths.
			List<string> _itemsPath = GenerateHighlightedItemsPath( 3 );
			for( int i = 0; i < coloredhighlightedItemsGradient.Length; i++ )
			{
				// Every gradient gets the same rarity, because GetMaximumRarity depends only on
				// items.
				SetGradientColors( coloredhighlightedItemsGradient[i], GetMaximumRarity() );
			}

			int _index;

			for( _index = 0; _index < highlightedItemsThumbnails.Count && _index < _itemsPath.Count; _index++ )
			{
				EquipableItemData _item = new EquipableItemData();
				_item.objPath = _itemsPath [ _index ];

				// Slots 0 and 1 take their own scale and rotation fields. Later slots pass the
				// panel's own transform with unit scale and zero rotation, so the callback resets
				// the panel root.
				if ( _index == 0 )
				{
					Transform _coloredTransform = highlightedItemsThumbnails [_index].transform;
					TakeSnaptshot ( _item, highlightedItemsThumbnails[ _index ], _coloredTransform, highlightedItem1Scale, highlightedItem1Rotation );
				}
				else if ( _index == 1 )
				{
					Transform _coloredTransform = highlightedItemsThumbnails [_index].transform;
					TakeSnaptshot ( _item, highlightedItemsThumbnails[ _index ], _coloredTransform, highlightedItem2Scale, highlightedItem2Rotation );
				}
				else
				{
					TakeSnaptshot ( _item, highlightedItemsThumbnails[ _index ], base.transform, Vector3.one, Vector3.zero );
				}
			}

			if( guaranteeItems != null )
			{
				guaranteeItems.Initialize( _items );
			}
			RandomReward.ClearCache();
		}
#pragma warning restore
	}
	
	public void Close()
	{
#pragma warning disable
		if ( true ) {
			for ( int i = 0; i < garbage.Count; i++ )
			{
				DestroyImmediate( garbage[i] );
			}

			int _index;
			for( _index = 0; _index < highlightedItemsThumbnails.Count; _index++ )
			{
				// Reverses the scale and rotation that the snapshot callbacks applied, so a reused
				// panel starts from identity.
				Transform _colored = highlightedItemsThumbnails[ _index ].transform;
				_colored.localScale = Vector3.one;
				_colored.GetComponent<RectTransform>().eulerAngles = Vector3.zero;
			}
			if( guaranteeItems != null )
			{
				guaranteeItems.Close();
			}
			
			garbage.Clear();
			itemsPath.Clear();
		}
#pragma warning restore
	}
#region UTILS
	void SetGradientColors ( GradientV2 _gradient, Rarity _rarity )
	{
#pragma warning disable
		if ( true ) {
			// The integer value of the rarity indexes both color tables, so it must lie within
			// their bounds.
			_gradient.vertex1 = bottomColorForGradientByRarity[ (int)_rarity];
			_gradient.vertex2 = topColorForGradientByRarity[ (int)_rarity];
			_gradient.enabled = true;
		}
#pragma warning restore
	}
	void TakeSnaptshot ( EquipableItemData _item, Thumbnail _thumbail, Transform _transform, Vector3 _scale, Vector3 _rotation )
	{
#pragma warning disable
		if ( true ) {
			SmartCoroutine _coroutine = GFFEquipableItemManager.Instance.CreateItemAsync(_item, (obj) =>
				{
					if (obj == null)
					{
						return;
					}

					if (ThumbnailManager.Instance.hudCamera == null)
					{
						ThumbnailManager.Instance.Initialize();
					}
					Vector2 TileSizeInPixels = ObjectRenderer.GetRectTransformSizeInPixels(ThumbnailManager.Instance.hudCamera, _thumbail.GetComponent<RectTransform>());

					_thumbail.TakeSnapshot(_item.objPath + "_Inventory", obj.gameObject, "DEFAULT", false, TileSizeInPixels);
					
					// Scale and rotation are applied only once the model has loaded; if obj is
					// null, the transform is left untouched.
					_transform.localScale = _scale;
					_transform.GetComponent<RectTransform>().eulerAngles = _rotation;

					garbage.Add( obj.gameObject );
				}
				, true
			);
		}
#pragma warning restore
	}
	/// <summary>
	/// Starts at R5 and raises the result to any guaranteed item's rarity that is numerically
	/// greater. With no guaranteed items the result is R5, so it is never below R5 in the enum's
	/// order.
	/// </summary>
	Rarity GetMaximumRarity()
	{
		Rarity _maximumRarity = Rarity.R5;
		if ( true ) {
			List<ChestReward.ItemOrLootTable> _guaranteeItems = items.guaranteeEquipable;
			for ( int i = 0; i < _guaranteeItems.Count; i++ )
			{
				if ( _guaranteeItems[ i ].rarity > _maximumRarity )
				{
					_maximumRarity = _guaranteeItems[ i ].rarity;
				}
			}
		}
#pragma warning restore
		return _maximumRarity;
	}

	List<string> GenerateHighlightedItemsPath( int _numberOfItems )
	{
		List<string> _itemsPath = new List<string>();
		int _addedItems = 0;
		int _retries = 0;

		// Uses the fighters' tweaked metalevel, or 50 when there is no GameFSM instance.
		int _metalevelRange = 0;
		if ( GameFSM.Instance != null )
		{
			_metalevelRange = GameFSM.gameData.GetFightersTweakedMetalevel();
		}
		else
		{
			_metalevelRange = 50;
		}
		
		while( _addedItems < _numberOfItems )
		{
			string _equipableItemPath = string.Empty;
			// Rebuilt on every pass and stored in the field that GenerateEquipableItemPath passes
			// to randomReward.
			itemForPathOptions = new RandomItemOptions( GetMaximumRarity(), string.Empty, false );
			_equipableItemPath = GenerateEquipableItemPath( _metalevelRange );

			if( !string.IsNullOrEmpty( _equipableItemPath ) )
			{
				// A new path is kept. A duplicate raises the metalevel by one, unless it is
				// already above 60, which ends the search early. Starting at 50, duplicates at 50
				// through 60 step it up, and a duplicate at 61 returns fewer paths than were asked
				// for.
				if( !_itemsPath.Contains( _equipableItemPath ) )
				{
					_itemsPath.Add( _equipableItemPath );
					_addedItems++;
					continue;
				}
				
				if( _metalevelRange > 60 )
				{
					break;
				}

				_metalevelRange++;
				continue;
			}

			// An empty result also raises the metalevel; after 1001 empty results the loop gives
			// up.
			_retries++;
			_metalevelRange++;

			if( _retries > 1000 )
			{
				break;
			}
		}

		return _itemsPath;
	}

	/// <summary>
	/// Returns an empty string when no reward is produced or the reward is not equipable.
	/// </summary>
	string GenerateEquipableItemPath( int _lootMetalvl )
	{
		string _equipablePath = string.Empty;
		if ( true ) {
			RewardCollectionMonobehavior rewardCollection = randomReward.GetReward(_lootMetalvl, itemForPathOptions);
			if (rewardCollection != null)
			{
				// The temporary reward object is destroyed whatever its type.
				var _equipableItem = rewardCollection.reward.rewardType as EquipableReward;
				if (_equipableItem != null)
				{
					_equipablePath = _equipableItem.itemPrefab.infoPrefabPath;
				}
				DestroyImmediate(rewardCollection.gameObject);
			}
		}
		return _equipablePath;
	}
#endregion UTILS

	/// <summary>
	/// Forwards the chest info, metalevel and model path to the shop offers manager's generator and
	/// returns its registry.
	/// </summary>
	public RewardsRegistry CreateReward( ChestReward.ChestRewardInfo _chestReward, string _chestModelPath, int _rewardMetalevel )
	{
		RewardsRegistry _rewardRegistry = new RewardsRegistry();
		_rewardRegistry = ShopOffersManager.Instance.m_rewardGenerator.GenerateReward( _chestReward,
																					   _rewardMetalevel,
																					   _chestModelPath, false, false );
		return _rewardRegistry;
	}
}
