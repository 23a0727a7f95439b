/*
 * Shows clans in pages of ten, fetched from GFFOnlineManager either by text search or by id when
 * the query starts with '#'. Each response rebuilds every row from a hidden template. SearchClan
 * and the button handlers share prevSearch, skipAmount and isFilteredList. Next and Previous
 * change skipAmount, then rerun the last submitted search. Initialize sets mainWindow and hides
 * the template before the first query.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public partial class ClanWindowJoinContent : ClanWindowBaseContent 
{
    public override void Initialize(ClanWindow _mainWindow)
    {
        mainWindow = _mainWindow;

        // The template stays hidden so it never shows as a row of its own.
        rowTemplate.gameObject.SetActive(false);

        SearchClan();
    }

    public void OnEnable()
    {
        prevButton.OnClickEvent += OnClickPreviousButton;
        nextButton.OnClickEvent += OnClickNextButton;
        searchButton.OnClickEvent += OnClickSearchButton;
    }

    public void OnDisable()
    {
        searchButton.OnClickEvent -= OnClickSearchButton;
        prevButton.OnClickEvent -= OnClickPreviousButton;
        nextButton.OnClickEvent -= OnClickNextButton;
    }

    public void SearchClan(string _searchField = null)
    {
        string searchBy = _searchField;
        bool isSkippable = true;
        bool searchById = false;
        string searchId = null;

        // A changed query goes back to the first page. Null and empty count as equal, so moving
        // between them keeps the page.
        if ((searchBy ?? string.Empty) != (prevSearch ?? string.Empty))
        {
            prevSearch = searchBy;
            skipAmount = 0;
        }

        isFilteredList = !string.IsNullOrEmpty(_searchField);

        if (string.IsNullOrEmpty(searchBy) == false && searchBy.Length > 0)
        {
            searchResultText.text = RebornLocalization.Get("_CLAN_SEARCH_RESULTS", searchBy);
            RebornLocalizationExt.ArabicFix(searchResultText);
            
            //查找俱樂部
            if (searchBy[0] == '#')
            {
                searchById = true;
                // Every '#' is removed, not only the leading one, e.g. "#123" becomes "123".
                searchId = searchBy.Replace("#", string.Empty);
            }
        }
        else
        {
            searchResultText.text = RebornLocalization.Get("_CLAN_SEARCH_RESULTS_NO_FILTER");
            RebornLocalizationExt.ArabicFix(searchResultText);
        }
        // The id lookup passes neither skipAmount nor a page size.
        if (searchById)
        {
            GFFOnlineManager.Instance.FindClanById(searchId, (clansList, success) =>
            {
                // Unity's overloaded equality is true once this component is destroyed. This stops
                // a late callback from touching destroyed UI.
                if ((this == null)) return;
                if (success)
                {
                   
                    InstantiateClansRows(clansList);
                }
            });

        }
        else
        {
            // Ten results per page; skipAmount goes up or down by one per Next or Previous click.
            GFFOnlineManager.Instance.FindClan(searchBy, 10, skipAmount, isSkippable, (clansList, success) =>
            {
                if ((this == null)) return;
                if (success)
                {
                    InstantiateClansRows(clansList);
                }
            });
        }
        

    }    

    private void InstantiateClansRows(List<Clan> clans)
    {
        //Borrado de Rows previas
        for (int i = 0; i < rows.Count; i++)
        {
            Destroy(rows[i]);
        }
        rows.Clear();

        //Generacion de nuevas Rows
        for (int i = 0; i < clans.Count; i++)
        {
            bool isPar = false;
            rowTemplate.gameObject.SetActive(true);
            // True for even indices: i=2 gives 1.0 == 1, while i=3 gives 1.5 vs 1.
            if (i / 2f == (int)(i / 2f))
            {
                isPar = true;
            }
            ClanWindowJoinClanTemplate newRow = GameObject.Instantiate(rowTemplate, rowTemplate.transform.parent);

            newRow.transform.SetSiblingIndex(i);

            newRow.Initialize(clans[i], mainWindow, isPar);
            rowTemplate.gameObject.SetActive(false);

            rows.Add(newRow.gameObject);
        }

        // Keeps the results caption above the rows that were just placed at indices 0..n-1.
        searchResultText.transform.SetAsFirstSibling();

        currentPageSize = clans.Count;
        
        prevButton.gameObject.SetActive(skipAmount > 0);
        // A full page of ten shows Next even if nothing follows. The next page then comes back
        // empty and shows noClansMessage.
        nextButton.gameObject.SetActive(currentPageSize >= 10);

        noClansMessage.SetActive(currentPageSize == 0);
    }

    private void OnClickNextButton(GameObject _source)
    {
        skipAmount++;

        if (isFilteredList)
        {
            // The stored prevSearch is reused, not searchField.text, so unsubmitted edits do not
            // change paging.
            SearchClan(prevSearch);
        }
        else
        {
            SearchClan();
        }
    }

    private void OnClickSearchButton(GameObject _source)
    {
        SearchClan(searchField.text);
    }

    private void OnClickPreviousButton(GameObject _source)
    {
        // At zero the count stays put, but the current page is still fetched again.
        if (skipAmount > 0)
        {
            skipAmount--;
            if (skipAmount < 0)
            {
                skipAmount = 0;
            }
        }

        if (isFilteredList)
        {
            SearchClan(prevSearch);
        }
        else
        {
            SearchClan();
        }
    }
}
