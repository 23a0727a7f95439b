/*
 * Rebuilds a list of attacker rows from war attacker entries by cloning a hidden template row once
 * per entry under a parent transform. The clones are kept so that the next call can destroy them
 * first. A null or empty list hides the row parent and shows an error object instead.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ClanWarsCapturePointBattleHistoricComponent : MonoBehaviour
{
    public void Initialize(List<ClanWarDetails.WarAttackerEntry> _capturePointAttackEntries)
    {
        // Clearing first keeps repeated calls from stacking rows, and on first use it creates the
        // list.
        this.ClearAttackEntryTemplateList();
        if (_capturePointAttackEntries != null && _capturePointAttackEntries.Count > 0)
        {
            error.gameObject.SetActive(false);
            entriesFather.gameObject.SetActive(true);
            // The template stays hidden so that only the clones show as rows.
            attackEntryTemplate.gameObject.SetActive(false);
            for (int i = 0; i < _capturePointAttackEntries.Count; i++)
            {
                ClanWarsCapturePointAttackEntryComponent entryComponent = UnityEngine.Object.Instantiate<ClanWarsCapturePointAttackEntryComponent>(this.attackEntryTemplate);
                entryComponent.transform.SetParent(this.entriesFather);
                // Scale is reset after reparenting so that the parent's transform does not stretch
                // the row.
                entryComponent.transform.localScale = Vector3.one;
                entryComponent.gameObject.SetActive(true);
                // The loop index drives both the shown rank (i + 1) and the alternating row
                // colour.
                entryComponent.Configure(i, _capturePointAttackEntries[i]);
                attackEntryTemplateList.Add(entryComponent);
            }
        }
        else
        {
            error.gameObject.SetActive(true);
            entriesFather.gameObject.SetActive(false);
        }
    }

    private void ClearAttackEntryTemplateList()
    {
        if (this.attackEntryTemplateList != null)
        {
            foreach (ClanWarsCapturePointAttackEntryComponent clanWarsCapturePointAttackEntryComponent in this.attackEntryTemplateList)
            {
                UnityEngine.Object.Destroy(clanWarsCapturePointAttackEntryComponent.gameObject);
            }
            this.attackEntryTemplateList.Clear();
        }
        else
        {
            this.attackEntryTemplateList = new List<ClanWarsCapturePointAttackEntryComponent>();
        }
    }
}
