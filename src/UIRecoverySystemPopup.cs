/*
 * Looks up recovery snapshots for a player ID and lists each one as a copy of a hidden row
 * template. The find button is enabled only while an ID is entered and no lookup is running. A
 * lookup clears the existing rows, and its callback then either builds new rows or shows the
 * no-data text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIRecoverySystemPopup : MonoBehaviour
{
    private void Awake()
    {
        // The template is kept inactive and serves only as the source for cloned rows.
        rowTemplate.gameObject.SetActive(false);
    }

    public void OnIDChanged(string id)
    {
        findButton.interactable = !string.IsNullOrEmpty(id) && !isBusy;
        targetPlayerId = id;
    }

    public void OnFindButton()
    {
        // isBusy stops OnIDChanged from re-enabling the button until the callback resets it.
        isBusy = true;

        noDataText.enabled = false;
        findButton.interactable = false;

        DestroyAllRows();

        GFFOnlineManager.Instance.GetRecoveryData(targetPlayerId, (List<OnlineMessageRecoveryData> result, bool success) =>
        {
            isBusy = false;
            findButton.interactable = true;

            if (success && result != null && result.Count > 0)
            {
                CreateRows(result);
            }
            else
            {
                noDataText.enabled = true;
            }
        });
    }

    public void RefreshRows()
    {
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].RefreshContent();
        }
    }

    private void CreateRows(List<OnlineMessageRecoveryData> result)
    {
        if (result != null && result.Count > 0)
        {
            for (int i = 0; i < result.Count; i++)
            {
                GameObject rowObj = GameObject.Instantiate(rowTemplate.gameObject, rowTemplate.transform.parent);
                if (rowObj != null)
                {
                    UIRecoverySystemItem row = rowObj.GetComponent<UIRecoverySystemItem>();
                    if (row != null)
                    {
                        row.RefreshContent(result[i]);

                        row.gameObject.SetActive(true);

                        rows.Add(row);
                    }
                }
            }
        }
    }

    private void DestroyAllRows()
    {
        for (int i = 0; i < rows.Count; i++)
        {
            UIRecoverySystemItem row = rows[i];
            Destroy(row.gameObject);
            // Removing at i and then stepping i back keeps the index at 0, so the loop empties the
            // list one row at a time.
            rows.RemoveAt(i);
            i--;
        }
    }
}
