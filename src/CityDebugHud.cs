/*
 * Debug panel for the city scene. It removes itself unless the developer menu or a debug build is
 * on and video mode is off; otherwise it wires a hide button and a save button. Each frame it
 * colours an indicator from the save manager's modified flag and upload countdown, and shows the
 * seconds left or an uploading label. Public handlers visit one's own city or open the evolution
 * window for the first fighter of a chosen type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class CityDebugHud : MonoBehaviour {
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        if ((!DeveloperMenu.DeveloperMenuEnabled && !Debug.isDebugBuild) || DeveloperMenu.VideoMode)
        {
            // The return stops the listeners below from being added to an object already queued
            // for destruction.
            Destroy(gameObject);
            return;
        }

        // Hiding only deactivates the object, which also stops Update; nothing here turns it back
        // on.
        hidePannelButton.onClick.AddListener(() => gameObject.SetActive(false));
        Button.ButtonClickedEvent saveClicked = saveButton.onClick;
        saveClicked.AddListener(SaveGame);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update()
    {
        if (SaveGameManager.Instance != null)
        {
            double seconds = SaveGameManager.Instance.SecondsLeftToUpload;
            bool timedOut = seconds <= 0;
            bool modified = SaveGameManager.Instance.IsStampModified();
            bool isuploading = SaveGameManager.Instance.IsUploading;
            // Yellow means modified with time still left, green means modified with the countdown
            // at or below zero, and red means not modified, whatever the countdown.
            if (modified && !timedOut)
            {
                mustUploadImage.color = Color.yellow;
            }
            else if (modified && timedOut)
            {
                mustUploadImage.color = Color.green;
            }
            else
            {
                mustUploadImage.color = Color.red;
            }

            // "##.000" needs no integer digit, so 0.25 shows as ".250s" while 4.5 shows as
            // "4.500s".
            timeToUploadSeconds.text = isuploading ? "UPLOADING...." : string.Format("{0}s", seconds.ToString("##.000"));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void TestVisitCity()
    {
        VisitCityManager.instance.VisitMyCityAsSpectator();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OpenEvolutionWindows(int type)
    {
        FighterTypes fighterType = FighterTypes.SWORD_SHIELD;

        // Any value other than 0 to 3 keeps the SWORD_SHIELD default.
        switch (type)
        {
            case 0:
                fighterType = FighterTypes.SWORD_SHIELD;
                break;
            case 1:
                fighterType = FighterTypes.DUAL_WEAPON;
                break;
            case 2:
                fighterType = FighterTypes.TWO_HANDED;
                break;
            case 3:
                fighterType = FighterTypes.SPEAR;
                break;
        }

        // look for first hobbit
        CityFighter hobbit = null;
        var list = CityManager.Instance.GetAllFighters();
        foreach (var fighter in list)
        {
            if (fighter.Data.type == fighterType)
            {
                hobbit = fighter;
                break;
            }
        }

        // If no fighter has the type, nothing opens.
        if (hobbit != null)
        {
            CityHud.Instance.FighterWindow.OpenEvolution(hobbit);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SaveGame()
    {
        SaveGameManager.Instance.SaveGame();
    }
}
