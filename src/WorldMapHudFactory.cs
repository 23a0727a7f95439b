/*
 * When this object wakes, makes sure the map HUD and map manager exist and are active. Each one is
 * instantiated from a Resources prefab if absent, or has its root reactivated if present. Half a
 * second later, a particle prefab is loaded asynchronously.
 */
using System;
using UnityEngine;

public partial class WorldMapHudFactory : MonoBehaviour
{
	private void Awake()
	{
		if (MapHud.Instance == null)
		{
			this.Create();
		}
		else if (!MapHud.Instance.transform.root.gameObject.activeSelf)
		{
			MapHud.Instance.transform.root.gameObject.SetActive(true);
		}
		if (MapManager.Instance == null)
		{
			this.CreateManager();
		}
		else if (!MapManager.Instance.transform.root.gameObject.activeSelf)
		{
			MapManager.Instance.transform.root.gameObject.SetActive(true);
			// A reused manager receives the current tutorial value, and its Awake is rerun by hand
			// after reactivation.
			MapManager.Instance.tutorial = this.m_tutorial;
			MapManager.Instance.Awake();
		}
		// Invoke resolves the method by name, so renaming LoadParticles stops this call without an
		// error.
		base.Invoke("LoadParticles", 0.5f);
	}

	private void Create()
	{
		UnityEngine.Object @object = Resources.Load("MapHud");
		if (@object != null)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
			if (gameObject != null)
			{
				gameObject.name = "MapHud";
			}
		}
	}

	private void CreateManager()
	{
		UnityEngine.Object @object = Resources.Load("MapManager");
		if (@object != null)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(@object);
			if (gameObject != null)
			{
				gameObject.name = "MapManager";
				gameObject.GetComponentInChildren<MapManager>().tutorial = this.m_tutorial;
			}
		}
	}

	private void LoadParticles()
	{
		ResourceRequest request = Resources.LoadAsync<GameObject>("MapParticles");
		// The instance is created in the completion callback. A missing asset produces nothing.
		request.completed += delegate(AsyncOperation response)
		{
			if (response.isDone)
			{
				if (request.asset != null)
				{
					GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(request.asset);
					if (gameObject != null)
					{
						gameObject.name = "MapParticles";
					}
				}
			}
		};
	}
}
