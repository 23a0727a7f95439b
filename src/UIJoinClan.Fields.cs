/*
 * Holds join-clan search paging (page size, skip amount, row count), searched and setup flags, and
 * a row list that starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIJoinClan
{
    public int currentPageSize;
    public bool hasSearched;
    public bool isSetup;
    public int rowCount;
    public int skipAmount;
}

public partial class UIJoinClan
{
    public List<GameObject> rows = new List<GameObject>();
}
