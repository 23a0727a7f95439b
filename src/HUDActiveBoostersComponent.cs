/*
 * Shows this HUD element only while boosters are active, polling once per second, and hides its
 * particles while any window is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HUDActiveBoostersComponent : MonoBehaviour
{    
    void Update()
    {
        timeCounter -= Time.deltaTime;

        if (timeCounter <= 0.0f)
        {
            CheckActiveBoosters();

            timeCounter = 1.0f;
        }
    }

    void OnEnable()
    {
        GFFWindow.OnWindowsOpen += GFFWindow_OnWindowsOpen;
        GFFWindow.OnWindowsClose += GFFWindow_OnWindowsClose;
        // The reset delays the first poll until one second after enabling.
        timeCounter = 1.0f;
    }

    void OnDisable()
    {
        GFFWindow.OnWindowsOpen -= GFFWindow_OnWindowsOpen;
        GFFWindow.OnWindowsClose -= GFFWindow_OnWindowsClose;
    }

    void GFFWindow_OnWindowsClose()
    {
        activeBoosterParticles.gameObject.SetActive(true);
    }

    void GFFWindow_OnWindowsOpen()
    {
        activeBoosterParticles.gameObject.SetActive(false);
    }

    public void CheckActiveBoosters()
    {
        List<ConsumableBoosterPrefab> boosters = BoosterManager.Instance.GetActiveBoosters();

        if (boosters != null && boosters.Count > 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // Deactivating stops Update on this component, so only an outside call to
            // CheckActiveBoosters can show the element again.
            gameObject.SetActive(false);
        }
    }
}
