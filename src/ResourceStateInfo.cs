/*
 * Shows the current amount of one resource type next to its icon, coloring the number by whether
 * the amount is positive. With autoCheck set it refreshes on every resource change and
 * unsubscribes when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ResourceStateInfo : MonoBehaviour
{
	public void Awake ()
	{
		icon.sprite = GFFResourcesManager.Instance.GetResourceIcon(type).sprite;
		UpdateQuantity(type, 0, 0, transform);
		if (autoCheck && GFFResourcesManager.Instance != null)
			GFFResourcesManager.Instance.OnResourcesModified += UpdateQuantity;
	}

	public void OnDestroy ()
	{
		if (GFFResourcesManager.Instance != null)
			GFFResourcesManager.Instance.OnResourcesModified -= UpdateQuantity;
	}

	public void UpdateQuantity (ResourceTypes _resource, int _oldQuantity, int _newQuantity, Transform _source)
	{
		// The event arguments are ignored; the live count is read again, so any resource's change
		// triggers a refresh.
		int _quantity = GFFResourcesManager.Instance.GetResource(type);
		value.text = _quantity.ToString();
		if (_quantity <= 0)
		{
			value.color = zeroQuantity;
		}
		else
		{
			value.color = positiveQuantity;
		}
	}
}
