/*
 * Shows one team's clan war score, taken from the manager, and refreshes it about once a second
 * after Refresh is first called.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsDynamicScoreCounter : MonoBehaviour
{
    private bool isSetup;

    private void Awake()
    {
        myText = GetComponent<Text>();
    }

    public void Refresh(bool _isMyTeam)
    {
        isMyTeam = _isMyTeam;
        timeToChange = Time.timeSinceLevelLoad + 1;
        Redraw();
        isSetup = true;
    }

    private void Update()
    {
        if(Time.timeSinceLevelLoad > timeToChange && isSetup)
        { Redraw(); }
    }

    private void Redraw()
    {
        timeToChange = Time.timeSinceLevelLoad + 1;

        int value = isMyTeam ? ClanWarsManager.Instance.MyTeamScore : ClanWarsManager.Instance.EnemyTeamScore;

        // A lower reading keeps the previous number, so the shown score never decreases.
        if (value < lastScore)
        { value = lastScore; }

        lastScore = value;
        myText.text = Mathf.FloorToInt(value).ToString();
    }
}
