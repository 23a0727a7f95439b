/*
 * Shows how many fighters of one kind remain as an x-prefixed count, lowers it each time one is
 * instantiated and makes the button non-interactable once the count reaches zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SelectFighterButton : MonoBehaviour
{
	public int currentFighterQuantity;
	public Text fighterQuantity;

	private void Start()
	{
		this.fighterQuantity.text = string.Format("x{0}", this.currentFighterQuantity.ToString());
		this.fighterQuantity.ArabicFix();
	}

	public void FighterInstantiated()
	{
		this.currentFighterQuantity--;
		this.fighterQuantity.text = string.Format("x{0}", this.currentFighterQuantity.ToString());
		this.fighterQuantity.ArabicFix();
		if (this.currentFighterQuantity <= 0)
		{
			base.GetComponent<Button>().interactable = false;
		}
	}

	public bool AreEnoughFighters()
	{
		return this.currentFighterQuantity > 0;
	}
}
