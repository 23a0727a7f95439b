/*
 * Builds one selectable row of the booster picker for a single consumable. Initialize resolves the
 * item, hides the row when no prefab object is found or when its booster flag does not match the
 * window's mode, then fills in its color, name and description. The icon loads asynchronously
 * through ShowIcon, and RemoveCoroutine cancels a pending load. Each click flips the row's
 * selection and reports it to the owning window, and OnDestroy cancels the load and detaches the
 * click handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class BoosterSelectorEntry : MonoBehaviour 
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Initialize(ConsumableItemPrefab _item, bool _openeedAsBooster, BoosterSelectorWindow _window, bool _allConsumables = false)
	{
		window = _window;
		// The prefab's info path yields the consumable, whose objPath is then used to look up the
		// prefab object.
		consumable = new ConsumableItemData(_item.infoPrefabPath);
		ConsumableItemPrefab itemObject = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(consumable.objPath);
		if(itemObject == null)
		{
			gameObject.SetActive(false);
			return;
		}
		ConsumableItemDefinition itemDefinition = itemObject.GetConsumableItemDefinition();
		// Example: opened as boosters (true) for an item that is not a booster (false) hides the
		// row, unless _allConsumables is set.
		if(itemDefinition.IsBooster() != _openeedAsBooster && !_allConsumables)
		{
			gameObject.SetActive(false);
			return;
		}
		// The handler is attached only after both checks pass, so hidden rows never react to
		// clicks.
		addConsumable.OnClickEvent += AddConsumable_OnClickEvent;
		if(itemObject != null)
		{
			ShowIcon();
		 	Color rarityColor = GFFConsumableItemManager.Instance.GetColorForRarity(itemObject.GetConsumableItemDefinition().rarity);
			bg.color = rarityColor;
		}
		else
		{
			gameObject.SetActive(false);
			return;
		}

		// The shown name is the last path segment, so "Items/Potions/Speed" gives "Speed".
		string[] cnsmbltName = consumable.objPath.Split('/');
		name.text = cnsmbltName[cnsmbltName.Length-1];
		description.text = itemDefinition.GetLocalizedDescription();
		description.ArabicFix();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void ShowIcon()
	{
		RemoveCoroutine();
		// The callback snapshots a 2D item's sprite texture, or renders a 3D item's object, and
		// then destroys the temporary instance.
		itemCoroutine = GFFConsumableItemManager.Instance.CreateItemAsync(consumable, (ConsumableItem obj) =>
			{
				if(obj != null)
				{
					if(obj.itemPrefab.GetConsumableItemDefinition().is2D)
					{
						icon.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture, 1f);
						Destroy(obj.gameObject);
					}
					else
					{
						icon.TakeSnapshot(consumable.objPath + "_Inventory", obj.gameObject, "DEFAULT", false, new Vector2());
						Destroy(obj.gameObject);
					}
				}
			}, true, string.Empty);
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void RemoveCoroutine()
	{
		if(itemCoroutine != null)
		{
			itemCoroutine.Kill();
		}
		itemCoroutine = null;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void AddConsumable_OnClickEvent(GameObject _source)
	{
		if(isAdded == true)
		{
			// Each click flips the state, so a first click selects the row and a second one
			// deselects it.
			isAdded = false;
		}
		else
		{
			isAdded = true;
		}

		added.SetActive(isAdded);
		window.OnClickOnItem(isAdded, consumable);
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void OnDestroy()
	{
		RemoveCoroutine();
		addConsumable.OnClickEvent -= AddConsumable_OnClickEvent;
	}
}
