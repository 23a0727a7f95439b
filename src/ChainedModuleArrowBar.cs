/*
 * Shows the blue fill only for a segment marked as played.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ChainedModuleArrowBar : MonoBehaviour
{
	public void Initialize(bool isPlayed)
	{
		this.blueImg.gameObject.SetActive(isPlayed);
	}
}
