/*
 * Manages modal UI windows as one static stack shared by every window. Open and Close mostly
 * toggle the GameObject, so Unity's OnEnable and OnDisable do the bookkeeping: a parentless,
 * non-popup window pushes itself and hides the window below, then pops itself and reopens the next
 * one. The flags hidden and closingAll tell OnDisable when a deactivation is a temporary hide or
 * part of CloseAll. Popups and child windows stay off the stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Runtime.CompilerServices;

public abstract partial class GFFWindow : MonoBehaviour
{
	public delegate void OnCloseHandler();
	/// <summary>
	/// Close raises OnClose before deactivating; an enabled child window subscribes to its parent's
	/// OnClose, so closing the parent closes the child without animation.
	/// </summary>
	public event OnCloseHandler OnClose;
	public event OnCloseHandler OnOpen;
	public static event Action OnWindowsOpen;
	public static event Action OnWindowsClose;
	
	/// <summary>
	/// IsOpened guards OnEnable and OnDisable so subscriptions and the push or pop run once per
	/// open and once per close.
	/// </summary>
	public bool IsOpened { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] protected set; }	
	public bool IsClosing { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] protected set; }
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void Awake()
	{
		base.gameObject.SetActive(false);
		
		if(background != null && instancedBackground == null)
		{
			instancedBackground = Instantiate<GameObject>(background);
			instancedBackground.GetComponent<RebornButton>().OnClickEvent += new RebornButton.SourceDelegate(HandleBackgroundClicked);
			
			instancedBackground.transform.SetParent(base.transform, false);
			instancedBackground.transform.localPosition = Vector3.zero;
			
			// Moves the first child to the end childCount-1 times, rotating the just-added
			// background to index 0 so it draws behind the content: A,B,bg becomes B,bg,A, then
			// bg,A,B.
			for (var i = 0; i < base.transform.childCount - 1; i++)
			{
				var child = base.transform.GetChild(0);
				child.SetParent(null, false);
				child.SetParent(base.transform, false);
			}
		}
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Open()
	{
		// Sets GFFUIFloat.NextClick a quarter second past the current unscaled time, which ignores
		// Time.timeScale.
		GFFUIFloat.NextClick = Time.unscaledTime + 0.25f;
		
		if(openedWindowsStack == null)
			openedWindowsStack = new Stack<GFFWindow>();
		
		if(instancedBackground != null && !popUpWindow)
		{
			RenderTextureBackground rtb = instancedBackground.GetComponent<RenderTextureBackground>();
			if(rtb != null)
			{
				// The previous top window's render texture goes to WindowOpened; it stays null
				// when the stack is empty.
				Texture previousTexture = null;
				if(openedWindowsStack.Count > 0)
				{
					var previousWindow = openedWindowsStack.Peek();
					if(previousWindow.instancedBackground != null)
					{
						var previousRtb = previousWindow.instancedBackground.GetComponent<RenderTextureBackground>();
						if(previousRtb != null)
							previousTexture = previousRtb.imageRT.texture;
					}
				}
				
				if(OnWindowsOpen != null) OnWindowsOpen();
				
				if(!IsClosing) base.gameObject.SetActive(true);
				rtb.WindowOpened(previousTexture);
			}
			else
			{
				if(OnWindowsOpen != null) OnWindowsOpen();
				base.gameObject.SetActive(true);
			}
		}
		else
		{
			if(OnWindowsOpen != null) OnWindowsOpen();
			base.gameObject.SetActive(true);
			
			if(instancedBackground != null)
			{
				var backgroundRtb = instancedBackground.GetComponent<RenderTextureBackground>();
				if(backgroundRtb != null && backgroundRtb.imageRT != null)
				{
					// Popups and windows without a render-texture background get a plain
					// half-transparent black overlay.
					backgroundRtb.imageRT.color = new Color(0f, 0f, 0f, 0.5f);
					backgroundRtb.imageRT.material = null;
				}
			}
		}
		
		if(m_lowFrameRate)
			BatterySaving.Mode = BatterySaving.FrameRateMode.Low;
		
		if(OnOpen != null) OnOpen();
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OpenFromStack()
	{
		Open();
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Close(bool _withAnimation = true)
	{
		GFFUIFloat.NextClick = Time.unscaledTime + 0.25f;
		
		hidden = false;
		IsClosing = true;
		
		if(OnWindowsClose != null)
		    OnWindowsClose();
		
		if(OnClose != null) OnClose();
		if(_withAnimation)
			CloseTweenFinished();
		else
			CloseTweenFinished();
		
		if(m_lowFrameRate)
			BatterySaving.Mode = BatterySaving.FrameRateMode.None;
	}
    
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void CloseAll(GFFWindow _exceptThisOne = null)
    {
		bool first = true;
		// While closingAll is set, OnDisable pops windows without reopening the one beneath.
		closingAll = true;
		
		int count = openedWindowsStack == null ? 0 : openedWindowsStack.Count;
		var skipped = new Stack<GFFWindow>();
		 
		// The count is fixed before any pop; each Close normally pops the top via OnDisable, and
		// skipped entries are popped here so Peek moves on.
		for (int i = 0; i < count; ++i)
		{			
			var currentWindow = openedWindowsStack.Peek();
			
			if (currentWindow == null || currentWindow == _exceptThisOne || currentWindow.IsClosing)
			{
				openedWindowsStack.Pop();
				if (currentWindow != null)
					skipped.Push(currentWindow);
				continue;
			}
			
				
			// Only the first active window gets the normal Close; the windows below it were made
			// inactive by Hide.
			if (first == true && currentWindow.gameObject.activeSelf)
			{
				currentWindow.Close();

				first = false;
			}
			else
			{
				currentWindow.Close(false);
				// SetActive(false) on an inactive object does not run OnDisable, so IsOpened is
				// set back and OnDisable is called directly to pop the entry.
				currentWindow.IsOpened = true;
				currentWindow.OnDisable();
			}
		}
		
		// Pushing the skipped windows back restores their original order.
		while (skipped.Count > 0)
			openedWindowsStack.Push(skipped.Pop());
		
		closingAll = false;
    }
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Hide()
	{
		// Setting hidden makes the following OnDisable leave the stack untouched; Close clears it.
		hidden = true;
		CloseTweenFinished();
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CloseTweenFinished()
	{
		base.gameObject.SetActive(false);
		
		IsClosing = false;
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OnEnable()
	{
		if(IsOpened)
			return;
		
		IsOpened = true;
		
		if(parentWindow != null)
			parentWindow.OnClose += HandleParentOnClose;
		
		if(closeButton != null)
			closeButton.OnClickEvent += CloseHandler;
		
		// The first stacked window turns the camera off, and the window below is hidden rather
		// than closed so it keeps its stack entry.
		if(!hidden && parentWindow == null && !popUpWindow)
		{
			if(openedWindowsStack.Count == 0)
			{
				var cameraBehaviour = CameraBehaviour.Instance;
				if(cameraBehaviour != null)
					cameraBehaviour.ToggleCamera(false);
			}

			if(openedWindowsStack.Count > 0)
				openedWindowsStack.Peek().Hide();

			openedWindowsStack.Push(this);
		}
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void HandleBackgroundClicked(GameObject _source)
	{
		if(closeIfBackgroundIsClicked)
		{
			// A popup closes alone; a stacked window closes the whole stack.
			if(popUpWindow)
				Close();
			else
				CloseAll();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CloseHandler(GameObject _source)
	{
		Close();
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OnDisable()
	{
		if(!IsOpened)
			return;
		
		IsOpened = false;
		
		if(parentWindow != null)
			parentWindow.OnClose -= HandleParentOnClose;
		
		if(closeButton != null)
			closeButton.OnClickEvent -= CloseHandler;
		
		if(!hidden && parentWindow == null)
		{
			if(openedWindowsStack == null)
				return;
			
			if(popUpWindow)
				return;
			
			// Count is checked before the pop, so 1 means this is the last window and the camera
			// comes back on.
			if(openedWindowsStack.Count == 1)
			{
				var cameraBehaviour = CameraBehaviour.Instance;
				if(cameraBehaviour != null)
					cameraBehaviour.ToggleCamera(true);
			}
			var closedWindow = openedWindowsStack.Pop();
			
			if(closedWindow == null)
				return;
			
			// With windows left, the new top is reactivated through OpenFromStack; with none left,
			// the closed window's render texture is disabled.
			if(openedWindowsStack.Count > 0)
			{
				if (!closingAll)
					openedWindowsStack.Peek().OpenFromStack();
			}
			else if(closedWindow.instancedBackground != null)
			{
				var rtb = closedWindow.instancedBackground.GetComponent<RenderTextureBackground>();
				if(rtb != null)
					rtb.DisableRenderTexture();
			}
		}
	}
	
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static int GetOpenedWindows()
	{
		return (openedWindowsStack != null ? openedWindowsStack.Count : 0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static GFFWindow GetCurrentOpenedWindow ()
	{
		if (openedWindowsStack == null || openedWindowsStack.Count == 0)
			return null;
		
		return openedWindowsStack.Peek();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void HandleParentOnClose()
	{
		Close(false);
	}
	
	/// <summary>
	/// Toggles the close when a background is clicked.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ToggleCloseIfBackgroundClicked(bool _toggle)
	{
		closeIfBackgroundIsClicked = _toggle;
	}

    //Changing scene support
    [MethodImpl(MethodImplOptions.NoInlining)]
	public static void Reset()
    {
        // Clears the shared stack so windows from a previous scene are never peeked or popped.
        if (openedWindowsStack != null) openedWindowsStack.Clear();
        closingAll = false;
    }
}
