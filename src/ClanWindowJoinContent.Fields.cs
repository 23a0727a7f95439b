/*
 * A searchable clan list: search field and button, previous and next buttons, result text,
 * no-clans message, the previous search string, the paging numbers skipAmount and currentPageSize,
 * and rows built from a template.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindowJoinContent
{
    public int currentPageSize;
    public bool isFilteredList;
    public RebornButton nextButton;
    public GameObject noClansMessage;
    public RebornButton prevButton;
    public string prevSearch;
    public RebornButton searchButton;
    public Text searchField;
    public Text searchResultText;
    public int skipAmount;
}

public partial class ClanWindowJoinContent
{
    public List<GameObject> rows = new List<GameObject>();
    public ClanWindowJoinClanTemplate rowTemplate;
}
