/*
 * Shows a pop-up of actions for one clan member entry, placed beside the clicked entry with an
 * arrow on the side chosen from its x position. Initialize stores the member and the owning
 * ClanWindow, then picks which buttons to show from the viewing player's role and the target's
 * role, or uses a visitor layout. Button handlers are attached only while the object is enabled.
 * Kick, demote and leave go through the HUD confirmation window, promote acts at once, and a
 * successful result asks the ClanWindow to redraw. Update hides the pop-up when a touch begins
 * outside anything tagged as a tooltip menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public partial class ClanMemberTooltip : MonoBehaviour
{
    //---- Inspector Reference
    public RoundBtn kickButton;
    /// <summary>
    /// Each mode method turns on a subset of these buttons after DeactivateAllButtons has turned
    /// the four action buttons off.
    /// </summary>
    public RoundBtn promoteButton;
    public RoundBtn demoteButton;
    public RoundBtn viewCity;
    public RoundBtn leaveButton;
    public GameObject leftArrow;
    /// <summary>
    /// Exactly one of the two arrows is active after SetTooltipSide.
    /// </summary>
    public GameObject rigthArrow;
    //------------------------

    private ClanWindow mainWindow;

    /// <summary>
    /// The member the pop-up was last opened for. Hide does not clear it, so click handlers and
    /// confirmation callbacks can still read it after the pop-up is hidden.
    /// </summary>
    private ClanMember clanMember;

    /// <summary>
    /// Runs every frame while active. It checks the first touch and, when present, the second, so a
    /// new finger landing outside the pop-up closes it.
    /// </summary>
    public void Update()
    {
        // PLAYER SCREEN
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
        //for mouse of Editor  
        if (Input.GetMouseButtonUp(0))
        {
            // A mouse release outside the pop-up resets currentIndex to -1 rather than calling
            // Hide.
            if (IsClickOutOfTooltip())
            {
                currentIndex = -1;
            }
        }


    }

    /// <summary>
    /// Handlers are attached here and removed in OnDisable. Hide deactivates the object and so
    /// detaches them, and reopening through Initialize attaches them again exactly once.
    /// </summary>
    public void OnEnable()
    {
        kickButton.OnClickEvent += OnKickButtonClicked;
        promoteButton.OnClickEvent += OnPromoteButtonClicked;
        demoteButton.OnClickEvent += OnDemoteButtonClicked;
        viewCity.OnClickEvent += ViewCity_OnClickEvent;
        leaveButton.OnClickEvent += OnLeaveButtonClicked;
    }



    public void OnDisable()
    {
        kickButton.OnClickEvent -= OnKickButtonClicked;
        promoteButton.OnClickEvent -= OnPromoteButtonClicked;
        demoteButton.OnClickEvent -= OnDemoteButtonClicked;
        viewCity.OnClickEvent -= ViewCity_OnClickEvent;
        leaveButton.OnClickEvent -= OnLeaveButtonClicked;
    }

    public void Initialize(ClanMember _clanMember, Vector3 _position, ClanWindow _mainWindow, bool _visitorMode = false)
    {
        // Placement and arrow side are set before the object is activated.
        SetTooltipSide(_position);

        mainWindow = _mainWindow;
        gameObject.SetActive(true);

        clanMember = _clanMember;

        // True when the viewing player's id matches the clicked member's id, meaning the player
        // clicked their own entry. In that case only Leave is offered and the role switch is
        // skipped.
        bool sameClan = false;
        if (Clan.CurrentMember != null && clanMember != null)
            sameClan = Clan.CurrentMember.id == clanMember.id;

        if (sameClan)
        {
            IsThePlayerMode();
            return;
        }

        // Every non-self case starts with View City on. DeactivateAllButtons leaves it alone, so
        // the mode methods below keep it visible.
        viewCity.gameObject.SetActive(true);

        // A null current member or visitor mode falls through to VisitorMode. For example, current
        // role General with target role ClanMaster reaches the else branch and shows no action
        // buttons. A viewer role not listed in the switch calls no mode method, so the buttons
        // keep their previous states.
        if (Clan.CurrentMember != null && !_visitorMode)
        {
            switch (Clan.CurrentMember.role)
            {
                case ClanRole.ClanMaster ://Si el jugador actual es el leader
                    {
                        if (clanMember != null)
                        {
                            if (clanMember.role == ClanRole.None)
                            {
                                MasterModeWithRegularClanMember();
                            }
                            else
                            {
                                // Any target role other than None lands here, so a master sees
                                // Kick and Demote for that member.
                                MasterModeWithGeneralClanMember();
                            }
                        }
                    }
                    break;
                case ClanRole.General:// Si el jugador actual es general
                    {
                        if (clanMember != null)
                        {
                            if (clanMember.role == ClanRole.None)
                            {
                                GeneralModeWithClanMember();
                            }
                            else if (clanMember.role == ClanRole.General)
                            {
                                GeneralModeWithClanGeneral();
                            }
                            else
                            {
                                GeneralModeWithClanMaster();
                            }
                        }
                    }
                    break;
                case ClanRole.None://Si el jugador actual es miembro comun 
                    {
                        if (clanMember != null)
                        {
                            // A regular member gets no action buttons on other members, only View
                            // City.
                            RegularModeWithClanMember();
                        }
                    }
                    break;
            }
        }
        else
        {
            VisitorMode();
        }
    }

    /// <summary>
    /// Para cuando el playerÂ´es el leader
    /// </summary>
    public void MasterModeWithRegularClanMember()
    {
        DeactivateAllButtons();
        kickButton.gameObject.SetActive(true);
        promoteButton.gameObject.SetActive(true);
    }
    /// <summary>
    /// Modo cuando el jugador esta viendo sus datos
    /// </summary>
    public void IsThePlayerMode()
    {
        DeactivateAllButtons();
        leaveButton.gameObject.SetActive(true);
        viewCity.gameObject.SetActive(false);
    }
    /// <summary>
    /// para cuando el player es el leader y el clickAble es un GENERAL
    /// </summary>
    public void MasterModeWithGeneralClanMember()
    {
        DeactivateAllButtons();
        kickButton.gameObject.SetActive(true);
        demoteButton.gameObject.SetActive(true);
    }
    /// <summary>
    /// Para cuando el player es GENERAL y el clickAble es MEMBER
    /// </summary>
    public void GeneralModeWithClanMember()
    {
        DeactivateAllButtons();
        kickButton.gameObject.SetActive(true);
    }
    /// <summary>
    /// MODO EspEcial quando el miembro no pertenece al clan del player
    /// </summary>
    public void VisitorMode()
    {
        DeactivateAllButtons();
        viewCity.gameObject.SetActive(true);
    }
    /// <summary>
    /// Para cuando el player es GENERAL y el clickAble es MASTER
    /// </summary>
    public void GeneralModeWithClanMaster()
    {
        DeactivateAllButtons();
    }
    /// <summary>
    /// Para cuando el player es GENERAL y el clickAble es GENERAL
    /// </summary>
    public void GeneralModeWithClanGeneral()
    {
        DeactivateAllButtons();
    }
    /// <summary>
    /// Para cuando el player es MEMBER y el clickAble es MEMBER
    /// </summary>
    public void RegularModeWithClanMember()
    {
        DeactivateAllButtons();
    }

    /// <summary>
    /// Hides the four action buttons but not viewCity, which Initialize and the player and visitor
    /// modes set on their own.
    /// </summary>
    public void DeactivateAllButtons()
    {
        kickButton.gameObject.SetActive(false);
        promoteButton.gameObject.SetActive(false);
        demoteButton.gameObject.SetActive(false);
        leaveButton.gameObject.SetActive(false);
    }

    private void OnDemoteButtonClicked(GameObject _source)
    {
        // Hide runs first. clanMember keeps its value, so the confirmation callback still acts on
        // the same member.
        Hide();
        CityHud.Instance.confirmationWindow.Open((bool _answer) => OnDemoteConfirmed(_answer), string.Empty, RebornLocalization.Get("_CLAN_WINDOW_DEMOTE_QUESTION", clanMember.name));
    }

    private void OnDemoteConfirmed(bool _answer)
    {
        if (_answer)
        {
            // The result arrives through a callback. The this != null check relies on Unity's
            // destroyed-object comparison, so a destroyed pop-up does not touch mainWindow. The
            // list is redrawn only when the result is true.
            Clan.DemoteClanMember(clanMember, (bool obj) => { if (this != null) if (obj) mainWindow.MyClanState(); });
        }
    }

    private void OnPromoteButtonClicked(GameObject _source)
    {
        Hide();
        // Promotion has no confirmation step, unlike kick, demote and leave.
        Clan.PromoteClanMember(clanMember, (bool obj) => { if (this != null) if (obj) mainWindow.MyClanState(); });
    }

    private void OnKickButtonClicked(GameObject _source)
    {
        Hide();
        CityHud.Instance.confirmationWindow.Open((bool _answer) => OnKickConfirmed(_answer), string.Empty, RebornLocalization.Get("_CLAN_WINDOW_KICK_QUESTION", clanMember.name));

    }

    private void OnKickConfirmed(bool _answer)
    {
        if (_answer)
        {
            // Uses the same guarded refresh as demote: the ClanWindow redraws only when the kick
            // reports true.
            Clan.KickClanMember(clanMember, (bool obj) =>
            {
                if (this != null)
                    if (obj)
                        mainWindow.MyClanState();
            });
        }
    }

    private void OnLeaveButtonClicked(GameObject _source)
    {
        Hide();
        // The question text is filled with the current clan's team name, not the clicked member's
        // name.
        CityHud.Instance.confirmationWindow.Open((bool _answer) => OnLeaveConfirmed(_answer), string.Empty, RebornLocalization.Get("_CLAN_WINDOW_LEAVE_QUESTION", Clan.Current.teamName));
    }

    private void OnLeaveConfirmed(bool _answer)
    {
        if (_answer)
        {
            // Leaving is handed to the ClanWindow rather than called on Clan directly, as the
            // other actions are.
            mainWindow.LeaveClan();
        }
    }

    /// <summary>
    /// Does not hide the pop-up. It only starts a city visit for the member's id, passing
    /// "ClanDetail" as the second argument.
    /// </summary>
    private void ViewCity_OnClickEvent(GameObject _source)
    {
        if (clanMember != null)
        {
            VisitCityManager.instance.VisitCity(clanMember.id, "ClanDetail");
        }
    }

    /// <summary>
    /// A positive local x shows the left arrow, and zero or negative x shows the right one. For
    /// example, x = 120 shows the left arrow, while x = 0 or x = -40 shows the right arrow. The
    /// position is applied as a local position relative to the parent.
    /// </summary>
    private void SetTooltipSide(Vector3 _position)
    {
        if (_position.x > 0)
        {
            leftArrow.gameObject.SetActive(true);
            rigthArrow.gameObject.SetActive(false);
        }
        else
        {
            rigthArrow.gameObject.SetActive(true);
            leftArrow.gameObject.SetActive(false);
        }
        transform.localPosition = _position;
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Raycasts all UI under the current mouse position. It returns true unless some hit object's
    /// tag contains "TooltipMenu", and it also returns true when nothing is hit.
    /// </summary>
    private bool IsClickOutOfTooltip()
    {
        PointerEventData pointerData = null;
        if (pointerData == null)
           pointerData = new PointerEventData(EventSystem.current);

        pointerData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerData, results);

        // Starts true and flips to false when any hit carries the tag, so the returned value means
        // the pointer is outside the pop-up.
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
}
