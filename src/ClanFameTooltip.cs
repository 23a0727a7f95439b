/*
 * Shows a clan's fame breakdown and hides itself when a touch starts outside it. Initialize
 * activates the object and fills the texts. Each frame, Update checks the first two touches and
 * raycasts to decide whether to deactivate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
 
public partial class ClanFameTooltip : MonoBehaviour
{
	public void Initialize(Clan _clan)
	{
		gameObject.SetActive(true);

		totalFame.text = _clan.totalFame.ToString();
		// Base fame is derived: a total of 500 with 120 from clan wars shows 380.
		BaseFame.text = (_clan.totalFame - _clan.clanWarFame).ToString();
		clanWarFame.text = _clan.clanWarFame.ToString();
	}

	public void Update()
	{
		// Only a touch that began this frame, on either of the first two fingers, can close the
		// tooltip.
		if ((Input.touchCount > 0 && Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began) ||
            (Input.touchCount > 1 && Input.GetTouch(1).phase == UnityEngine.TouchPhase.Began))
		{
			if (IsClickOutOfTooltip())
			{
				Hide();
			}
		}
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}

    bool IsClickOutOfTooltip()
	{
		PointerEventData data = new PointerEventData(EventSystem.current);
        data.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
  
        List<RaycastResult> RaycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, RaycastResults);
  
        bool shouldHideMenu = true;
  
        for (int index = 0; index < RaycastResults.Count; index++)
        {
            RaycastResult curRaycastResult = RaycastResults[index];
            // Any hit whose tag contains TooltipMenu keeps the tooltip open, and an empty hit list
            // hides it.
            if (curRaycastResult.gameObject.tag.Contains("TooltipMenu"))
                shouldHideMenu = false;
        } 

		return shouldHideMenu;
	}
}
