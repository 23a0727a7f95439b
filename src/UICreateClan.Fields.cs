/*
 * Holds the create-clan form: name and description texts, the banner as a base64 string, a banner
 * editor panel and banner, the language, minimum-fame and permission dropdowns, the create and
 * cancel controls, and clan and setup flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UICreateClan
{
    public string bannerBase64;
    public GameObject cancelButtonRoot;
    public string clanName;
    public Button createButton;
    public Text createButtonText;
    public Text descriptionInput;
    public bool hasClan;
    public bool isSetup;
    public Text nameInput;
}

public partial class UICreateClan
{
    public GameObject bannerEditPanel;
    public UIClanBanner clanBanner;
    public Dropdown languageDropdown;
    public Dropdown minFameDropdown;
    public Dropdown permissionDropdown;
}
