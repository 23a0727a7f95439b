/*
 * Fills the window with one info row per entry of the manager's consumable list and tracks each
 * row. Closing only hides the window, and OnDisable then destroys every tracked row, so each Open
 * rebuilds the list.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class ConsumableDeveloperWindow : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Open()
	{
		close.OnClickEvent += OnCloseHandler;
		// Clones copy the template's active state, so it is enabled while cloning and hidden again
		// afterwards.
		template.gameObject.SetActive(true);
		for (int i = 0; i < GFFConsumableItemManager.Instance.consumableList.Length; i++)
		{
			ConsumableDeveloperInfo consumableDeveloperInfo = UnityEngine.Object.Instantiate(template);
			consumableDeveloperInfo.transform.SetParent(template.transform.parent, false);
			consumableDeveloperInfo.Initialize(GFFConsumableItemManager.Instance.consumableList[i]);
			createdConsumables.Add(consumableDeveloperInfo.gameObject);
		}
		template.gameObject.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnCloseHandler(GameObject _source)
	{
		base.gameObject.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnDisable()
	{
		for (int i = 0; i < createdConsumables.Count; i++)
		{
			UnityEngine.Object.Destroy(createdConsumables[i]);
		}
		createdConsumables.Clear();
	}
}
