/*
 * Shows the booster picker and keeps the list of selected consumables. Open sets the title by
 * mode, wires the buttons and clones the template once per entry in the manager's consumable list.
 * Rows call OnClickOnItem, which adds the consumable to addedConsumables or removes it from the
 * list. Update shows the confirm button only while that list is non-empty. Confirming hands the
 * list to the caller and then closes the window, which destroys the rows and clears the list.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BoosterSelectorWindow : MonoBehaviour 
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Update()
	{
		// This is polled every frame, so the button follows selection changes without explicit
		// notification.
		if(addedConsumables.Count > 0)
		{
			addConsumablesButton.gameObject.SetActive(true);
		}
		else
		{
			addConsumablesButton.gameObject.SetActive(false);
		}
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void Open(bool _isBooster, OfferEntryBoosterConfigurator _contentCaller, List<ConsumableItemData> _addedConsumables, bool _allConsumables = false)
	{
		if(_allConsumables)
		{
			title.text = "Boosters & Consumables";
		}
		else if(_isBooster)
		{
			title.text = "Boosters";
		}
		else
		{
			title.text = "Consumables";
		}
		gameObject.SetActive(true);
		if(ThumbnailManager.Instance.hudCamera == null)
		{
			ThumbnailManager.Instance.Initialize();
		}
		close.OnClickEvent += OnCloseHandler;
		// Removing the handler before adding it keeps exactly one subscription across repeated
		// Open calls.
		addConsumablesButton.OnClickEvent -= OnAddConsumablesButtonClicked;
		addConsumablesButton.OnClickEvent += OnAddConsumablesButtonClicked;
		caller = _contentCaller;
		// The list object passed in is kept by reference, so row toggles and the Clear on close
		// change the caller's list directly.
		addedConsumables = _addedConsumables;
		// The template is active while cloning so the clones start active, and it is hidden again
		// afterwards. Rows may still deactivate themselves in Initialize.
		template.gameObject.SetActive(true);
		for(int i=0; i < GFFConsumableItemManager.Instance.consumableList.Length; i++)
		{
			BoosterSelectorEntry itemGameObject = Instantiate(template);
			itemGameObject.transform.SetParent(template.transform.parent, false);
			itemGameObject.Initialize(GFFConsumableItemManager.Instance.consumableList[i], _isBooster, this, _allConsumables);
			createdConsumables.Add(itemGameObject.gameObject);
		}
		template.gameObject.SetActive(false);
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void OnAddConsumablesButtonClicked(GameObject _source)
	{
		caller.CallbackFromBoosterConsumbleWindow(addedConsumables);
		OnCloseHandler(this.gameObject);
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void OnCloseHandler(GameObject _source)
	{
		this.gameObject.SetActive(false);
		for(int i = 0; i < createdConsumables.Count; i++)
		{
			// The icon snapshot is released first, and DestroyImmediate removes the row at once
			// rather than at the end of the frame.
			createdConsumables[i].GetComponent<BoosterSelectorEntry>().icon.Remove(false);
			DestroyImmediate(createdConsumables[i].gameObject);
		}
		createdConsumables.Clear();
		addedConsumables.Clear();
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void OnDisabled()
	{
		for(int i = 0; i < createdConsumables.Count; i++)
		{
			Destroy (createdConsumables[i]);
		}
		createdConsumables.Clear();
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void OnClickOnItem(bool _added, ConsumableItemData _consumable)
	{
		if(_added == true)
		{
			addedConsumables.Add(_consumable);
		}
		else
		{
			// List.Remove drops only the first match, and it leaves the list unchanged if the item
			// is absent.
			addedConsumables.Remove(_consumable);
		}
	}
}
