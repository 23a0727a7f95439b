/*
 * Draws an immediate-mode GUI panel whose buttons each send one clan wars request through
 * GFFOnlineManager.Instance, with text fields holding a target team, arena numbers and points as
 * strings. Most actions first call CheckClan, which refreshes teamId from the current clan and
 * sends nothing when the player has no clan. Get Details is the only reply that writes back into
 * this object: it sets ownerTeamId. Setup Match then prefers that value, and the End Clan War and
 * Heartbeat buttons only send once it is set. Numeric fields are parsed with int.TryParse just
 * before a request, so text that does not parse sends nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

//----------------------------------------
// CLAN WARS DEMO
//----------------------------------------
/// <summary>
/// Note that this is for demo purposes only and is provided as-is
/// </summary>
[ExecuteInEditMode]
public partial class ClanWarsDemo : DraggableGUI
{

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void DrawContent()
    {
        // The rows put one button beside one or two text fields, so half-width and quarter-width
        // options are built once per draw; e.g. with Width 400 a half is 400*0.5-2 = 198 and a
        // quarter 400*0.25-3 = 97, so the Post Attack row totals 198+97+97 = 392.
        GUILayoutOption[] aBorders = new GUILayoutOption[] { GUILayout.Width(Width * 0.5f - 2f) };
        GUILayoutOption[] width2Borders = new GUILayoutOption[] { GUILayout.Width(Width * 0.25f - 3f) };

        if (GUILayout.Button("Find a Match"))
            FindAMatch();

        GUILayout.BeginHorizontal();
        // GUI.enabled is global state that applies to every control drawn after it, so the By
        // TeamID button is greyed and unclickable while no target team is typed.
        if (String.IsNullOrEmpty(targetTeamId))
            GUI.enabled = false;
        if (GUILayout.Button("By TeamID", aBorders))
            StartWarWith();
        // Enabling again before the text field keeps the field editable, because otherwise an
        // empty target could never be typed into.
        GUI.enabled = true;
        // TextField returns the edited string on each GUI pass, so assigning it back is what keeps
        // the typed text between frames.
        targetTeamId = GUILayout.TextField(targetTeamId, aBorders);
        GUILayout.EndHorizontal();

        if (GUILayout.Button("Canel Matchmaking"))
            CancelMatchmaking();
        if (GUILayout.Button("Skip Preview"))
            SkipPreview();
        if (GUILayout.Button("Skip War"))
            SkipWar();
        if (GUILayout.Button("Setup Match"))
            SetupMatch();
        if (GUILayout.Button("Get Details"))
            GetDetails();
        if (GUILayout.Button("Get Pariticpation"))
            GetParticipationDetails();
        if (GUILayout.Button("Get History"))
            GetMatchHistory();
        if (GUILayout.Button("Find Enemy Players"))
            FindEnemyPlayers();

        GUILayout.BeginHorizontal();
        // Get Arena, Give Order and Post Attack each read their own field, so an arena number
        // typed for one action does not change the others.
        if (GUILayout.Button("Get Arena", aBorders))
            GetArenaDetails();
        arenaStr = GUILayout.TextField(arenaStr, aBorders);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Give Order", aBorders))
            GiveOrder();
        arenaStr2 = GUILayout.TextField(arenaStr2, aBorders);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Post Attack", aBorders))
            PostAttackResult();
        arenaStr3 = GUILayout.TextField(arenaStr3, width2Borders);
        pointsToAddStr = GUILayout.TextField(pointsToAddStr, width2Borders);
        GUILayout.EndHorizontal();

        // Only the tint changes here, not GUI.enabled, so these buttons still register clicks
        // while ownerTeamId is empty, and the checks below turn such clicks into no-ops.
        if (String.IsNullOrEmpty(ownerTeamId))
            GUI.color = Color.gray;
        if (GUILayout.Button("End Clan War"))
        {
            if (!String.IsNullOrEmpty(ownerTeamId))
                EndClanWar();
        }

        if (GUILayout.Button("Heartbeat") && !String.IsNullOrEmpty(ownerTeamId))
            Heartbeat();

        // Resetting the tint keeps the template buttons from being drawn gray as well.
        GUI.color = Color.white;
        if (GUILayout.Button("Template 1"))
        {
            // Each template button asks for one tier and does nothing when no ClanWarsManager
            // instance exists.
            if (ClanWarsManager.Instance != null)
            {
                ClanWarsManager.Instance.GenerateTemplate(ClanTier.TIER1);
            }
        }

        if (GUILayout.Button("Template 2"))
        {
            if (ClanWarsManager.Instance != null)
            {
                ClanWarsManager.Instance.GenerateTemplate(ClanTier.TIER2);
            }
        }

        if (GUILayout.Button("Template 3"))
        {
            if (ClanWarsManager.Instance != null)
            {
                ClanWarsManager.Instance.GenerateTemplate(ClanTier.TIER3);
            }
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void FindAMatch()
    {
        if (CheckClan())
        {
            // A fixed base of 500 is passed as the AP argument for matchmaking.
            int _baseAP = 500;
            GFFOnlineManager.Instance.ClanWarsFindAMatch(teamId, _baseAP, (warStarted, success, isAWarStarted) =>
            {
                if (success)
                {

                }
            });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void CancelMatchmaking()
    {
        if (CheckClan())
        {
            GFFOnlineManager.Instance.ClanWarsCancelMatchmaking(teamId, (success) =>
                {
                    if (success)
                    {

                    }
                });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    [MethodImpl(MethodImplOptions.NoInlining)]
    void SetupMatch()
    {
        if (CheckClan())
        {
            // Setup targets the owner team once a Get Details reply has supplied one, otherwise
            // the player's own team from CheckClan.
            string _teamIdForSetup = teamId;
            if (!string.IsNullOrEmpty(ownerTeamId))
            {
                _teamIdForSetup = ownerTeamId;
            }

            // Two configs are built for arena indexes 0 and 4 with mirrored values: arena 0 sets
            // clamp1 25, multiplier1 1.5, deadZone1 15 and deadZone2 5, while arena 4 puts the
            // same numbers on the second set of fields with the dead zones swapped.
            List<ClanWarArenaConfig> _arenaConfig = new List<ClanWarArenaConfig>();
            ClanWarArenaConfig _archer = new ClanWarArenaConfig(0);
            _archer.clamp1 = 25;
            _archer.multiplier1 = 1.5f;
            _archer.deadZone1 = 15;
            _archer.deadZone2 = 5;

            ClanWarArenaConfig _warrior = new ClanWarArenaConfig(4);
            _warrior.clamp2 = 25;
            _warrior.multiplier2 = 1.5f;
            _warrior.deadZone2 = 15;
            _warrior.deadZone1 = 5;

            _arenaConfig.Add(_archer);
            _arenaConfig.Add(_warrior);

            // One attacker and one defender per match.
            int _maxAttackers = 1;
            int _maxDefenders = 1;

            GFFOnlineManager.Instance.ClanWarsSetupMatch(_teamIdForSetup, _maxAttackers, _maxDefenders, _arenaConfig, (success) =>
            {
                if (success)
                {

                }
            });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void GetDetails()
    {
        if (CheckClan())
        {
            // An epoch of 0 is passed as the last clan war time.
            long _lastClanWarEpoch = 0;
            GFFOnlineManager.Instance.ClanWarsGetDetails(teamId, _lastClanWarEpoch, (result, success, errorBecauseEnding) =>
            {
                if (success)
                {
                    // ownerTeamId is only replaced by a non-null detailed reply, so a failed or
                    // non-detailed reply keeps the previous value, and with it whether End Clan
                    // War and Heartbeat are allowed.
                    if (result != null && result.isDetailed)
                    {
                        ownerTeamId = result.extraData.ownerTeamId;
                    }
                }
            });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void GetArenaDetails()
    {
        if (CheckClan())
        {
            int _arenaX = 0;
            // When the arena field does not parse as an integer no request is sent.
            if (int.TryParse(arenaStr, out _arenaX))
            {
                GFFOnlineManager.Instance.ClanWarsGetArenaDetails(teamId, _arenaX, (result, success) =>
                {
                    if (success)
                    {

                    }
                });
            }
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void GetParticipationDetails()
    {
        if (CheckClan())
        {
            GFFOnlineManager.Instance.ClanWarsGetParticipationDetails(teamId, (result, lastEvent, success) =>
                {
                    if (success)
                    {
                        // The text starts with an entry count in a Unity rich-text color tag, adds
                        // one line per entry via ToString and ends with the last event epoch.
                        string _message = "<color=green>[Participation Entries: " + result.Count + "]</color>";
                        for (int _k = 0; _k < result.Count; _k++)
                        {
                            _message += "\n" + result[_k].ToString();
                        }

                        _message += "\nLast Event [Epoch]: " + lastEvent;
                    }
                });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void GetMatchHistory()
    {
        if (CheckClan())
        {
            GFFOnlineManager.Instance.ClanWarsGetMatchHistory(teamId, (result, success) =>
                {
                    if (success)
                    {
                        string _message = "<color=green>[History Entries: " + result.Count + "]</color>";
                        for (int _k = 0; _k < result.Count; _k++)
                        {
                            _message += "\n" + result[_k].ToString();
                        }
                    }
                });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void PostAttackResult()
    {
        if (CheckClan())
        {
            string _arenaXstr = arenaStr3;
            int _arenaX = 0;
            int _pointsToAddInt = 0;
            // Both the arena and the points field must parse or the method returns before any
            // request; e.g. arena "2" with points "abc" sends nothing.
            if (!int.TryParse(_arenaXstr, out _arenaX))
                return;

            string _pointsToAdd = pointsToAddStr;
            if (!int.TryParse(_pointsToAdd, out _pointsToAddInt))
                return;

            // The request takes the points before the arena index.
            GFFOnlineManager.Instance.ClanWarsPostAttackResult(teamId, _pointsToAddInt,
                _arenaX, (score, nextAttack, wasClamped, success) =>
                {
                    // Done
                    if (success)
                    {
                        // The reply gives the new score, the next attack time and a flag for
                        // whether the posted points were clamped.
                        string _message = "<color=green>Post Attack: Success!</color>\nScore: " + score + ", Next Attack: " + nextAttack + ", Was Clamped: " + wasClamped;
                    }
                });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void FindEnemyPlayers()
    {
        if (CheckClan())
        {
            GFFOnlineManager.Instance.ClanWarsFindEnemyPlayers(teamId, (result, success) =>
                {
                    if (success)
                    {
                        string _message = "<color=green>[Enemy Players: " + result.Count + "]</color>";
                        for (int _k = 0; _k < result.Count; _k++)
                        {
                            _message += "\n" + result[_k].ToString();
                        }
                    }
                });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void GiveOrder()
    {
        if (CheckClan())
        {
            int _arenaX = 0;
            // A non-numeric order field sends no request.
            if (int.TryParse(arenaStr2, out _arenaX))
            {
                GFFOnlineManager.Instance.ClanWarsGiveOrder(teamId, _arenaX, (success) =>
                                {
                                    if (success)
                                    {

                                    }
                                });
            }
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void EndClanWar()
    {
        // Unlike most actions this skips CheckClan and targets ownerTeamId, relying on DrawContent
        // to call it only when that field is set; true is passed as the end-war flag.
        bool _doEndClanWar = true;
        GFFOnlineManager.Instance.ClanWarsEndClanWar(ownerTeamId, _doEndClanWar, (success) =>
        {
            if (success)
            {

            }
        });
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void Heartbeat()
    {
        // Same pattern as EndClanWar: no CheckClan, and the team is the ownerTeamId from the last
        // detailed Get Details reply.
        GFFOnlineManager.Instance.ClanWarsHeartbeat(ownerTeamId, (success) =>
        {
            if (success)
            {
                
            }
        });
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void StartWarWith()
    {
        // matchmake with team id specified
        if (CheckClan())
        {
            // Sends both the player's own team and the typed target; DrawContent disables the
            // button while the target is empty.
            GFFOnlineManager.Instance.ClanWarsMatchmakeById(teamId, targetTeamId, (success) =>
                {
                });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void SkipPreview()
    {
        if (CheckClan())
        {
            GFFOnlineManager.Instance.ClanWarsSkipPreview(teamId, (success) =>
            {
            });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    void SkipWar()
    {
        if (CheckClan())
        {
            GFFOnlineManager.Instance.ClanWarsSkipWar(teamId, (success) =>
            {
            });
        }
    }

    //--------------------------------------------
    // 
    //--------------------------------------------
    bool CheckClan()
    {
        // Every request except End Clan War and Heartbeat passes through here, so teamId is
        // refreshed from the current clan just before each call and keeps its last value when the
        // player has no clan.
        if (Clan.HasClan)
        {
            teamId = Clan.Current.teamId;
            return true;
        }

        return false;
    }
}
