/*
 * Enables or disables this object's bloom and antialiasing image effects in Awake, based on the
 * quality level held by QualitySettingsConfigurator. Quality0 and Quality1 turn both effects off,
 * and Quality2 keeps only bloom. Every other level, including QualityAndroidBase and any level not
 * listed, turns both effects on.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static QualitySettingsConfigurator;

public class QualityConfiguratorFightersRenderer : MonoBehaviour
{

    #region Unity Callbacks
    private void Awake()
    {
        // The quality is read once at Awake, so later changes to it are not applied to this
        // renderer.
        var quality = QualitySettingsConfigurator.Instance;

        BloomOptimized m_bloomOptimized = GetComponent<BloomOptimized>();
        Antialiasing m_anti = GetComponent<Antialiasing>();
        QualitySelector selectedQuality = quality.Quality;

        // Each step up the quality scale adds one effect: bloom from Quality2, antialiasing from
        // Quality3.
        switch (selectedQuality)
        {
            case QualitySelector.Quality0:
                m_bloomOptimized.enabled = false;
                m_anti.enabled = false;
                break;

            case QualitySelector.Quality1:
                m_bloomOptimized.enabled = false;
                m_anti.enabled = false;
                break;

            case QualitySelector.Quality2:
                m_bloomOptimized.enabled = true;
                m_anti.enabled = false;
                break;

            case QualitySelector.Quality3:
                m_bloomOptimized.enabled = true;
                m_anti.enabled = true;
                break;

            case QualitySelector.Quality4:
                m_bloomOptimized.enabled = true;
                m_anti.enabled = true;
                break;

            case QualitySelector.QualityAndroidBase:
                m_bloomOptimized.enabled = true;
                m_anti.enabled = true;
                break;

            default:
                m_bloomOptimized.enabled = true;
                m_anti.enabled = true;
                break;

        }
    }

    #endregion
}
