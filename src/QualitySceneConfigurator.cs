/*
 * Applies the quality flags from QualitySettingsConfigurator to the main camera's effects and to
 * listed scene materials when the scene starts. MSAA is allowed only in the City and WorldMap
 * scenes. In every other scene MSAA is off and the camera's HDR follows the configurator. When
 * unlit scenario mode is on, each listed material is switched to its low-quality shader, and in
 * the editor OnDestroy puts back the high-quality shader.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using BeautifyEffect;

public partial class QualitySceneConfigurator : MonoBehaviour
{
    /// <summary>A material of the scene and the shader it takes at low quality.</summary>
    [System.Serializable]
    public class MaterialQuality
    {
        /// <summary>
        /// Setting the shader changes this material itself, so every renderer that uses it is
        /// affected.
        /// </summary>
        public Material materialReference;
        public Shader lowQualityShader;
        public Shader highQualityShader;
    }

    public MaterialQuality[] m_materialsQuality = new MaterialQuality[0];


    #region Unity Callbacks
    void Start()
    {
        Camera cam = Camera.main;
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "City" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "WorldMap")
        {
            // Sets the MSAA sample count to 2 when enabled and to 0 to disable it; in these two
            // scenes camera HDR is left unchanged.
            QualitySettings.antiAliasing = QualitySettingsConfigurator.Instance.UseMSAA ? 2 : 0;

        }
        else
        {
            QualitySettings.antiAliasing = 0;
            cam.allowHDR = QualitySettingsConfigurator.Instance.UseHDR;
        }
        // Both bloom effects follow the HDR flag rather than a separate bloom flag.
        BloomOptimized bloomOpt = cam.GetComponent<BloomOptimized>();
        if (bloomOpt != null)
        {
            bloomOpt.enabled = QualitySettingsConfigurator.Instance.UseHDR;
        }

        UnityStandardAssets.ImageEffects.Bloom bloom = cam.GetComponent<UnityStandardAssets.ImageEffects.Bloom>();
        if (bloom != null)
        {
            bloom.enabled = QualitySettingsConfigurator.Instance.UseHDR;
        }
        UnityStandardAssets.ImageEffects.Antialiasing antialiasing = cam.GetComponent<UnityStandardAssets.ImageEffects.Antialiasing>();
        if (antialiasing != null)
            antialiasing.enabled = QualitySettingsConfigurator.Instance.UseFXAA;

        Beautify beautify = cam.GetComponent<Beautify>();
        if (beautify != null)
            beautify.enabled = QualitySettingsConfigurator.Instance.UseBeautify;


        // Only listed materials are switched, and nothing switches them back while the game is
        // running.
        if(QualitySettingsConfigurator.Instance.UseUnlitForScenario)
        {
            if (m_materialsQuality != null && m_materialsQuality.Length > 0)
            {
                for (int i = 0; i < m_materialsQuality.Length; i++)
                {
                    m_materialsQuality[i].materialReference.shader = m_materialsQuality[i].lowQualityShader;
                }
            }
        }
    }
    void OnDestroy()
    {
        // Only in the editor, this undoes the Start swap so the material assets are not left using
        // the low-quality shader; it runs even when no swap happened.
        if(Application.isEditor)
        {
            if (m_materialsQuality != null && m_materialsQuality.Length > 0)
            {
                var materialShaderQualities = m_materialsQuality;
                for (int i = 0; i < materialShaderQualities.Length; i++)
                {
                    var materialShaderQuality = materialShaderQualities[i];
                    materialShaderQuality.materialReference.shader = materialShaderQuality.highQualityShader;
                }
            }
        }
    }
    #endregion
    #region Definitions
    [System.Serializable]
    public partial class MaterialShaderQuality
    {

    }
    #endregion

}
