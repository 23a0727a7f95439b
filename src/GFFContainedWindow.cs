/*
 * A panel hosted inside a GFFWindow that closes itself when the parent window raises OnClose. The
 * subscription exists only while the panel is enabled, and isOpened keeps repeated enable or
 * disable calls from subscribing or unsubscribing twice. Close ignores the animation flag and just
 * deactivates.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class GFFContainedWindow : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetparentWindow(GFFWindow _parent)
	{
		parentWindow = _parent;
		// worldPositionStays false keeps the panel's local layout under the new parent.
		base.transform.SetParent(_parent.transform, worldPositionStays: false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Open()
	{
		base.gameObject.SetActive(true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void Close(bool _withAnimation = true)
	{
		CloseTweenFinished();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CloseTweenFinished()
	{
		base.gameObject.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OnEnable()
	{
		if (isOpened)
		{
			return;
		}
		isOpened = true;
		// The parent must be set before the panel is enabled. Otherwise OnClose stays unhooked
		// until the next enable.
		if (parentWindow != null)
		{
			parentWindow.OnClose += HandleParentOnClose;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected virtual void OnDisable()
	{
		if (!isOpened)
		{
			return;
		}
		isOpened = false;
		if (parentWindow != null)
		{
			parentWindow.OnClose -= HandleParentOnClose;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void HandleParentOnClose()
	{
		Close(_withAnimation: false);
	}
}
