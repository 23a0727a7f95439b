/*
 * Fills a booster offer panel from the first guaranteed booster of a chest reward. Initialize
 * starts an asynchronous render of the booster model into a thumbnail, then writes the quantity,
 * localized name, duration and value texts. It picks an icon and a value-text color by booster
 * type and tints two gradients by the item's rarity. The gem count is shown only when its text is
 * assigned. Each rendered model is added to garbage when its snapshot finishes, and Close destroys
 * and forgets those models.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferHighlightedStatueWindowBooster : MonoBehaviour
{	
	public void Initialize( ChestReward.ChestRewardInfo _offer )
	{		
#pragma warning disable
		if ( true ) {

			// Expects at least one guaranteed booster, and only the first one is shown; an empty
			// collection fails on this index.
			ChestReward.ItemOrLootTable boosterInfo = _offer.guaranteeBoosters[0];
			ConsumableItemPrefab itemPrefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData( boosterInfo.itemOrPath );
			ConsumableItemData consumableData = new ConsumableItemData( boosterInfo.itemOrPath );
			// Returns before the model exists; the thumbnail fills in later, from the callback in
			// TakeSnaptshot.
			TakeSnaptshot ( consumableData, boosterThumbnail );

		    ConsumableBoosterPrefab boosterPrefab = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab> ( boosterInfo.itemOrPath );
			Rarity rarity = Rarity.NONE;
			rarity = itemPrefab.GetConsumableItemDefinition ().rarity;

			// A quantity of 3 gives "x3 " followed by the localized item name.
			boosterTitle.text = string.Format ("x{0} {1}", boosterInfo.quantityOrRolls.ToString (), RebornLocalization.Get ( boosterPrefab.consumableDef.itemKey ) );
			RebornLocalizationExt.ArabicFix ( boosterTitle );

			boosteDuration.text = string.Format ("{0}H", boosterPrefab.consumableDef.duration );
			boosterValue.text = boosterPrefab.consumableDef.GetFormattedValue();

			// A booster type outside these three cases leaves the sprite and the value text's
			// visibility and color as they were.
			switch( boosterPrefab.consumableDef.boosterType )
			{
			case BoosterType.HEALING:
				boosterTypeImage.sprite = healthBooster;
				boosterValue.color = healthTextColor;
				boosterValue.gameObject.SetActive ( true );
				break;
			
			case BoosterType.TRAINING:
				boosterTypeImage.sprite = trainingBooster;
				boosterValue.gameObject.SetActive ( false );
				break;
			
			case BoosterType.XP:
				boosterTypeImage.sprite = xpBooster;
				boosterValue.color = xpTextColor;
				boosterValue.gameObject.SetActive ( true );
				break;
			}
			SetGradientColors( boosterGradient, rarity );
			SetGradientColors( boosterArrowsGradient, rarity );
		}
#pragma warning restore
		if( gemsQuantityText != null )
		{
			int gemsQuantity = _offer.hardCoinsContent;
			gemsQuantityText.text = string.Format("+{0}", gemsQuantity.ToString() );
		}
	}
	
	public void Close()
	{
#pragma warning disable
		if ( true ) {
			for ( var i = 0; i < garbage.Count; i++ )
			{
				DestroyImmediate( garbage[i] );
			}	
			garbage.Clear();
		}
#pragma warning restore
	}
#region UTILS
	/// <summary>
	/// Requests the model asynchronously; a null result skips rendering, so nothing is added to
	/// garbage for that item.
	/// </summary>
	void TakeSnaptshot ( ConsumableItemData _item, Thumbnail _thumbail )
	{
#pragma warning disable
		if ( true ) {
			SmartCoroutine _coroutine = GFFConsumableItemManager.Instance.CreateItemAsync(_item, (obj) =>
				{
					if (obj == null)
					{
						return;
					}

					// The HUD camera is needed to convert the thumbnail's rect into pixels, so the
					// manager is initialized on first use.
					if (ThumbnailManager.Instance.hudCamera == null)
					{
						ThumbnailManager.Instance.Initialize();
					}
					Vector2 TileSizeInPixels = ObjectRenderer.GetRectTransformSizeInPixels(ThumbnailManager.Instance.hudCamera, _thumbail.GetComponent<RectTransform>());

					_thumbail.TakeSnapshot(_item.objPath + "_Inventory", obj.gameObject, "DEFAULT", false, TileSizeInPixels);

					// Tracked so that Close can destroy the rendered model.
					garbage.Add( obj.gameObject );
				}
				, true
			);
		}
#pragma warning restore
	}
	void SetGradientColors ( GradientV2 _gradient, Rarity _rarity )
	{
     // The color tables are indexed by the enum's integer value, so NONE falls back to R5's
     // colors.
     if( _rarity == Rarity.NONE )
     {
     	_rarity = Rarity.R5;
	 }

		_gradient.vertex1 = bottomColorForGradientByRarity[ (int)_rarity];
		_gradient.vertex2 = topColorForGradientByRarity[ (int)_rarity];
		_gradient.enabled = true;
	}
#endregion UTILS
}
