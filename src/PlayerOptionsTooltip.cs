/*
 * Shows a small options popup for one player at a given position, where the user can visit that
 * player's city or view their clan, and hides it again when a touch lands outside it. Initialize
 * stores the user id and clan, turns the clan button on or off, activates the object and places it
 * below the position. OnEnable and OnDisable attach and detach the two button handlers while the
 * popup is active. Each frame, Update looks for a new touch and raycasts the UI to decide whether
 * it fell outside the popup. Both handlers hide the popup after acting.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class PlayerOptionsTooltip : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps each handler attached only once,
		// however many times the popup is shown and hidden.
		visitCity.OnClickEvent += VisitCity_OnClickEvent;
		viewClan.OnClickEvent += ViewClan_OnClickEvent;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OnDisable()
	{
		visitCity.OnClickEvent -= VisitCity_OnClickEvent;
		viewClan.OnClickEvent -= ViewClan_OnClickEvent;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Update()
	{
		// Only touch indices 0 and 1 are checked, and the touchCount tests stop GetTouch from
		// being called for a touch that does not exist.
		bool touchBegan = (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
			|| (Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began);
		if (touchBegan && IsClickOutOfTooltip())
		{
			Hide();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(string _userId, Vector3 _position)
	{
		// The clan is looked up with the given user's id, but
		// GetClanOfUser always returns null, so the clan button always ends up hidden.
		userClan = GetClanOfUser(_userId);
		userId = _userId;
		if (userClan != null)
		{
			viewClan.gameObject.SetActive(true);
		}
		else
		{
			viewClan.gameObject.SetActive(false);
		}
		base.gameObject.SetActive(true);
		// The popup sits offset world units below the given point, e.g. offset 2 at (10, 5, 0)
		// gives (10, 3, 0).
		base.transform.position = _position - Vector3.up * offset;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ViewClan_OnClickEvent(GameObject _source)
	{
		CityHud.Instance.clanWindow.Open();
		CityHud.Instance.clanWindow.MyClanStateAsVisitor(userClan);
		Hide();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void VisitCity_OnClickEvent(GameObject _source)
	{
		// With no user id the popup stays open and nothing is requested.
		if (string.IsNullOrEmpty(userId))
		{
			return;
		}
		VisitCityManager.instance.VisitCity(userId, "Ranking");
		Hide();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void Hide()
	{
		base.gameObject.SetActive(false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private bool IsClickOutOfTooltip()
	{
		PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
		pointerEventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(pointerEventData, results);
		bool isOutside = true;
		for (int i = 0; i < results.Count; i++)
		{
			// A hit on any object whose tag contains this text counts as inside, so a single such
			// hit keeps the popup open.
			if (results[i].gameObject.tag.Contains("TooltipMenu"))
			{
				isOutside = false;
			}
		}
		return isOutside;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Clan GetClanOfUser(string userId)
	{
		Clan result = null;
		return result;
	}
}
