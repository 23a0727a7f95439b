using UnityEngine;
using GameSparks.Platforms;

/// <summary>
/// This is an instance of a GameSparks game that automatically 
/// adds the appropriate implementations for the current build platform.
/// </summary>
public partial class GameSparksUnity : MonoBehaviour
{		
	public bool alreadtInitialized;

	private void Awake ()
	{
		// Keeps this object alive across scene loads so the platform is set up only once.
		DontDestroyOnLoad (this.gameObject);
	}

	public void Init()
	{
		// Init can be called repeatedly. Later calls return before touching the platform.
		if(alreadtInitialized)
		{
			return;
		}

		// Reuses an existing DefaultPlatform component so the object never gets a second one.
		DefaultPlatform platForm = this.gameObject.GetComponent<DefaultPlatform> (); 

		if(platForm == null)
		{
			platForm = this.gameObject.AddComponent<DefaultPlatform>();
		}

		platForm.Init();

		alreadtInitialized = true;
	}

	private void OnGUI()
	{
		// The preview label is hidden in video mode.
		if(DeveloperMenu.VideoMode)
		{
			return;
		}
		if(GameSparksSettings.PreviewBuild)
		{
			GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, Screen.height));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Space(10f);
			GUILayout.Label("GameSparks Preview mode", GUILayout.Width(200f), GUILayout.Height(25f));
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}	
	}
}
