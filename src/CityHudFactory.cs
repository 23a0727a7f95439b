/*
 * Makes sure one CityHud exists once this component wakes. If no HUD exists, it loads the CityHud
 * prefab from Resources and instantiates it. Otherwise it gives m_userName3d to the existing HUD,
 * but only when that field is unset. On Start, if the HUD's root is inactive, the HUD is sent the
 * active scene's build index through OnLevelWasLoaded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public partial class CityHudFactory : MonoBehaviour 
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Awake()
	{
		if (CityHud.Instance == null)
		{
			Create();
		}
		else if (CityHud.Instance.userName3d == null)
		{
			CityHud.Instance.userName3d = m_userName3d;
		}
	}
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	void Start()
	{
		if (CityHud.Instance != null && !CityHud.Instance.transform.root.gameObject.activeSelf)
		{
			Scene s = SceneManager.GetActiveScene();
			CityHud.Instance.OnLevelWasLoaded(s.buildIndex);
		}
	}
	
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Create()
	{
		// A missing prefab, a failed instantiation or a missing CityHud component each make Create
		// return quietly, and userName3d is then left unassigned.
		UnityEngine.Object cityHudPrefab = Resources.Load("CityHud");
		if (cityHudPrefab == null)
		{
			return;
		}

		GameObject newCityHud = (GameObject)UnityEngine.Object.Instantiate(cityHudPrefab);
		if (newCityHud == null)
		{
			return;
		}

		newCityHud.name = "CityHud";
		CityHud cityHud = newCityHud.GetComponentInChildren<CityHud>();
		if (cityHud == null)
		{
			return;
		}

		cityHud.userName3d = m_userName3d;
		// When the city manager already reports setup, the new HUD's end-of-initialization handler
		// is called directly here.
		if (CityManager.Instance != null && CityManager.Instance.IsSetup)
		{
			cityHud.HandleOnEndedInitialization();
		}
	}
}
