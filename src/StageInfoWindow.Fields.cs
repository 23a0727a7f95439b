using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class StageInfoWindow
{
    public delegate void OnStageInfoWindowOpen();

    public RebornButton backButton;

    public Image eventBg;

    public Image eventShield;

    public int hqLevel;

    public bool isStage;

    public SerializableChainedMatch match;

    public int numberOfStage;

    public Text title;
}
