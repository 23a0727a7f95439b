/*
 * Displays a gladiator type sprite through the image's overrideSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UIFighterFinalBaseRank : MonoBehaviour {

	public void SetSprite(Sprite sprite)
    {
        gladiatorTypeImage.overrideSprite = sprite;
    }
}
