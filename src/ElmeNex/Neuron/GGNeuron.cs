using UnityEngine;

namespace ElmeNex.Neuron
{
    public enum AnalyticsPlatform
    {
        DDNA,
        GoogleAnalytics
    }

    public enum GGNeuronEnvironment
    {
        Dev,
        Prod,
        Testing,
        Production
    }

    /// <summary>
    /// The studio's analytics relay (instantiated from GameFSM's prefabs): once initialized for a
    /// user, platform and environment it is available; what it reports is logged.
    /// </summary>
    public class GGNeuron : MonoBehaviour
    {
        public static GGNeuron Instance { get; private set; }

        private AnalyticsPlatform platform;
        private GGNeuronEnvironment environment;
        private string userId;
        private bool initialized;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        public void Initialize(AnalyticsPlatform _platform, string _userId, GGNeuronEnvironment _environment)
        {
            platform = _platform;
            userId = _userId;
            environment = _environment;
            initialized = true;
            Debug.Log(string.Format("GGNeuron: {0} ({1}) for user {2}", platform, environment, userId));
        }

        public bool IsNeuronAvailable()
        {
            return initialized;
        }
    }
}
