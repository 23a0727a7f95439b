/*
 * A UI row for one clan member. Initiliaze fills the name, fame, power, level, role label and
 * icon, and the inactivity and online markers from a ClanMember payload, and keeps the window and
 * clan it was given. A click on the row's RebornButton opens or resets a shared member tooltip
 * placed beside the row. The click handler is attached in OnEnable and removed in OnDisable, and
 * Initiliaze must run before a click because the tooltip uses the stored member, window and clan.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class ClanWindowMyClanMemberTemplate : MonoBehaviour
{
    public bool IsPlayer { get { return isPlayer; } }
    public bool IsClanMaster { get { return memberData.role == ClanRole.ClanMaster; } }

    public void OnEnable()
    {
        GetComponent<RebornButton>().OnClickEvent += OpenButtonsTooltip;
    }

    public void OnDisable()
    {
        GetComponent<RebornButton>().OnClickEvent -= OpenButtonsTooltip;
    }

    public void Initiliaze(int _index, object payload, ClanWindow _mainWindow, Clan _currentClan)
    {
        mainWindow = _mainWindow;
        currentClan = _currentClan;

        var linkedPlayer = (ClanMember)payload;
        // A null payload returns early and leaves the row showing its previous member, while a
        // payload of another type throws on the cast.
        if (linkedPlayer != null) memberData = linkedPlayer; else return;

        isPlayer = Clan.CurrentMember != null && Clan.CurrentMember.id == memberData.id;
        if (isPlayer)
            background.color = isPlayerColor;
        else
            background.color = noPlayerColor;
            
        playerName.text = string.Format("{0} . {1} ", _index , memberData.name);
        playerName.ArabicFix();
        fame.text = memberData.fame.ToString();
        if (memberData.fame < 0) fame.text = "-";
        power.text = memberData.power.ToString();
        // The stored level is shown one higher, so level 0 displays as 1.
        playerLevel.text = (memberData.level + 1).ToString();
        switch (memberData.role)
        {
            case ClanRole.ClanMaster: roleText.text = RebornLocalization.Get("_CLAN_MASTER_PLAYER");
                roleImage.gameObject.SetActive(true);
                roleText.ArabicFix();
                roleImage.sprite = UIClan.GetRoleIcon(memberData.role);
                break;
            case ClanRole.General: roleText.text = RebornLocalization.Get("_CLAN_GENERAL_PLAYER");
                roleImage.gameObject.SetActive(true);
                roleText.ArabicFix();
                roleImage.sprite = UIClan.GetRoleIcon(memberData.role);
                break;
            case ClanRole.None: roleText.text = RebornLocalization.Get("_CLAN_REGULAR_PLAYER");
                roleText.ArabicFix();
                // The icon is hidden here and shown again in the master and general cases when a
                // row is reused.
                roleImage.gameObject.SetActive(false);
                break;
        }

        // The icon shows from inactivity 3 upward and turns red from 7, so a value of 5 gives a
        // white icon.
        inactiveIcon.enabled = memberData.inactivity >= 3;
        inactiveIcon.color = memberData.inactivity >= 7 ? Color.red : Color.white;

        online.SetActive(memberData.online);
    }

    public void OpenButtonsTooltip(GameObject _source)
    {
        if (GameFSM.Instance.ActualGameStateBasedOnCurrentScene() == GameFSM.GameStates.ClanWars) return;

        if (Clan.Current == null) return;

        // The tooltip remembers the sibling index of the row that last opened it, and a second
        // click on that row clears it to -1 instead of opening it again.
        if (clanMemberTooltip.currentIndex != transform.GetSiblingIndex())
        {
            float posX = transform.localPosition.x;
            // The parent's y offset is added so the tooltip lines up with the row inside the
            // scrolled list, then it is lowered by 50.
            float posY = transform.localPosition.y + transform.parent.transform.localPosition.y - 50f;

            // Rows right of the parent's origin get the tooltip at x -252, and all others at 234.
            if (posX > 0)
                posX = -252;
            else
                posX = 234;

            // The last argument is true only when the clan being viewed has a different teamId
            // from the player's own clan.
            if (Clan.Current != null && Clan.Current.teamId != currentClan.teamId)
            {
                clanMemberTooltip.Initialize(memberData, new Vector3(posX, posY, 0f), mainWindow, true);
            }
            else
            {
                clanMemberTooltip.Initialize(memberData, new Vector3(posX, posY, 0f), mainWindow, false);
            }
            clanMemberTooltip.currentIndex = transform.GetSiblingIndex();
        }
        else
        {
            clanMemberTooltip.currentIndex = -1;
        }
    }
}
