/*
 * Spawns the boss fighter of a campaign match at an anchor on the map, shows its dialog and closes
 * that dialog on the next left click. CreateBoss must run first: it sets Match and, once the
 * fighter finishes loading asynchronously, the fighter that ShowDialog and Update use. Disabling
 * the object destroys the spawned fighter.
 */
using DG.Tweening;
using UnityEngine;

public partial class MapBossInfo : MonoBehaviour
{
    public BaseMatch Match { get; private set; }

    public bool CreateBoss(BaseMatch _match, System.Action _fighterLoadedCallback)
    {
        // The cast result is only used after the type check confirms a campaign match.
        CampaignMatch campaignMatch = _match as CampaignMatch;

        if (_match.type == MatchTypes.CAMPAIGN)
        {
            Match = _match;

            FighterPresetSO fighterPreset = null;

            // Only default-mode matches are searched for a boss; other modes leave the preset
            // null, so the method returns false.
            if (campaignMatch.mode == MatchMode.DEFAULT)
            {
                DefaultCombatMode combatModeSO = campaignMatch.combatModeSO as DefaultCombatMode;

                // The first position flagged as boss wins; any later ones are ignored.
                foreach (CombatLevelPreset.FighterPosition _fighter in combatModeSO.enemiesPreset.fighterPositions)
                {
                    if (_fighter.isBoss)
                    {
                        fighterPreset = _fighter.fighterPreset;
                        break;
                    }
                }
            }

            if (fighterPreset != null)
            {
                FighterData cityfighterData = FighterManager.Instance.GenerateAIFighterData(fighterPreset.type, 0, 0, false, 1f, fighterPreset, true);
                // True is returned as soon as loading is requested; the fighter field and the
                // callback are only set later, when instantiation completes.
                FighterManager.Instance.InstantiateAsyncFighter(cityfighterData.id, cityfighterData, true, true, (_newFighter, _fighterData) =>
                {
                    cityfighter = _newFighter.GetComponent<CityFighter>();

                    _newFighter.transform.SetParent(bossAnchor);
                    _newFighter.transform.localPosition = Vector3.zero;
                    _newFighter.transform.localRotation = Quaternion.identity;
                    _newFighter.transform.localScale = Vector3.one * 0.7f;

                    _fighterLoadedCallback?.Invoke();
                },
                null,
                new FIGHTER_PREFABS[] { FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY }
                );
                return true;
            }
            return false;
        }
        else
            return false;
    }

    public void ShowDialog()
    {
        currentDialog = MapHud.Instance.ShowDialog(bossDialogKey, cityfighter);
    }

    private void OnDisable()
    {
        if (cityfighter != null)
            Destroy(cityfighter.gameObject);
    }

    private void Update()
    {
        if (currentDialog != null)
        {
            // A click anywhere closes the dialog and plays the level-up animation once; clearing
            // currentDialog stops it repeating.
            if (Input.GetMouseButtonDown(0))
            {
                currentDialog.Close();
                if (cityfighter != null)
                    cityfighter.LevelUpAnimation();
                currentDialog = null;
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (bossAnchor != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(bossAnchor.position, transform.position);
        }

    }
}
