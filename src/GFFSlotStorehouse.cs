/*
 * A storehouse item slot that unhooks its icon's show and hide handlers when it is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GFFSlotStorehouse : GFFItemSlotBase {
	public void Initialize(ConsumableItemData _item, GFFStorehouseWindow _storehouseWindow) {
		if(itemInfoPrefab == null) {
			return;
		}
	}

	private void OnDestroy() {
		icon.onShow -= ShowIcon;
		icon.onHide -= RemoveCoroutine;
	}
}
