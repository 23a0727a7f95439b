/*
 * Fills each chest placeholder with a new chest clone and each single-player placeholder with a
 * new event clone, parenting each clone to its placeholder. Calling it again adds more copies.
 */
using UnityEngine;

public partial class TestWindows : MonoBehaviour
{
    public void OpenWindonw()
    {
        for (int i = 0; i < chestPlaceHolder.Count; i++)
        {
            var placeHolder = chestPlaceHolder[i];
            var _chest = Instantiate(chest);
            // SetParent keeps the world position by default, so the next line resets the clone to
            // the placeholder's origin.
            _chest.transform.SetParent(placeHolder.transform);
            _chest.transform.localPosition = new Vector3(0f, 0f, 0f);
        }

        for (int i= 0; i < singlePlayerPlaceHolders.Count;i++)
        {
            var placeholder = singlePlayerPlaceHolders[i];
            var _event = Instantiate(singlePlayerEvent);
            _event.transform.SetParent(placeholder.transform);
            _event.transform.localPosition = new Vector3(0f, 0f, 0f);
        }

        
    }
}
