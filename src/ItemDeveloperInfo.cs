/*
 * Builds one developer-list row for an equippable item. Initialize fills in the name, one stat row
 * per stat cloned from a template, the rarity colour and the meta-level text. It also starts an
 * async load whose callback renders the item's thumbnail. Select uses a static field shared by all
 * rows, so only the latest selected row is yellow and the previous one goes back to its rarity
 * colour. Clean stops the pending load.
 */
using Jalvidor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemDeveloperInfo : MonoBehaviour {

	[Header("Prefab prefab to instantiate on screen.")]
	public InventoryItem templateNode;
	public Text templateText;

	public Text nameLabel;
	public Text metalevelLabel;
	public Image backgroundImage;

	public Thumbnail thumbnail;
	public Button selectItemButton;
	public Button addItemToArmory;

	public StatDetail statDetailTemplate;
	public Transform statListParent;

	public EquipableItemPrefab item;

	public SmartCoroutine smartCoroutine;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Initialize(EquipableItemPrefab _item) {

		item = _item;
		nameLabel.text = _item.equipmentInfo.GetLocalizedName() + " --- " + _item.name;

		// Instantiate copies the template's active state, so the template is switched on while
		// cloning and hidden again afterwards, which leaves only the clones visible.
		statDetailTemplate.gameObject.SetActive(true);
		foreach (var stat in _item.equipmentInfo.stats) {
			var newNode = Instantiate(statDetailTemplate);
			newNode.Initialize(stat.statModifier.fighterStat.sprite, stat.GetStatType(), stat.GetValue(0), !stat.isAdditive);
			// Passing false keeps each clone's local layout values under the template's parent
			// instead of its world position.
			newNode.transform.SetParent(statDetailTemplate.transform.parent, false);
		}
		statDetailTemplate.gameObject.SetActive(false);

		backgroundImage.color = GFFEquipableItemManager.Instance.GetColorForRarity(_item.equipmentInfo.rarity);

		smartCoroutine = GFFEquipableItemManager.Instance.CreateItemAsync(new EquipableItemData(_item.infoPrefabPath), (obj) => {
			// If the load yields nothing, the thumbnail stays hidden.
			if (obj == null) {
				return;
			}

			thumbnail.gameObject.SetActive(true);

			// A 2D item only needs its sprite texture, so the loaded instance is destroyed. A 3D
			// instance is handed to TakeSnapshot and is not destroyed here.
			if (obj.itemPrefab.equipmentInfo.is2D) {
				thumbnail.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture, 1);
				Destroy(obj.gameObject);
			} else {
				thumbnail.TakeSnapshot(_item.infoPrefabPath + "_Inventory", obj.gameObject, "DEFAULT");
			}
		}, true);

		metalevelLabel.text = string.Format("{0} LootLevel: {1} ", FighterManager.Instance.GetReadableRankAndMetaLevel(_item.equipmentInfo.metalevel), _item.equipmentInfo.lootMetalevel);

	}

	/// <summary>
	/// Static, so it is shared by every row.
	/// </summary>
	public static ItemDeveloperInfo currentSelected;
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Select() {
		// Restores the previous row's rarity colour before this row is highlighted.
		if (currentSelected != null)
		{
			currentSelected.backgroundImage.color = GFFEquipableItemManager.Instance.GetColorForRarity(currentSelected.item.equipmentInfo.rarity);
		}
		currentSelected = this;
		currentSelected.backgroundImage.color = Color.yellow;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Clean() {
		smartCoroutine.Kill();
	}
}
