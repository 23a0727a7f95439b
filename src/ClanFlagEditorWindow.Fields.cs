using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanFlagEditorWindow
{
    public ClanBanner bannerData;
    public RebornButton cancelButton;
    public ClanWindowCreateContent createContent;
    public string entryBase64;
    public bool isSetup;
    public RebornButton saveChangesButton;
}
