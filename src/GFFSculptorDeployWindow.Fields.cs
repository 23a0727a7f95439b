/*
 * Fields of the partial GFFSculptorDeployWindow class, all prefixed m_: build, cancel, claim and
 * quick-build buttons, the texts and images for a statue's title, description, bonus and special
 * property, the sculptor, statue lists, a TaskTypes task, and a statue limit with an over-limit
 * flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSculptorDeployWindow
{
    public int m_LimitOfClassStatues;
    public RebornButton m_buildButton;
    public Image m_buildingImg;
    public List<Text> m_buildingNameTexts;
    public RebornButton m_cancelButton;
    public RebornButton m_claimButton;
    public Text m_compatibleBuildingTitle;
    public bool m_overLimitInDevelop;
    public GFFBuyHardButton m_quickBuildButton;
    public Sculptor m_sculptor;
    public SculptorStatue m_sculptorStatue;
    public List<SculptorStatue> m_sculptures;
    public Text m_specialPropertyDescription;
    public Image m_specialPropertyIcon;
    public Text m_specialPropertyText;
    public Text m_statueBonus;
    public List<SculptorStatue> m_statueBuildings;
    public Text m_statueDescription;
    public Text m_statueTitle;
    public Reborn.TaskManaging.Task<TaskTypes> m_task;
    public Text m_textBuildButton;
    public Text m_timeText;
}
