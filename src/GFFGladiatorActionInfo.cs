/*
 * Shows one gladiator as a slot in an action window and keeps the slot in step with the task
 * system. Initialize stores the fighter, building and window and fills the sprites and texts. It
 * subscribes to the global task manager's added, manual, complete and quick-complete events and
 * hooks the action button to the subclass's DoAction. Any non-production task on any fighter
 * refreshes the slot's status, and only tasks on this slot's own gladiator play effects and notify
 * the owning window. Remove must be called before the slot is destroyed so the event handlers and
 * the pending thumbnail request are released.
 */
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public abstract partial class GFFGladiatorActionInfo : GFFSlotUI
{
	static readonly string THUMBNAIL_CONFIG_ID = "TRAINING_AND_INFIRMARY";

	protected GFFGladiatorActionInfo()
	{

	}

	protected abstract void InitializeData();

	protected abstract void DoAction();

	public GFFGladiatorActionInfo Initialize(CityFighter _gladiator, Building _building, GFFGladiatorsActionWindow _window)
	{
		// The subclass hooks run after these fields are set, because DoAction, InitializeData and
		// UpdateStatus all work on gladiator and myBuilding.
		gladiator = _gladiator;
		myBuilding = _building;
		// The thumbnail's starting material is captured before any thumbnail is drawn onto
		// iconGladiator.
		originalThumbnailImageMaterial = iconGladiator.rawImg.material;

		TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnManual;

		TaskManager<TaskTypes>.Instance.OnTaskAdded += HandleOnTaskAdded;

		if (gladiatorBg != null)
		{
			if (_gladiator.Data.type != FighterTypes.HERO)
				bgImg.sprite = gladiatorBg;
			else
				bgImg.sprite = heroBg;
		}

		TaskManager<TaskTypes>.Instance.OnTaskQuickComplete += HandleOnTaskComplete;
		TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;

		myWindow = _window;

		if(classImg != null)
		{
			classImg.sprite = FighterManager.Instance.GetClassSprite(_gladiator.Data.type);
		}

		SetLevelText();

		// InitializeData runs before the first UpdateStatus, so any state the subclass sets up is
		// in place when the status is first shown.
		InitializeData();
		UpdateStatus();

		actionButton.OnClickEvent += OnClickHandler;

		// The thumbnail is drawn now only if the scroll helper left the icon enabled. Otherwise it
		// is drawn through onShow when the icon becomes visible.
		iconGladiator.GetComponent<ScrollAutoHideElement>().ForceRefresh();

		if(iconGladiator.enabled)
		{
			ShowIcon();
		}
		
		iconGladiator.onShow += ShowIcon;

		infoButton.OnClickEvent += _source =>
		{
			CityHud.Instance.FighterWindow.OpenWithOwnedFighter(gladiator);
		};

		return this;
	}

    private void ShowIcon()
    {
        FighterThumbnailsDrawerHelper.DrawThumbnail(iconGladiator, gladiator.Data, GetAsyncId(gladiator.Data));
    }

    public void Remove()
	{
        if (TaskManager<TaskTypes>.Instance != null)
		{
			TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
			TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnManual;
			TaskManager<TaskTypes>.Instance.OnTaskAdded -= HandleOnTaskAdded;
			TaskManager<TaskTypes>.Instance.OnTaskQuickComplete -= HandleOnTaskComplete;
		}

		if (iconGladiator != null)
			iconGladiator.onShow -= ShowIcon;

		// The async id is the same key used by ShowIcon, so this cancels the thumbnail request
		// that this slot started.
		FighterManager.Instance.RemoveAsyncRequest(GetAsyncId(gladiator.Data));
        iconGladiator.DestroyThumbnail();
	}

	private string GetAsyncId(FighterData _fighter)
	{
		// For example, a fighter id "42" gives "42_ACTION_INFO". The suffix keeps this request
		// separate from other thumbnail requests for the same fighter.
		return _fighter.id + "_ACTION_INFO";
	}

	private void HandleOnTaskComplete(Task<TaskTypes> _task)
	{
		// Every slot receives every completion, so all slots refresh their status. Only the slot
		// whose gladiator is the target plays the end particles and sound and tells the window.
		if (_task.type != TaskTypes.PRODUCTION && _task.type != TaskTypes.__UNDEFINED__)
		{
			if (_task.GetTarget() == null)
				return;

			CityFighter _fighter = _task.GetTarget().GetComponent<CityFighter>();

			if (_fighter != null)
			{
				UpdateStatus();

				if(_fighter == gladiator)
				{
					if(myWindow.endParticles != null)
					{
						ParticleSystemManager.Instance.Emit(myWindow.endParticles, gameObject.transform.position);
					}
					if (myWindow.endSound !=null)
					{
						SoundManager.Instance.Play2DSound(myWindow.endSound, SoundManager.SoundMangerAudiomixers.GFX);
					}
					myWindow.TaskStatusChanged();
				}
			}
			
		}
	}

	private void HandleOnManual(Task<TaskTypes> _task)
	{
		if (_task.type != TaskTypes.PRODUCTION && _task.type != TaskTypes.__UNDEFINED__)
		{
			// A manual task aimed at this gladiator is marked completed right away.
			if (_task.GetTarget() == gladiator)
				_task.ChangeStatus(Status.COMPLETED, false);
		}
	}


	private void HandleOnTaskAdded(Task<TaskTypes> _task)
	{
		if (_task.type != TaskTypes.PRODUCTION && _task.type != TaskTypes.__UNDEFINED__)
		{
			if (_task.GetTarget() == null)
				return;

			CityFighter _fighter = _task.GetTarget().GetComponent<CityFighter>();

			if (_fighter != null)
			{
				UpdateStatus();

				
				if (_fighter == gladiator)
				{
					if (myWindow.startParticles != null)
					{
						ParticleSystemManager.Instance.Emit(myWindow.startParticles, gameObject.transform.position);
					}
					if (myWindow.startSound !=null)
					{
						SoundManager.Instance.Play2DSound(myWindow.startSound, SoundManager.SoundMangerAudiomixers.GFX);
					}

					myWindow.TaskStatusChanged();
				}
			}
		}
	}

	private void OnClickHandler(GameObject _obj)
	{
		DoAction();
		UpdateStatus();
	}

	protected void SetLevelText()
	{
		if (gladiatorLevelTxt != null)
		{
			gladiatorLevelTxt.text = FighterManager.Instance.GetReadableRankAndMetaLevel(gladiator.Data.GetMetaLevel());
		}
	}

	/// <summary>
	/// Passing false puts disabledMat on each listed graphic. Passing true sets the material to
	/// null, which restores the graphic's default.
	/// </summary>
	protected void ToggleImagesToDisable(bool _toggle)
	{
		foreach (MaskableGraphic _img in imagesToDisable)
		{
			_img.material = !_toggle ? disabledMat : null;
		}
	}

	public virtual void UpdateStatus()
	{
		gladiatorNameTxt.text = gladiator.GetGladiatorName();
		gladiatorNameTxt.ArabicFix();
	}

	/// <summary>
	/// Disabling the slot, for example when its window closes, drops any pending thumbnail request.
	/// This keeps a late result from landing on a hidden icon.
	/// </summary>
	private void OnDisable()
	{
		if (gladiator != null)
		{
			FighterManager.Instance.RemoveAsyncRequest(GetAsyncId(gladiator.Data));
		}
	}
}
