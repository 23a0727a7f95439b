/*
 * Renders a GameObject into a RenderTexture with the attached camera and caches each texture under
 * an id with a reference count. TakeSnapshot caps the size by system memory. On a known id it
 * returns the cached texture. Otherwise it isolates the object among the manager's children,
 * renders it under flat ambient light, destroys it and registers the result through NewSnapshot.
 * RemoveSnapshot and TryGetRenderTextureByID lower and raise the same counts. Awake must run
 * before any snapshot, because it sets Cam.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(Camera))]
public partial class ThumbnailManager : MonoBehaviour
{
	/// <summary>
	/// Singleton kept by Awake and cleared in OnDestroy; Instance falls back to a scene search when
	/// it is null.
	/// </summary>
	private static ThumbnailManager instance;

	/// <summary>Flat ambient colour the thumbnails are rendered with.</summary>
	public Color ambientColor = Color.white;
	/// <summary>Snapshots taken before unused assets are collected; 0 never collects.</summary>
	public int snapshotsBeforeCollectGarbage;
	/// <summary>Frames a thumbnail's object is left to settle before its snapshot is taken.</summary>
	public int framesToWaitBeforeTakingSnapshot = 1;
	public bool showLog;

	private bool m_autoUnloadUnusedAssets;
	/// <summary>
	/// Snapshots registered since the last asset collection; NewSnapshot resets it to 0 when it
	/// reaches snapshotsBeforeCollectGarbage.
	/// </summary>
	private int snapshots;
	/// <summary>
	/// Texture created by the first shared request; it is reused only while no dictionary entry
	/// holds it.
	/// </summary>
	private RenderTexture sharedRt;
	/// <summary>
	/// Both dictionaries are keyed by texture name, which TakeSnapshot sets to the id, and their
	/// keys always change together.
	/// </summary>
	private readonly Dictionary<string, Texture> texturesDict = new Dictionary<string, Texture>();
	private readonly Dictionary<string, int> instancesCount = new Dictionary<string, int>();

	/// <summary>
	/// Pixel limits for each texture side, chosen in TakeSnapshot from SystemInfo.systemMemorySize,
	/// which is in megabytes.
	/// </summary>
	private static int MAX_TEXURE_SIZE_512MB = 512;

	private static int MAX_TEXURE_SIZE_2000MB = 1500;

	private static int MAX_TEXURE_SIZE_1000MB = 1024;

	public static ThumbnailManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType<ThumbnailManager>();
			}
			return instance;
		}
	}

	public Camera hudCamera { get; private set; }

	public Camera Cam { get; private set; }

	public ThumbnailsCache CacheSystem { get; private set; }

	protected virtual void Awake()
	{
		// Only the duplicate component is destroyed, not its GameObject.
		if (instance != null && instance != this)
		{
			Object.Destroy(this);
			return;
		}
		instance = this;
		Cam = GetComponent<Camera>();
		// A disabled camera renders only through the explicit Cam.Render call in TakeSnapshot.
		Cam.enabled = false;
		CacheSystem = GetComponent<ThumbnailsCache>();
		m_autoUnloadUnusedAssets = true;
	}

	public void Initialize()
	{
		GameObject hudCameraObject = GameObject.FindGameObjectWithTag("HudCamera");
		if (hudCameraObject != null)
		{
			hudCamera = hudCameraObject.GetComponent<Canvas>().worldCamera;
		}
	}

	private void OnDestroy()
	{
		// A destroyed duplicate must not clear the registered instance.
		if (instance != this)
		{
			return;
		}
		instance = null;
		ThumbnailConfig.CleanListeners();
	}

	public Texture TakeSnapshot(string _id, GameObject _go, int _width, int _height, bool _useShared)
	{
		// Example: with 2048 MB the cap is 1500, so a 3000x1500 request becomes 1500x750. With 600
		// MB the cap is 512, so 400x800 becomes 256x512.
		int memorySize = SystemInfo.systemMemorySize;
		int maxSize = 0;
		if (memorySize > 1500)
		{
			maxSize = MAX_TEXURE_SIZE_2000MB;
		}
		else if (memorySize > 750)
		{
			maxSize = MAX_TEXURE_SIZE_1000MB;
		}
		else
		{
			maxSize = MAX_TEXURE_SIZE_512MB;
		}
		float ratio = (float)_height / _width;
		if (_width > maxSize)
		{
			_width = maxSize;
			_height = Mathf.RoundToInt(ratio * maxSize);
		}
		if (_height > maxSize)
		{
			_height = maxSize;
			_width = Mathf.RoundToInt(maxSize / ratio);
		}
		// On a cache hit the passed object is destroyed and the size arguments are ignored; the
		// hit still adds a reference.
		if (texturesDict.ContainsKey(_id))
		{
			Object.Destroy(_go);
			Texture existing = texturesDict[_id];
			NewSnapshot(existing);
			return existing;
		}
		foreach (Transform child in _go.GetComponentsInChildren<Transform>(true))
		{
			Renderer childRenderer = child.GetComponent<Renderer>();
			if (childRenderer != null)
			{
				childRenderer.lightProbeUsage = LightProbeUsage.Off;
			}
		}
		_go.transform.MoveToLayer(gameObject.layer);
		// Other children of the manager, except lights and reflection probes, are deactivated and
		// left inactive, so earlier objects stay out of this render.
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if (child != _go && child.GetComponent<Light>() == null && child.GetComponent<ReflectionProbe>() == null)
			{
				child.SetActive(false);
			}
		}
		_go.gameObject.SetActive(true);
		RenderTextureFormat format = Blackboard.androidAlphaRTFormat;
		RenderTexture renderTexture = null;
		// A shared texture is created once at the first caller's size and reused at that size
		// afterwards while no id holds it; otherwise a separate texture is created.
		if (_useShared && !texturesDict.ContainsValue(sharedRt))
		{
			renderTexture = sharedRt;
		}
		if (renderTexture == null)
		{
			renderTexture = new RenderTexture(_width, _height, 16, format);
			if (_useShared && sharedRt == null)
			{
				sharedRt = renderTexture;
			}
		}
		Cam.targetTexture = renderTexture;
		// Ambient mode and sky colour are global, so they are swapped only around Render and then
		// restored.
		AmbientMode ambientMode = RenderSettings.ambientMode;
		RenderSettings.ambientMode = AmbientMode.Flat;
		Color ambientSkyColor = RenderSettings.ambientSkyColor;
		RenderSettings.ambientSkyColor = ambientColor;
		Cam.Render();
		RenderSettings.ambientSkyColor = ambientSkyColor;
		RenderSettings.ambientMode = ambientMode;
		_go.SetActive(false);
		Object.Destroy(_go);
		// RemoveSnapshot finds the entry by this name.
		Cam.targetTexture.name = _id;
		NewSnapshot(Cam.targetTexture);
		Cam.targetTexture = null;
		return texturesDict[_id];
	}

	public void RemoveSnapshot(Texture _texture, bool _force = false)
	{
		if (_texture == null)
		{
			return;
		}
		Cam.targetTexture = null;
		string name = _texture.name;
		if (!texturesDict.ContainsKey(name))
		{
			return;
		}
		instancesCount[name] = instancesCount[name] - 1;
		// A forced removal drops the entry whatever its count.
		if (instancesCount[name] == 0 || _force)
		{
			Log("ID " + name + " removed");
			RenderTexture renderTexture = (RenderTexture)_texture;
			// The shared texture is unregistered but kept, which makes it free again for the next
			// shared request.
			if (renderTexture != sharedRt)
			{
				Object.Destroy(texturesDict[name]);
			}
			instancesCount.Remove(name);
			texturesDict.Remove(name);
		}
	}

	/// <summary>
	/// Adds the texture or raises its count. Cache hits count toward collection too: with
	/// snapshotsBeforeCollectGarbage 3, every third call runs Resources.UnloadUnusedAssets.
	/// </summary>
	private void NewSnapshot(Texture _texture)
	{
		if (!instancesCount.ContainsKey(_texture.name))
		{
			texturesDict.Add(_texture.name, _texture);
			instancesCount.Add(_texture.name, 1);
			Log("NEW ID " + _texture.name + " instances: " + instancesCount[_texture.name]);
		}
		else
		{
			instancesCount[_texture.name] = instancesCount[_texture.name] + 1;
			Log("Existing ID " + _texture.name + " instances: " + instancesCount[_texture.name]);
		}
		snapshots++;
		if (snapshotsBeforeCollectGarbage > 0 && snapshotsBeforeCollectGarbage <= snapshots)
		{
			snapshots = 0;
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Unloads the skinned meshes, materials with their main textures, and animator controllers
	/// found on the prefab and its inactive children.
	/// </summary>
	private void UnloadPrefab(GameObject _prefab)
	{
		List<Renderer> renderers = _prefab.GetComponents<Renderer>().ToList();
		renderers.AddRange(_prefab.GetComponentsInChildren<Renderer>(true).ToList());
		foreach (Renderer prefabRenderer in renderers)
		{
			if (prefabRenderer.GetType() == typeof(SkinnedMeshRenderer))
			{
				Resources.UnloadAsset((prefabRenderer as SkinnedMeshRenderer).sharedMesh);
			}
			Material[] materials = prefabRenderer.sharedMaterials;
			for (int i = 0; i < materials.Length; i++)
			{
				Material material = materials[i];
				Resources.UnloadAsset(material.mainTexture);
				Resources.UnloadAsset(material);
			}
		}
		List<Animator> animators = _prefab.GetComponents<Animator>().ToList();
		animators.AddRange(_prefab.GetComponentsInChildren<Animator>(true).ToList());
		foreach (Animator animator in animators)
		{
			Resources.UnloadAsset(animator.runtimeAnimatorController);
		}
		List<MeshFilter> meshFilters = _prefab.GetComponents<MeshFilter>().ToList();
		meshFilters.AddRange(_prefab.GetComponentsInChildren<MeshFilter>(true).ToList());
		foreach (MeshFilter meshFilter in meshFilters)
		{
			Resources.UnloadAsset(meshFilter);
		}
	}

	private void Log(string _msg)
	{
		if (showLog)
		{
		}
	}

	/// <summary>
	/// A hit counts as a new reference, so each successful call needs a matching RemoveSnapshot.
	/// </summary>
	public bool TryGetRenderTextureByID(string id, out Texture renderTexture)
	{
		if (texturesDict.ContainsKey(id))
		{
			Texture texture = texturesDict[id];
			NewSnapshot(texture);
			renderTexture = texture;
			return true;
		}
		renderTexture = null;
		return false;
	}
}
