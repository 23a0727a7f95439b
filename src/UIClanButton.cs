/*
 * Keeps the clan button disabled while a clan request runs and opens the clan popup when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanButton : MonoBehaviour
{
    private void Update()
    {
        bool shouldBeInteractable = !Clan.RequestRunning;

        if (clanButton.interactable != shouldBeInteractable)
        {
            clanButton.interactable = shouldBeInteractable;
        }
    }

    public void OnClick()
    {
        UIClan.OpenClanPopup();
    }
}
