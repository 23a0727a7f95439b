/*
 * Shows a small pop-up with a single View Clan button for one clan, placed a fixed offset below a
 * given world position. Initialize activates the object and stores the clan, and the button opens
 * the HUD clan window as a visitor view of that clan. A touch that begins outside every object
 * tagged TooltipMenu hides the pop-up, which also detaches the button handler until the next
 * activation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class ClanOptionsTooltip : MonoBehaviour
{
    public RoundBtn viewClan;

    private void OnEnable()
    {
        viewClan.OnClickEvent += ViewClan_OnClickEvent;
    }

    private void OnDisable()
    {
        viewClan.OnClickEvent -= ViewClan_OnClickEvent;
    }

    /// <summary>
    /// Only touches are checked here; there is no mouse branch.
    /// </summary>
    private void Update()
    {
        // PLAYER
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                if (IsClickOutOfTooltip())
                {
                    Hide();
                }
            }
        }
        //for 2nd finger touch in mobile ..close tooltip
        if (Input.touchCount > 1)
        {
            Touch touch = Input.GetTouch(1);
            if (touch.phase == TouchPhase.Began)
            {
                if (IsClickOutOfTooltip())
                {
                    Hide();
                }
            }
        }
    }

    public void Initialize(Clan _userClan, Vector3 _position)
    {
        gameObject.SetActive(true);
        userClan = _userClan;

        // Uses the world position, moving the pop-up down by offset units along world up.
        transform.position = _position - Vector3.up * offset;
    }

    /// <summary>
    /// Hides first, then opens the clan window before switching it to a visitor view of the stored
    /// clan.
    /// </summary>
    private void ViewClan_OnClickEvent(GameObject _source)
    {
        Hide();
        CityHud.Instance.clanWindow.Open();
        CityHud.Instance.clanWindow.MyClanStateAsVisitor(userClan);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true when no raycast hit under the mouse position has a tag containing
    /// "TooltipMenu", including when nothing is hit.
    /// </summary>
    private bool IsClickOutOfTooltip()
    {
        PointerEventData pointerData = new PointerEventData(EventSystem.current);

        pointerData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerData, results);

        bool overTooltip = true;
        for (int i = 0; i < results.Count; i++)
        {
            RaycastResult curRaysastResult = results[i];
            if (curRaysastResult.gameObject.tag.Contains("TooltipMenu"))
            {
                overTooltip = false;
            }
        }

        return overTooltip;
    }

    private Clan GetClanOfUser(string userId)
    {
        Clan clanOfMember = null;
        return clanOfMember;
    }
}
