/*
 * Builds the detail window for one multiplayer event from prefab modules. The event's runtime type
 * name selects a layout, and each module prefab in that layout is instantiated under the anchor at
 * the same index. Each module is initialized with the event and recorded in garbage. Close tells
 * every recorded module to close and then destroys them all through CleanWindow.
 */
using System;
using UnityEngine;
public partial class MultiplayerEventDetailWindow : GFFWindow
{
	[Serializable]
	public partial class MultiplayerEventsLayouts
	{
	}

	/// <summary>
	/// Reopens with the event stored by the last call to Open(_event).
	/// </summary>
	public override void Open()
	{
		base.Open();
		Open(multiplayerEvent);
	}

	public void Open(MultiplayerEvent _event)
	{
		base.Open();
		multiplayerEvent = _event;
		eventTitle.SetKey(multiplayerEvent.eventNameKey);
		CreateWindowForAnEvent(multiplayerEvent);
		EventTracker.Instance.UIInteraction("OpenWindow", "Multiplayer", "EventDetailWindow");
	}

	public override void Close(bool _withAnimation = true)
	{
		base.Close(_withAnimation);
		for (int i = 0; i < garbage.Count; i++)
		{
			garbage[i].GetComponent<MultiplayerEventDetailWindowModuleBase>().Close();
		}
		CleanWindow();
	}

	public void CreateWindowForAnEvent(MultiplayerEvent _event)
	{
		// The match uses the full type name; if no layout matches, the window opens with no
		// modules.
		MultiplayerEventsLayouts multiplayerEventsLayouts = SearchEvent(_event.GetType().ToString());
		if (multiplayerEventsLayouts == null)
		{
			return;
		}
		// Modules and anchors are paired by index, so anchors needs at least as many entries as
		// multiplayerLayoutModule.
		for (int i = 0; i < multiplayerEventsLayouts.multiplayerLayoutModule.Length; i++)
		{
			MultiplayerEventDetailWindowModuleBase multiplayerEventDetailWindowModuleBase = UnityEngine.Object.Instantiate(multiplayerEventsLayouts.multiplayerLayoutModule[i]);
			multiplayerEventDetailWindowModuleBase.transform.SetParent(multiplayerEventsLayouts.anchors[i]);
			multiplayerEventDetailWindowModuleBase.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
			multiplayerEventDetailWindowModuleBase.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			// Uses the field that Open set just before this call.
			multiplayerEventDetailWindowModuleBase.Initialize(multiplayerEvent, leagueEvent, this);
			garbage.Add(multiplayerEventDetailWindowModuleBase.gameObject);
		}
	}

	public MultiplayerEventsLayouts SearchEvent(string _eventName)
	{
		for (int i = 0; i < layouts.Length; i++)
		{
			if (layouts[i].multiplayerEvent == _eventName)
			{
				return layouts[i];
			}
		}
		return null;
	}

	public void CleanWindow()
	{
		for (int i = 0; i < garbage.Count; i++)
		{
			// DestroyImmediate removes the modules at once rather than at the end of the frame.
			UnityEngine.Object.DestroyImmediate(garbage[i]);
		}
		garbage.Clear();
	}
}
