// Stand-in for FxPro (post-process bloom, depth of field, lens effects): the camera component keeps its settings; nothing is rendered.
using UnityEngine;

namespace FxProNS
{
    public enum EffectsQuality
    {
        Medium,
        Ultra
    }

    public class DOFHelperParams
    {
        public bool AutoFocus;
        public float FocalLengthMultiplier;
        public float DepthCompression;
        public float DOFBlurSize;
        public Transform Target;
    }

    public class FxPro : MonoBehaviour
    {
        public EffectsQuality Quality;
        public bool BloomEnabled;
        public bool DOFEnabled;
        public bool ColorEffectsEnabled;
        public bool LensCurvatureEnabled;
        public bool ChromaticAberration;
        public bool BlurCOCTexture;
        public float LensDirtIntensity;
        public float FilmGrainIntensity;
        public float FilmGrainTiling;
        public float VignettingIntensity;
        public DOFHelperParams DOFParams = new DOFHelperParams();
    }
}
