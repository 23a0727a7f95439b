using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Runtime.CompilerServices;

/// <summary>
/// Implements the look-and-feel logic of all buttons in this game. Through this
/// script individual SoundEffects can be attached to each button. Another role
/// of the button class is to switch from a standard shader to a disabled one,
/// resulting in greyed-out buttons in their unclickable state.
/// </summary>
[RequireComponent(typeof(Button))]
public partial class RebornButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, ICancelHandler
{
	#region EVENTS
	
	public event SourceDelegate OnClickEvent;	//!< called on button click

	public event SourceDelegate OnPointerDownEvent; //!< called on pointer down

	public event SourceDelegate OnPointerUpEvent; //!< called on pointer up

	public event PressDelegate OnPointerPressEvent; //!< true on pointer down, false at pointer up

	public event SourceDelegate OnCancelEvent;

	#endregion

	#region PUBLIC_INTERFACE

	/// <summary>
	/// The button in charge of this Reborn Button.
	/// </summary>
	[HideInInspector]
	public Button Button
	{
		// Caches the Button from the required component on first access.
		get
		{
			if(btnReference == null) {
				btnReference = GetComponent<Button>();
			}
			return btnReference;
		}
		private set {}
	}

	/// <summary>
	/// Helper to set and get interactable state from outside.
	/// </summary>
	public bool interactable
	{
		get
		{
			return Button.interactable;
		}
		set
		{
			// An exception from setting Button.interactable is discarded, so the material is still
			// switched to match the requested state.
			try
			{
				Button.interactable = value;
			}
			catch(System.Exception)
			{

			}
			SwitchMaterial(value);
		}
	}
	#endregion

	#region UNITY_CALLBACKS

	/// <summary>
	/// Standard method in Unity's lifecycle. Used to do initial, one-time setup.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void Awake()
	{
		// make sure the default sound effects is loaded
		if (defaultAudioClip == null)
			defaultAudioClip = Resources.Load("GeneralClick") as AudioClip;

		// Forces the disabled tint to full opacity, so a disabled button stays opaque and the
		// disabled material does the greying.
		if(colorTintGreyOnDisable && Button.transition == Selectable.Transition.ColorTint)
		{
			ColorBlock c = Button.colors;
			Color disabled = c.disabledColor;
			disabled.a = 1;
			c.disabledColor = disabled;

			Button.colors = c;
		}
	}

	/// <summary>
	/// Standard method in Unity's lifecycle. Used to set up stuff every time this
	/// game object becomes enabled
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnEnable()
	{
		if(Button.targetGraphic)
		{
			Button.targetGraphic.raycastTarget = true;
		}

		// Subscribes on every enable. OnDisable removes this listener, which keeps repeated
		// enables from adding duplicate click handlers.
		Button.onClick.AddListener(this.OnClick);
	}

	/// <summary>
	/// Standard method in Unity's lifecycle. Called whenever this game object
	/// becomes disabled. Used to undo what's been done in OnEnable.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void OnDisable()
	{
		// Removes only this script's onClick listener, leaving listeners added by other scripts.
		Button.onClick.RemoveListener(this.OnClick);
	}

	#endregion

	#region CALLBACKS

	[MethodImpl(MethodImplOptions.NoInlining)]
	void ICancelHandler.OnCancel(BaseEventData eData)
	{
		// Cancel, pointer-down and pointer-up events are raised only while the button is
		// interactable.
		if (interactable == false)
			return;

		if (OnCancelEvent != null)
			OnCancelEvent(gameObject);
	}

	/// <summary>
	/// Callback method from UnityEngine.EventSystems.IPointerDownHandler interface.
	/// Called by the Event System when the pointer presses this button down.
	/// </summary>
	/// <param name="eData">Eventdata that comes with the callback, if any.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void IPointerDownHandler.OnPointerDown(PointerEventData eData)
	{
		if (interactable == false)
			return;

		if (OnPointerDownEvent != null)
			OnPointerDownEvent(gameObject);

		if (OnPointerPressEvent != null)
			OnPointerPressEvent(gameObject, true);
	}

	/// <summary>
	/// Callback method from UnityEngine.EventSystems.IPointerUpHandler interface.
	/// Called by the Event System when the pointer releases this button.
	/// </summary>
	/// <param name="eData">Eventdata that comes with the callback, if any.</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	void IPointerUpHandler.OnPointerUp(PointerEventData eData)
	{
		if (interactable == false)
			return;

		if (OnPointerUpEvent != null)
			OnPointerUpEvent(gameObject);

		if (OnPointerPressEvent != null)
			OnPointerPressEvent(gameObject, false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OnClick()
	{
		if (interactable)
		{
			// A click that ends a camera drag is ignored, so it plays no sound and raises no click
			// event.
			if (CameraBehaviour.Instance != null && CameraBehaviour.Instance.ThereWasADrag())
				return;

			AudioClip audio = null;

			// A clip set on this button takes precedence. The default clip is used only when none
			// is set and the fallback flag is on.
			if (audioClip == null && useDefaultAudioClipIfNull)
				audio = defaultAudioClip;
			else if (audioClip != null)
				audio = audioClip;

			if(audio != null && SoundManager.Instance != null)
				SoundManager.Instance.Play2DSound(audio, SoundManager.SoundMangerAudiomixers.UI);

			if (OnClickEvent != null)
				OnClickEvent(gameObject);
		}
	}
	#endregion

	#region NON_PUBLIC_STUFF

	/// <summary>
	/// switches the button to use a shader that produces a greyed-out effect
	/// </summary>
	/// <param name="_interactable">when switching back, use true here to get
	/// the original mtaerial back</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SwitchMaterial(bool _interactable)
	{
		if (Button == null)
			return;

		// Material switching applies only to ColorTint buttons with greying enabled. Other
		// transitions keep their own materials.
		if(colorTintGreyOnDisable && Button.transition == Selectable.Transition.ColorTint)
		{
			if(disabledMat == null)
			{
				disabledMat = Resources.Load<UnityEngine.Material>("DisabledButtonMaterial");	
			}
			
			UnityEngine.Material disabled = disabledMat;
			// Passing true includes inactive children, so graphics that become visible later
			// already carry the right material.
			UnityEngine.UI.Graphic[] components = GetComponentsInChildren<UnityEngine.UI.Graphic>(true);

			// A null material makes each graphic use its default material again, which undoes the
			// greying.
			if (_interactable)
				disabled = null;

			for (int i = 0; i < components.Length; ++i)
			{
				Graphic comp = components[i];

				// Text components are left off the material change, so labels keep their own
				// material.
				if(typeof(Text).Equals(comp.GetType()))
				{
					Color prev = comp.color;
					comp.color = prev;
				}
				else
				{
					comp.material = disabled;
				}
			}

			Graphic me = GetComponent<Graphic>();
			
			// The button's own graphic gets the same material, except when it is a Text.
			if(me != null && !typeof(Text).Equals(me.GetType()))
			{			
				me.material = disabled;
			}
		}
	}

	/// <summary>
	/// Whether or not a disabled button is supposed to be greyed out.
	/// </summary>
	public bool colorTintGreyOnDisable = true;

	private Button btnReference;

	#endregion

}
