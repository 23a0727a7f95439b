using UnityEngine;
using UnityEngine.UI;


public class SeasonEventMerchantWindowWeapons : MonoBehaviour
{
	public void Initialize( string _path )
	{
		EquipableItemData data = new EquipableItemData( _path );
		GFFEquipableItemManager.Instance.CreateItemAsync( data, ( EquipableItem obj ) => 
		{
			// Items are created asynchronously; skip when nothing was created, and destroy the item
			// when this panel is already destroyed.
			if( obj == null )
			{
				return;
			}

			if( this == null )
			{
				Destroy( obj.gameObject );
				return;
			}

			// A hidden panel takes no snapshot, so the created item is destroyed instead.
			if ( !gameObject.activeSelf )
			{
				Destroy( obj.gameObject );
				return;
			}
		
			GetComponent<Thumbnail>().TakeSnapshot( obj.name, obj.gameObject, "DEFAULT_PORTRAIT", false );
		}, true, string.Empty );
	}
	
	public void OnDestroy()
	{
		StopAllCoroutines();
	}
}
