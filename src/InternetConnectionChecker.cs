/*
 * Polls a fixed test URL through a coroutine and keeps a three-state connection status, raising
 * the static events only when that status changes to connected or disconnected. Update counts the
 * timer down while no check is running, PerformInternetCheck sets DoingCheck and restarts the
 * timer, and the coroutine callback clears DoingCheck. Reset stops any request in flight and
 * returns to undetermined with a zero timer, so the next Update starts a check.
 */
using UnityEngine;
using System.Collections;
using System;

public class InternetConnectionChecker : MonoBehaviour
{
	public delegate void InternetConnectionFound();
	public delegate void InternetConnectionLost();

	public enum CONNECTION_STATUS
	{
		UNDETERMINED,
		CONNECTED,
		DISCONNECTED
	}

	static readonly float CHECK_TIME = 10f;
	static readonly string TEST_URL = "http://cdn.example/gladiators-heroes/smallTxt.txt";

	[SerializeField]
	bool m_forceNoConnection;

	float timer;
	bool initialized;
	CONNECTION_STATUS currentConnectionStatus = CONNECTION_STATUS.UNDETERMINED;

	public static event InternetConnectionFound OnInternetConnectionFound;
	public static event InternetConnectionLost OnInternetConnectionLost;

	/// <summary>
	/// True from the start of a check until its callback runs; it blocks both the countdown and new
	/// checks.
	/// </summary>
	public bool DoingCheck { get; private set; }

	void Awake()
	{
		// Outside debug builds with the developer menu off, the inspector override is cleared so
		// real checks run.
		if (!Debug.isDebugBuild && !DeveloperMenu.DeveloperMenuEnabled)
			m_forceNoConnection = false;
		PerformInternetCheck();
	}

	void OnDestroy()
	{
		// The events are static, so destroying any instance removes every subscriber.
		InternetConnectionChecker.OnInternetConnectionLost = null;
		InternetConnectionChecker.OnInternetConnectionFound = null;
	}

	void Update()
	{
		if(!DoingCheck)
		{
			// The countdown runs only while idle, so the next check starts ten seconds after the
			// previous result arrives.
			timer -= Time.deltaTime;

			if(timer < 0f)
				PerformInternetCheck();
		}
	}

	IEnumerator checkInternetConnection(Action<bool> action)
	{
		WWW www = new WWW(TEST_URL);
		yield return www;

		// Any non-null error is reported as disconnected.
		if (www.error != null)
		{
			action(false);
		}
		else
			action(true);
	}

	// This will return the last known status
	// It will not actually perform the check
	public bool InternetAvailable
	{
		get { return currentConnectionStatus == CONNECTION_STATUS.CONNECTED; }
	}

	public bool Initialized
	{
		get { return initialized; }
	}

	public void ForceCheck()
	{
		PerformInternetCheck();
	}

	bool PerformInternetCheck()
	{
		// While forced, no check runs, so the status stays as it was and Initialized stays false
		// if no check ever completed.
		if (m_forceNoConnection)
			return false;
		if (DoingCheck)
			return false;

		DoingCheck = true;
		timer = CHECK_TIME;

		StartCoroutine(checkInternetConnection((bool isConnected) =>
		{
			initialized = true;

			// Events fire only on a change: a first failure moves UNDETERMINED to DISCONNECTED and
			// raises Lost, and a second failure raises nothing.
			if (!isConnected && currentConnectionStatus != CONNECTION_STATUS.DISCONNECTED)
			{
				currentConnectionStatus = CONNECTION_STATUS.DISCONNECTED;
				if (OnInternetConnectionLost != null)
					OnInternetConnectionLost();
			}
			else if (isConnected && currentConnectionStatus != CONNECTION_STATUS.CONNECTED)
			{
				currentConnectionStatus = CONNECTION_STATUS.CONNECTED;
				if (OnInternetConnectionFound != null)
					OnInternetConnectionFound();
			}

			DoingCheck = false;
		}));

		return true;
	}

	public void Reset()
	{
		// Stopping the request keeps its callback from overwriting the reset status later.
		this.StopAllCoroutines();
		DoingCheck = false;
		currentConnectionStatus = CONNECTION_STATUS.UNDETERMINED;
		timer = 0f;
	}
}
