/*
 * Drives one UI frame that shows a rendered snapshot texture, with a loading image visible while
 * the frame is empty. TakeSnapshot starts a coroutine that moves the object onto the manager's
 * layer and applies its config. The coroutine then works out the frame's pixel size and asks
 * ThumbnailManager for a texture. SetTexture swaps that texture in, handing the previous texture
 * back to the manager and freeing its cache slot. Initialize is lazy, so the public entry points
 * also work before Awake has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class Thumbnail : MonoBehaviour
{
	public delegate void OnShowHideEvent();

	/// <summary>Render size of the snapshot, as a part of the frame's size on screen.</summary>
	public float resolutionMultiplier = 1f;
	/// <summary>
	/// When true, disabling the component releases the shown texture through Hide.
	/// </summary>
	public bool autoHideOnDisable;

	/// <summary>
	/// Loaded from Resources only when the loading image's Animation has no clip.
	/// </summary>
	private AnimationClip loadingAnimationClip;

	private bool isInitialized;
	private RectTransform tr;
	/// <summary>
	/// Captured once in Initialize; the Texture2D overload sizes the raw image relative to it.
	/// </summary>
	private Vector2 originalSize;
	private ThumbnailManager thumbMngr;
	/// <summary>
	/// Last object handed to the snapshot coroutine; destroyed on disable or in DestroyThumbnail.
	/// </summary>
	private GameObject goToTakeSnapshot;
	/// <summary>
	/// -1 means no cache slot, so DisposeThumbnailCache does nothing.
	/// </summary>
	private int cacheSlotIndex = -1;

	/// <summary>
	/// Raised on every OnEnable, after the loading image is shown if the frame is empty.
	/// </summary>
	public event OnShowHideEvent onShow;

	/// <summary>
	/// Decides whether Start and OnEnable show loading and whether Hide and SetTexture must release
	/// a texture.
	/// </summary>
	public bool isSetted
	{
		get
		{
			return this.rawImg != null && this.rawImg.texture != null;
		}
	}

	public Image loadingImage { get; private set; }

	public RawImage rawImg { get; private set; }

	private void Awake()
	{
		this.tr = (base.transform as RectTransform);
		this.Initialize();
	}

	private void Initialize()
	{
		// Called from Awake and again from TakeSnapshot and SetTexture, which can run before
		// Awake; the flag makes repeat calls return at once.
		if (this.isInitialized)
		{
			return;
		}
		this.isInitialized = true;
		this.originalSize = base.GetComponent<RectTransform>().sizeDelta;
		this.loadingImage = base.GetComponentInChildren<Image>();
		this.rawImg = base.GetComponentInChildren<RawImage>();
		this.thumbMngr = ThumbnailManager.Instance;
		if (this.loadingImage != null)
		{
			// Gives the loading image an Animation component with a clip, adding the component if
			// it is missing.
			Animation animation = this.loadingImage.GetComponent<Animation>();
			if (animation == null)
			{
				animation = this.loadingImage.gameObject.AddComponent<Animation>();
			}
			if (animation.clip == null)
			{
				if (this.loadingAnimationClip == null)
				{
					this.loadingAnimationClip = Resources.Load<AnimationClip>("LoadingAnimation");
				}
				animation.clip = this.loadingAnimationClip;
			}
		}
	}

	private void Start()
	{
		// A texture set before Start keeps the frame as it is.
		if (this.isSetted)
		{
			return;
		}
		// Deactivating first makes ShowLoading reactivate the image, since ShowLoading returns
		// early when the image is already active.
		if (this.loadingImage != null)
		{
			this.loadingImage.gameObject.SetActive(false);
		}
		if (this.rawImg != null)
		{
			this.rawImg.enabled = false;
		}
		this.ShowLoading();
	}

	private void OnEnable()
	{
		if (!this.isSetted)
		{
			this.ShowLoading();
		}
		if (this.onShow != null)
		{
			this.onShow();
		}
	}

	private void OnDisable()
	{
		if (this.goToTakeSnapshot != null)
		{
			UnityEngine.Object.Destroy(this.goToTakeSnapshot);
		}
		if (this.autoHideOnDisable)
		{
			this.Hide();
		}
		if (this.onHide != null)
		{
			this.onHide();
		}
	}

	public void ShowLoading()
	{
		if (this.loadingImage == null)
		{
			return;
		}
		if (this.loadingImage.gameObject.activeInHierarchy)
		{
			return;
		}
		this.loadingImage.gameObject.SetActive(true);
	}

	public void Hide()
	{
		// Unity's overloaded comparison makes a destroyed component return here without touching
		// its members.
		if (this == null)
		{
			return;
		}
		DOTween.Kill(this, false);
		if (this.loadingImage != null)
		{
			this.loadingImage.gameObject.SetActive(false);
		}
		if (this.thumbMngr == null)
		{
			this.thumbMngr = ThumbnailManager.Instance;
		}
		if (this.isSetted && this.thumbMngr != null)
		{
			if (this.rawImg != null)
			{
				// The texture is returned and the slot freed before the reference is cleared;
				// clearing first would lose the texture and make isSetted false.
				this.thumbMngr.RemoveSnapshot(this.rawImg.texture, false);
				this.DisposeThumbnailCache();
				this.rawImg.texture = null;
				this.rawImg.enabled = false;
			}
		}
	}

	public void DestroyThumbnail()
	{
		this.Hide();
		if (this.goToTakeSnapshot != null)
		{
			UnityEngine.Object.Destroy(this.goToTakeSnapshot);
		}
	}

	/// <summary>
	/// Remove(true) clears the frame and shows loading; Remove(false) only clears it.
	/// </summary>
	public void Remove(bool _reset)
	{
		this.Hide();
		if (_reset)
		{
			this.ShowLoading();
		}
	}

	public void TakeSnapshot(Texture2D _image, float _sizeMultiplier = 1f)
	{
		this.Initialize();
		Vector2 size = this.originalSize;
		float aspect = (float)_image.width / _image.height;
		// Width is kept and height is fitted to the aspect: a frame of 200x100 and a 400x200 image
		// give aspect 2 and 200x100, which becomes 300x150 with multiplier 1.5. The raw image's
		// sizeDelta is then (100,50).
		size.y = size.x / aspect;
		size *= _sizeMultiplier;
		this.rawImg.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x - this.originalSize.x, size.y - this.originalSize.y);
		this.SetTexture(_image);
	}

	public void TakeSnapshot(string _id, GameObject _go, string _thumbnailType, bool _waitEndOfFrame = false, Vector2 _frameSize = default(Vector2), bool _useShared = false, Action<Texture> _snapshotTaked = null)
	{
		if (this == null)
		{
			return;
		}
		// An inactive frame returns without touching _go, while a frame that is inactive only
		// through its parent destroys _go, because a coroutine cannot start there.
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		this.Initialize();
		if (base.gameObject.activeSelf && base.gameObject.activeInHierarchy)
		{
			this.goToTakeSnapshot = _go;
			base.StartCoroutine(this.TakeSnapshotCoroutine(_id, _go, _thumbnailType, _waitEndOfFrame, _frameSize, _useShared, _snapshotTaked));
		}
		else
		{
			UnityEngine.Object.Destroy(_go);
		}
	}

	private IEnumerator TakeSnapshotCoroutine(string _id, GameObject _go, string _configId, bool _waitEndOfFrame, Vector2 _frameSize, bool _useShared, Action<Texture> _snapshotTaked = null)
	{
		// Clears the old texture and shows loading before the new render.
		this.Remove(true);
		if (_go == null)
		{
			yield break;
		}
		BravoExtensionMethods.MoveToLayer(_go.transform, ThumbnailManager.Instance.gameObject.layer);
		ThumbnailConfigsArray configs = _go.GetComponent<ThumbnailConfigsArray>();
		// Without a configs component the loading image stays and _go is left as it is.
		if (configs == null)
		{
			yield break;
		}
		ThumbnailConfig config = configs.GetConfig(_configId);
		if (config != null)
		{
			// Config work has two phases: PreApplyConfig runs before the frame wait, and
			// ApplyConfig runs after parenting.
			config.PreApplyConfig(_go, this.thumbMngr.Cam);
		}
		if (_waitEndOfFrame)
		{
			int framesWaited = 0;
			// With framesToWaitBeforeTakingSnapshot at 2 this yields two end-of-frame waits; at 0
			// it does not wait.
			while (framesWaited < ThumbnailManager.Instance.framesToWaitBeforeTakingSnapshot)
			{
				yield return new WaitForEndOfFrame();
				framesWaited++;
			}
		}
		// If the component was disabled during the wait, the object is destroyed and no snapshot
		// is taken.
		if (!this.enabled)
		{
			UnityEngine.Object.Destroy(_go);
			yield break;
		}
		// A zero frame size means the size is measured from this RectTransform in pixels through
		// the HUD camera, and the manager is initialized first if that camera is missing.
		if (_frameSize == Vector2.zero)
		{
			if (this.thumbMngr.hudCamera == null)
			{
				this.thumbMngr.Initialize();
			}
			_frameSize = ObjectRenderer.GetRectTransformSizeInPixels(this.thumbMngr.hudCamera, this.tr);
		}
		if (QualitySettingsConfigurator.Instance.UseRTAntialiasing)
		{
			// 300x150 with multiplier 0.5 becomes 150x75; the int casts below truncate, so 150.7
			// becomes 150.
			_frameSize *= this.resolutionMultiplier;
		}
		if (config != null)
		{
			_go.transform.SetParent(this.thumbMngr.transform, true);
			config.ApplyConfig(_go, this.thumbMngr.Cam);
		}
		Texture snapshot = this.thumbMngr.TakeSnapshot(_id, _go, (int)_frameSize.x, (int)_frameSize.y, _useShared);
		if (_snapshotTaked != null)
		{
			// The callback receives the texture before the frame shows it.
			_snapshotTaked(snapshot);
		}
		this.SetTexture(snapshot);
	}

	public void SetTexture(Texture _texture)
	{
		this.Initialize();
		// A disabled frame hands the texture straight back and frees this frame's cache slot.
		if (!this.enabled)
		{
			this.thumbMngr.RemoveSnapshot(_texture, false);
			this.DisposeThumbnailCache();
			return;
		}
		DOTween.Kill(this, false);
		if (this.loadingImage != null)
		{
			this.loadingImage.gameObject.SetActive(false);
		}
		// The previous texture is released before it is replaced.
		if (this.isSetted)
		{
			this.thumbMngr.RemoveSnapshot(this.rawImg.texture, false);
			this.DisposeThumbnailCache();
		}
		if (this.rawImg != null)
		{
			this.rawImg.texture = _texture;
			this.rawImg.enabled = true;
		}
	}

	public void SetCacheSlotIndex(int _slotIndex)
	{
		this.cacheSlotIndex = _slotIndex;
	}

	public void DisposeThumbnailCache()
	{
		if (this.cacheSlotIndex != -1)
		{
			// Frees the slot recorded by SetCacheSlotIndex through the manager's cache system.
			ThumbnailManager.Instance.CacheSystem.FreeThumbnailMemory(this.cacheSlotIndex);
		}
	}

	/// <summary>
	/// Raised at the end of OnDisable, after the optional Hide.
	/// </summary>
	public event OnShowHideEvent onHide;
}
