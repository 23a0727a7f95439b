/*
 * On click, shows an error naming the caravan distance this mission path needs.
 */
using UnityEngine;

public partial class CaravanUpgradeButton : MonoBehaviour
{
    public void Initialize(MissionPath _missionPath)
    {
        button = GetComponent<RebornButton>();

        button.OnClickEvent += Button_OnClickEvent;

        missionPath = _missionPath;
    }

    private void Button_OnClickEvent(GameObject _source)
    {
        // The required distance is shown as one more than availableAtCaravanDistance, so 2 is
        // shown as "3".
        string errorMessage = RebornLocalization.Get("UPGRADE_CARAVAN_ERROR", (missionPath.availableAtCaravanDistance + 1).ToString());

        // Display caravan upgrade error message
        ErrorMessageManager.Instance.ShowError(errorMessage, true);
    }
}
