/*
 * Shows keys left out of nine, capped at three: 7 used shows x2, 2 used shows x3.
 */
using UnityEngine;

public partial class MultiChestsAvailableKeysForButtons : MonoBehaviour
{
    public void Setup(int usedKeys)
    {
        int availableKeys = 9 - usedKeys;
        if (availableKeys > 3)
        {
            availableKeys = 3;
        }

        availableKeysText.text = string.Format("x{0}", availableKeys);
    }
}
