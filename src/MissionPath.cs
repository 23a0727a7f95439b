/*
 * Holds one map path's mission buttons, cloud cover and unlock flag. Toggle shows or hides the
 * path, and hiding restores the clouds that ClearClouds fades out, so the two undo each other.
 * Mission lookups read campaignMissions in order.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;

[Serializable]
public partial class MissionPath
{
    public string id;
    public int availableAtCaravanDistance;
    public bool isUnlocked;
    
    public Transform missionsParent;
    public Transform cloudsParent;
    public Transform[] chestSpawnPoints;
    public Transform caravanTransform;


    public void Toggle(bool _toggle)
    {
        missionsParent.gameObject.SetActive(_toggle);
        // Only when hiding: non-text cloud children return to full alpha and become active again.
        // Text children are left as they are.
        if (cloudsParent != null && !_toggle)
        {
            foreach (Transform child in cloudsParent)
            {
                if (child.gameObject.GetComponent<EasyFontTextMesh>() == null)
                {
                    child.GetComponent<Renderer>().material.SetAlpha(1f);
                    child.gameObject.SetActive(true);
                }
            }
        }
        isUnlocked = _toggle;
    }

    public CampaignMapMission FindCampaignMission(string _id)
    {
        CampaignMapMission mission = null;
        // There is no early exit, so a repeated name returns the last match, and no match returns
        // null.
        for (int i = 0; i < campaignMissions.Length; i++)
        {
            if (campaignMissions[i].mission.GetName() == _id)
            {
                mission = campaignMissions[i];
            }
        }
        return mission;
    }

    public void ClearClouds(float _time)
    {
        foreach (Transform child in cloudsParent)
        {
            EasyFontTextMesh textMesh = child.gameObject.GetComponent<EasyFontTextMesh>();
            if (textMesh == null)
            {
                // Each cloud fades over _time and is then deactivated.
                child.GetComponent<Renderer>().material.DOFade(0f, _time).OnComplete(() => child.gameObject.SetActive(false));
            }
            else
            {
                // Text children have no material fade, so a plain float is tweened from 1 to 0
                // over one second and pushed into ChangeAlpha each update.
                float textAlphaValue = 1f;
                DOTween.To(() => textAlphaValue, x => textAlphaValue = x, 0f, 1f)
                    .OnComplete(() => child.gameObject.SetActive(false))
                    .OnUpdate(() => textMesh.ChangeAlpha(textAlphaValue));
            }
        }
    }

    public List<MapMission> GetPlayerMissions()
    {
        var missionButtons = new List<MapMission>();
        foreach (var missionButton in otherMissions)
        {
            if (missionButton.mission.type == MatchTypes.MULTIPLAYER)
            {
                
            }
        }
        return missionButtons;
    }

    public List<MapMission> GetAvailableMissionButtons(bool _getFullPath)
    {
        var missionButtons = new List<MapMission>();
        foreach (var campaignMission in campaignMissions)
        {
            // The loop stops at the first unavailable campaign mission. With availability true,
            // true, false, true, only the first two are added, while _getFullPath adds them all.
            if (_getFullPath || campaignMission.isAvailable)
            {
                missionButtons.Add(campaignMission);
            }
            else
            {
                break;
            }
        }
        missionButtons.AddRange(otherMissions);
        return missionButtons;
    }
}
