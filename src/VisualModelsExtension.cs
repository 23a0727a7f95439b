/*
 * Maps a fighter's visual name to a model path, using an array filled in the inspector.
 */
using UnityEngine;

public partial class VisualModelsExtension : MonoBehaviour
{
    #region INNERCLASS
    [System.Serializable]
    public partial class VisualBundle
    {
        public string visualFighter;
        public string modelPath;
    }
    #endregion

    public VisualBundle[] models = new VisualBundle[0];

    #region GENERIC
    /// <summary>
    /// A linear scan returns the first matching bundle's path, so later duplicates are never
    /// reached; when nothing matches, the result is an empty string.
    /// </summary>
    public string GetModel(string _visualFighter)
    {
        VisualBundle[] bundles = models;

        for (int i = 0; i < bundles.Length; i++)
        {
            VisualBundle bundle = bundles[i];
            if (_visualFighter == bundle.visualFighter)
            {
                return bundle.modelPath;
            }
        }

        return string.Empty;
    }
    #endregion
}
