/*
 * Searches clans by name or by an id starting with '#' and fills a reusable list of rows with the
 * results. The prev and next buttons page through name searches by shifting a skip offset and
 * searching again. Each search's callback runs SetupRows, which creates, shows or hides row
 * objects to fit the result count. A new search text resets paging to the start.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UIJoinClan : MonoBehaviour
{
    [SerializeField]
    private InputField nameField;

    [SerializeField]
    private GameObject rowTemplate;

    [SerializeField]
    private Button prevButton;

    [SerializeField]
    private Button nextButton;

    [SerializeField]
    private GameObject noClansMessage;

    /// <summary>
    /// Holds the text of the previous search so that paging can tell whether the query changed.
    /// </summary>
    private string lastSearchText;

    private void Awake()
    {
        if (!isSetup)
        {
            Setup();
        }
    }

    private void OnEnable()
    {
        // Runs the first search automatically on enable, once the game has finished initializing.
        if (!hasSearched && GameFSM.Instance.IsInitializationDone)
        {
            OnSearchButton();
        }
    }

    public void OnSearchButton()
    {
        hasSearched = true;
        string searchText = nameField.text;
        if (searchText != lastSearchText)
        {
            // A changed query starts again from the first page.
            skipAmount = 0;
            lastSearchText = searchText;
        }
        bool findMembers = true;
        bool searchById = false;
        string clanId = null;
        // A leading '#' marks an id search; Replace then strips every '#' in the text, so "#A#1"
        // becomes "A1".
        if (!string.IsNullOrEmpty(searchText) && searchText.Length > 0 && searchText[0] == '#')
        {
            searchById = true;
            clanId = searchText.Replace("#", string.Empty);
        }
        if (searchById)
        {
            GFFOnlineManager.Instance.FindClanById(clanId, delegate(System.Collections.Generic.List<Clan> clans, bool success)
            {
                if (success)
                {
                    SetupRows(clans);
                }
            });
        }
        else
        {
            // Asks for at most 10 clans after skipping skipAmount results; id searches ignore
            // paging.
            GFFOnlineManager.Instance.FindClan(searchText, 10, skipAmount, findMembers, delegate(System.Collections.Generic.List<Clan> clans, bool success)
            {
                if (success)
                {
                    SetupRows(clans);
                }
            });
        }
    }

    public void OnPrevButton()
    {
        if (skipAmount > 0)
        {
            // Steps back 9 and clamps at zero, so a skip of 5 becomes 0 rather than -4.
            skipAmount -= 9;
            if (skipAmount < 0)
            {
                skipAmount = 0;
            }
        }
        OnSearchButton();
    }

    public void OnNextButton()
    {
        skipAmount += 9;
        OnSearchButton();
    }

    private void Setup()
    {
        isSetup = true;
        // The template itself serves as the first row, so later rows are cloned beside it.
        if (rows.Count == 0 && rowTemplate != null)
        {
            rows.Add(rowTemplate);
        }
        rowTemplate.SetActive(false);
    }

    private void SetupRows(System.Collections.Generic.List<Clan> clans)
    {
        int count = clans.Count;
        // Clones rows only past rowCount, so the pool grows to the largest page seen and is reused
        // afterwards.
        for (int i = rowCount; i < count; i++)
        {
            GameObject row = Object.Instantiate(rowTemplate, rowTemplate.transform.parent);
            row.transform.SetSiblingIndex(i);
            rows.Add(row);
        }
        if (count > rowCount)
        {
            rowCount = count;
        }
        for (int j = 0; j < rows.Count; j++)
        {
            rows[j].SetActive(j < count);
        }
        for (int k = 0; k < count; k++)
        {
            rows[k].GetComponent<UIClanOverview>().RefreshContent(clans[k]);
        }
        currentPageSize = count;
        prevButton.interactable = skipAmount > 0;
        // Next is enabled only after a full page of 10, since a shorter page means no more
        // results.
        nextButton.interactable = currentPageSize >= 10;
        noClansMessage.SetActive(currentPageSize == 0);
    }
}
