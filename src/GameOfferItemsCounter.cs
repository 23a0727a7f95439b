/*
 * Summarises a chest's guaranteed equipment as a localized total and a row of per-rarity badges
 * cloned from a template. SetGuarantedItemsInfo sums quantityOrRolls for each rarity from R1 to R5
 * and writes the total. It then adds badges in the order R5, R4, R3, R2, R1. R5 and R4 get a badge
 * whenever they are nonzero, while R3, R2 and R1 get one only while fewer than two badges exist.
 * Anything not shown is merged into one multicolor badge. For counts R5=1, R4=2, R3=3, R1=4, the
 * total is 10, and the badges read x1, x2 and a multicolor x7. Every badge goes into garbage for
 * Close to destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferItemsCounter : MonoBehaviour
{	
	public void Initialize( ChestReward.ChestRewardInfo _items )
	{		
#pragma warning disable
		if ( true ) {
			SetGuarantedItemsInfo( _items );
		}
#pragma warning restore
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
	void SetGuarantedItemsInfo( ChestReward.ChestRewardInfo _items )
	{
#pragma warning disable
		if ( true ) {

			int _legendaryPiecesNumber = 0;
			int _epicPiecesNumber = 0;
			int _rarePiecesNumber = 0;
			int _commonPiecesNumber = 0;
			int _randomPiecesNumber = 0;

			int _index = 0;

			while ( _index < _items.guaranteeEquipable.Count )
			{
				Rarity rarity = _items.guaranteeEquipable[ _index ].rarity;

				// Rarities other than R1 to R5 fall through and are left out of both the badges
				// and the total.
				switch( rarity )
				{
					case Rarity.R5 :
						_legendaryPiecesNumber += _items.guaranteeEquipable[ _index ].quantityOrRolls;
						break;
					case Rarity.R4 :
						_epicPiecesNumber += _items.guaranteeEquipable[ _index ].quantityOrRolls;
						break;
					case Rarity.R3 :
						_rarePiecesNumber += _items.guaranteeEquipable[ _index ].quantityOrRolls;
						break;
					case Rarity.R2 :
						_commonPiecesNumber += _items.guaranteeEquipable[ _index ].quantityOrRolls;
						break;
					case Rarity.R1 :
						_randomPiecesNumber += _items.guaranteeEquipable[ _index ].quantityOrRolls;
						break;
				}
				
				_index++;
			}

			int _totalItemsNumber;
			
			_totalItemsNumber = _legendaryPiecesNumber + _epicPiecesNumber + _rarePiecesNumber + _commonPiecesNumber + _randomPiecesNumber;
			// The [VALUE] placeholder in the localized string is replaced with the total.
			chestInfo.text = RebornLocalization.GetAndReplace( "STARTER_PACK_NUMBER_OF_ITEMS", "[VALUE]" , _totalItemsNumber.ToString() );
			RebornLocalizationExt.ArabicFix ( chestInfo );

			GuaranteeItemsInModule _itemReward = new GuaranteeItemsInModule();
			int _iconIndex = 0;
			if ( _legendaryPiecesNumber > 0 )
			{
				_itemReward = InstantiateItemReward();
				_itemReward.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity( Rarity.R5 );
				_itemReward.value.text = string.Format("x{0}", _legendaryPiecesNumber.ToString() );

				_iconIndex++;
				// Zeroing a count that already has a badge keeps it out of the remaining sum
				// below.
				_legendaryPiecesNumber = 0;
			}

			if( _epicPiecesNumber > 0 )
			{
				_itemReward = InstantiateItemReward();
				_itemReward.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity( Rarity.R4 );
				_itemReward.value.text = string.Format("x{0}", _epicPiecesNumber.ToString() );

				_iconIndex++;
				_epicPiecesNumber = 0;
			}

			// These three rarities share the cap of two badges, so two badges from R5 and R4 leave
			// all three for the merged badge.
			if ( _rarePiecesNumber > 0 && _iconIndex < 2 )
			{
				_itemReward = InstantiateItemReward();
				_itemReward.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity( Rarity.R3 );
				_itemReward.value.text = string.Format("x{0}", _rarePiecesNumber.ToString() );
				
				_iconIndex++;
				_rarePiecesNumber = 0;
			}

			if ( _commonPiecesNumber > 0 && _iconIndex < 2 )
			{
				_itemReward = InstantiateItemReward();
				_itemReward.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity( Rarity.R2 );
				_itemReward.value.text = string.Format("x{0}", _commonPiecesNumber.ToString() );

				_iconIndex++;
				_commonPiecesNumber = 0;
			}

			if ( _randomPiecesNumber > 0 && _iconIndex < 2 )
			{
				_itemReward = InstantiateItemReward();
				_itemReward.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity( Rarity.R1 );
				_itemReward.value.text = string.Format("x{0}", _randomPiecesNumber.ToString() );

				_iconIndex++;
				_randomPiecesNumber = 0;
			}

			int _remainingItems = _legendaryPiecesNumber + _epicPiecesNumber + _rarePiecesNumber + _commonPiecesNumber + _randomPiecesNumber;
			
			if ( _remainingItems > 0 )
			{
				// Only the text and sprite are set, so this badge keeps the template's icon color.
				_itemReward = InstantiateItemReward();
				_itemReward.value.text = string.Format("x{0}", _remainingItems.ToString() );
				_itemReward.icon.sprite = multicolorItems;
			}
		}
#pragma warning restore
	}
#pragma warning disable
	/// <summary>
	/// The template is activated only for cloning, so the clone starts active; the template is then
	/// hidden again. Scale is reset because SetParent keeps world scale by default.
	/// </summary>
	private GuaranteeItemsInModule InstantiateItemReward()
	{
		itemsGuaranteeTemplate.gameObject.SetActive( true );
		GuaranteeItemsInModule _itemReward = Instantiate( itemsGuaranteeTemplate );
		_itemReward.transform.SetParent( itemsGuaranteeTemplate.transform.parent );
		_itemReward.transform.localScale = Vector3.one;
		itemsGuaranteeTemplate.gameObject.SetActive( false );
		garbage.Add( _itemReward.gameObject );

		return _itemReward;
	}
#pragma warning restore
#endregion UTILS
}
