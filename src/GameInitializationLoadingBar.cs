using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game initialization loading bar.
/// </summary>
public partial class GameInitializationLoadingBar : MonoBehaviour {
    private Slider mySlider;


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    { 
       // Requires a Slider on the same object; the bar starts empty until the first progress
       // event.
       this.mySlider = this.GetComponent<Slider> ();
       this.mySlider.value = 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnEnable(){
		// Subscribe to initialization progress.
		GameFSM.OnInitializationProgressChange += this.GameFSM_OnInitializationProgressChange ;
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnDisable(){
		// UnSubscribe to initialization progress.
		GameFSM.OnInitializationProgressChange -= this.GameFSM_OnInitializationProgressChange ;
	}

    /// <summary>
    /// Handles the game FSM on initialization progress change event.
    /// </summary>
    /// <param name="_percentage">Percentage.</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void GameFSM_OnInitializationProgressChange(float _percentage){
		// Progress outside 0..1 is clamped, so 1.2 shows a full bar and -0.1 an empty one.
		this.mySlider.value = Mathf.Clamp01(_percentage);
	}


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Update () { }
}
