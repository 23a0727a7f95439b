using UnityEngine;

public partial class FpsCounter : MonoBehaviour

{
	public bool dontDestroyOnload;

	/// <summary>
	/// Adds timeScale/deltaTime each frame; a deltaTime of 0.02 at scale 1 adds 50, so slow motion
	/// lowers the reading.
	/// </summary>
	float updateInterval = 1;// How often should the number update
	
	float accum = 0; // FPS accumulated over the interval
	int frames = 0;// Frames drawn over the interval

	float timeleft; // Left time for current interval
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Awake()
	{
		// Only debug builds or video mode keep the counter.
		if (!Debug.isDebugBuild && !DeveloperMenu.VideoMode)
		{
			Destroy(gameObject);
		}
		else
		{
			if (dontDestroyOnload)
			{
				DontDestroyOnLoad(this);
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Start()
	{
		if (!GetComponent<GUIText>())
		{
			// Update needs GUIText, so disable it rather than fail each frame.
			enabled = false;
		}
		else
		{
			timeleft = updateInterval;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Update()
	{
		timeleft -= Time.deltaTime;
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			GetComponent<GUIText>().text = format;
			
			// Below 10 is red, 10 to under 30 yellow, else green.
			if(fps < 10)
				GetComponent<GUIText>().material.color = Color.red;
			else 	
				if(fps < 30)
					GetComponent<GUIText>().material.color = Color.yellow;
				else
					GetComponent<GUIText>().material.color = Color.green;
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}



}
