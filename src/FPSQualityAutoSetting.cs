using UnityEngine;
using static QualitySettingsConfigurator;

/// <summary>
/// Uses the framecount to check how fast is running the game on this device
/// </summary>
public partial class FPSQualityAutoSetting : MonoBehaviour
{
    /// <summary>Added to the main camera when it has none, for the test's render resolution.</summary>
    public ScreenResolutionChanger screenResolutionChanger;
    /// <summary>Seconds of frames counted for the test.</summary>
    public float timeToGatherPerformanceInfo = 5f;

    private bool hasFinished;
    private bool enableQualityCheck;
    private float timeToStartGathering;
    private int frameCount;
    private float resolutionMultiplier;
    private QualitySelector selectedQuality;

    #region Properties
    public bool HasFinished { get => hasFinished; private set => hasFinished = value; }
    #endregion
    #region Public methods
    public void Initialize()
    {
        // Adds a ScreenResolutionChanger only when the main camera has none, including inactive
        // children.
        if(Camera.main != null && Camera.main.gameObject.GetComponentsInChildren<ScreenResolutionChanger>(true).Length == 0)
        {
            Instantiate(screenResolutionChanger).Initialize(null, 1f);
        }
            
        // The sampling window is measured from now, not from level load.
        timeToStartGathering = Time.timeSinceLevelLoad;
        HasFinished = false;
        frameCount = 0;
        enableQualityCheck = true;
        this.enabled = true;
    }
    #endregion
    #region Unity Events
    void Update()
    {
        if (enableQualityCheck == false) { return; }
        //count frambules until it reaches the time to gather performance info
        frameCount++;
        // Once the window ends, the test finishes on the first frame after it.
        if(Time.timeSinceLevelLoad > timeToStartGathering + timeToGatherPerformanceInfo)
        {
            FinishPerformanceTest(); //Once the time has finished calculate the info.   
        }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Evaluate our frame count in a certain amount of time and switches quality profile depending on how fast your device is running. 
    /// </summary>
    private void FinishPerformanceTest()
    {
        // Frames divided by window seconds; e.g. 600 frames over 12 seconds gives 50, which falls
        // in the Quality4 band since the top band needs more than 50.
        float averageFrameCount = frameCount / timeToGatherPerformanceInfo; //Compute how many frames where taken in 1 second.
        // Bands are checked from fastest down; each lower bound is exclusive.
        if (averageFrameCount > 50f)
        {
            resolutionMultiplier = 1f;
            selectedQuality = QualitySelector.Quality5;
        }
        else if(averageFrameCount > 43f)
        {
            resolutionMultiplier = MID_RESOLUTION_MULTIPLIER;
            selectedQuality = QualitySelector.Quality4;
        }
        else if(averageFrameCount > 33f)
        {
            resolutionMultiplier = MID_RESOLUTION_MULTIPLIER;
            selectedQuality = QualitySelector.Quality3;
        }
        else if(averageFrameCount > 25f)
        {
            resolutionMultiplier = HALF_RESOLUTION_MULTIPLIER;
            selectedQuality = QualitySelector.Quality3;
        }
        else if(averageFrameCount > 15f)
        {
            resolutionMultiplier = HALF_RESOLUTION_MULTIPLIER;
            selectedQuality = QualitySelector.Quality2;
        }
        else if (averageFrameCount > 8f)
        {
            resolutionMultiplier = HALF_RESOLUTION_MULTIPLIER;
            selectedQuality = QualitySelector.Quality1;
        }
        else
        {
            resolutionMultiplier = HALF_RESOLUTION_MULTIPLIER;
            selectedQuality = QualitySelector.Quality0;
        }


        // Stops Update so the test runs once per Initialize.
        this.enabled = false; //Disable myself
        // Set last so readers of HasFinished see the final multiplier and quality.
        HasFinished = true; //Notify other classes for the correct initialization.
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Only meaningful after HasFinished is true.
    /// </summary>
    public float GetResolutionMulitplier()
    {
        return resolutionMultiplier;
    }
    public QualitySelector GetQuality()
    {
        return selectedQuality;
    }
    #endregion
}
