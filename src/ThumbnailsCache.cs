/*
 * Keeps up to 100 thumbnails in numbered slots, each backed by a PNG under
 * persistentDataPath/Thumbnails/ and, once used, by a Texture2D held in memory. A writer takes a
 * slot from GetFreeSlot, or through CacheThumbnailInFreeSlot, and then CacheThumbnailInSlot copies
 * the render texture's pixels, saves them and marks the slot occupied. GetCachedThumbnail returns
 * the in-memory texture or loads the file. A scene change destroys every in-memory texture but
 * keeps the files and the occupied flags. The cache is off when GameFSM reports a spectator or
 * free space is 100000000 or less.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class ThumbnailsCache : MonoBehaviour
{
	/// <summary>Fighter thumbnails the cache holds at most, one a slot.</summary>
	private const int SLOTS_COUNT = 100;

	/// <summary>
	/// Only the requested state; the spectator check is applied on each read of CacheSystemEnabled
	/// and never changes this field.
	/// </summary>
	private bool cacheSystemEnabled = true;
	private string cachedRootPath;
	/// <summary>
	/// Both arrays are indexed by slot. A slot can be occupied with no texture loaded (after a
	/// scene change), or loaded from disk without being marked occupied.
	/// </summary>
	private readonly Texture2D[] loadedThumbnails = new Texture2D[SLOTS_COUNT];
	private readonly bool[] occupiedSlots = new bool[SLOTS_COUNT];

	/// <summary> Activa/desactiva totalmente el sistema de caché de thumbnails (accesos a disco duro e identificación de huecos). </summary>
	public bool CacheSystemEnabled { get { return cacheSystemEnabled && !GameFSM.Instance.isSpectator; } set { cacheSystemEnabled = value; } }


	private void Awake()
	{
		string imageDirectoryPath = GetImageDirectoryPath();
		if (!Directory.Exists(imageDirectoryPath))
		{
			Directory.CreateDirectory(imageDirectoryPath);
		}
		SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;

		// Checked only once, in Awake, so the enabled state is not updated if free space changes
		// later.
		if (PlatformUtilsManager.GetFileSystemFreeSpace() <= 100000000)
		{
			CacheSystemEnabled = false;
		}
		else
		{
			CacheSystemEnabled = true;
		}
	}

	private void OnDestroy()
	{
		SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
	}

	public bool GetCachedThumbnail(int _slotIndex, int _width, int _height, out Texture _cachedThumbnailTexture)
	{
		bool found = false;
		string imageLocationPath;
		byte[] imageData;
		Texture2D thumbnailTex;

		_cachedThumbnailTexture = null;
		// The out texture is already null here, so every false return leaves it null.
		if (ErrorIndexOutOfRange(_slotIndex))
		{
			return false;
		}
		if (!CacheSystemEnabled)
		{
			return false;
		}

		// Para savear memoria cacheamos una referencia de todas las imagenes cargadas
		if (IsTextureInMemory(_slotIndex))
		{
			// A memory hit ignores _width and _height.
			found = true;
			_cachedThumbnailTexture = GetTextureFromMemory(_slotIndex);
		}
		else
		{
			imageLocationPath = GetImageLocationPath(_slotIndex);

			if (File.Exists(imageLocationPath))
			{
				imageData = File.ReadAllBytes(imageLocationPath);
				// LoadImage resizes the texture to the PNG's own size, so _width and _height only
				// give its starting size.
				thumbnailTex = new Texture2D(_width, _height);
				thumbnailTex.name = "Loaded ThumbnailsCache_" + _slotIndex;
				thumbnailTex.LoadImage(imageData);

				_cachedThumbnailTexture = thumbnailTex;

				// Mantenemos la referencia en memoria
				loadedThumbnails[_slotIndex] = thumbnailTex;
				found = true;
			}
		}
		return found;
	}

	public bool CacheThumbnailInFreeSlot(Texture _thumbnailTexture, out int _slotIndex)
	{
		// When the cache is off, GetFreeSlot returns false and leaves _slotIndex at -1.
		bool result = GetFreeSlot(out _slotIndex);

		if (!CacheSystemEnabled)
		{
			return false;
		}
		if (result)
		{
			CacheThumbnailInSlot(_thumbnailTexture, _slotIndex);
		}
		return result;
	}

	public void CacheThumbnailInSlot(Texture _thumbnailTexture, int _slotIndex)
	{
		if (!CacheSystemEnabled)
		{
			return;
		}

		Texture2D thumbnailTex;
		if (ErrorIndexOutOfRange(_slotIndex))
		{
			return;
		}

		// _thumbnailTexture must be a RenderTexture; otherwise this cast throws. ReadPixels below
		// reads from whatever texture is active.
		RenderTexture.active = (RenderTexture)_thumbnailTexture;
		thumbnailTex = null;
		if (loadedThumbnails[_slotIndex] == null)
		{
			thumbnailTex = new Texture2D(_thumbnailTexture.width, _thumbnailTexture.height, TextureFormat.ARGB32, false);
		}
		else
		{
			// Reuses the slot's texture, so a reference handed out earlier shows the new pixels.
			thumbnailTex = loadedThumbnails[_slotIndex];
		}
		thumbnailTex.name = "New ThumbnailsCache_" + _slotIndex;

		thumbnailTex.ReadPixels(new Rect(Vector2.zero, new Vector2(_thumbnailTexture.width, _thumbnailTexture.height)), 0, 0, false);
		thumbnailTex.Apply();
		RenderTexture.active = null;
		byte[] imageData = thumbnailTex.EncodeToPNG();
		File.WriteAllBytes(GetImageLocationPath(_slotIndex), imageData);
		imageData = null;
		// The slot is marked occupied only after the PNG is written, so a failed write leaves it
		// free.
		ReserveSlot(_slotIndex);
		loadedThumbnails[_slotIndex] = thumbnailTex;
	}

	public void ReserveSlot(int _slotIndex)
	{
		if (ErrorIndexOutOfRange(_slotIndex))
		{
			return;
		}
		occupiedSlots[_slotIndex] = true;
	}

	public bool GetFreeSlot(out int _freeSlotIndex)
	{
		_freeSlotIndex = -1;
		if (!CacheSystemEnabled)
		{
			return false;
		}

		// Returns the lowest free index. For example, if slots 0 and 1 are occupied, the result is
		// 2.
		for (int i = 0; i < occupiedSlots.Length; i++)
		{
			if (!occupiedSlots[i])
			{
				_freeSlotIndex = i;
				break;
			}
		}

		return _freeSlotIndex != -1;
	}

	private void SceneManager_activeSceneChanged(Scene _oldScene, Scene _newScene)
	{
		// Files and occupied flags survive this, so later reads reload from disk.
		for (int i = 0; i < loadedThumbnails.Length; i++)
		{
			Texture2D loadedTex = loadedThumbnails[i];
			if (loadedTex != null)
			{
				Object.Destroy(loadedTex);
				loadedThumbnails[i] = null;
			}
		}
	}

	public void FreeSlotRemoveFromDiskAndFreeMemory(int _slotIndex)
	{
		if (ErrorIndexOutOfRange(_slotIndex))
		{
			return;
		}
		RemoveThumbnailfromDisk(_slotIndex);

		occupiedSlots[_slotIndex] = false;
		FreeThumbnailMemory(_slotIndex);
	}

	/// <summary>
	/// Runs even while the cache is off. File.Delete does not throw for a missing file, so empty
	/// slots are fine.
	/// </summary>
	public void CleanAllSlots()
	{
		for (int i = 0; i < occupiedSlots.Length; i++)
		{
			FreeSlotRemoveFromDiskAndFreeMemory(i);
		}
	}

	private void RemoveThumbnailfromDisk(int _slotIndex)
	{
		if (ErrorIndexOutOfRange(_slotIndex))
		{
			return;
		}
		File.Delete(GetImageLocationPath(_slotIndex));
	}

	public void FreeThumbnailMemory(int _slotIndex)
	{
		if (!ErrorIndexOutOfRange(_slotIndex))
		{
			if (loadedThumbnails[_slotIndex] != null)
			{
				Object.Destroy(loadedThumbnails[_slotIndex]);
				loadedThumbnails[_slotIndex] = null;
			}
		}
	}

	private string GetImageDirectoryPath()
	{
		if (string.IsNullOrEmpty(cachedRootPath))
		{
			// Built once, for example persistentDataPath + "/Thumbnails/".
			string rootPath = string.Format("{0}{1}", Application.persistentDataPath, "/");
			cachedRootPath = string.Format("{0}{1}/", rootPath, "Thumbnails");
		}
		return cachedRootPath;
	}

	private string GetImageLocationPath(int _thumbnailIndex)
	{
		// For example, slot 7 gives ".../Thumbnails/FighterThumbnail_7.png".
		return string.Format("{0}FighterThumbnail_{1}{2}", GetImageDirectoryPath(), _thumbnailIndex, ".png");
	}

	private bool ErrorIndexOutOfRange(int _slotIndex)
	{
		// Valid slots are 0 to 99.
		return _slotIndex >= occupiedSlots.Length || _slotIndex < 0;
	}

	/// <summary>
	/// No range check here; each caller checks the range first.
	/// </summary>
	private bool IsTextureInMemory(int _slotIndex)
	{
		return loadedThumbnails[_slotIndex] != null;
	}

	private Texture GetTextureFromMemory(int _slotIndex)
	{
		return loadedThumbnails[_slotIndex];
	}
}
