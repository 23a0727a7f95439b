/*
 * Map mission for a random challenge that holds an optional snapshot and its index; having no
 * snapshot marks it as free.
 */
using UnityEngine;

public partial class RandomMapMission : MapMission
{
    public RandomMatchSnapshot RandomMatchSnapshot { get; set; }
    // 0.. N
    public int MissionIndex { get; private set; }

    public ChallengeMatch GetCampaignMatch()
    {
        return mission as ChallengeMatch;
    }

    public bool ItsFree()
    {
        return this.RandomMatchSnapshot == null;
    }

    public string GetPathname()
    {
        // Returns the great-grandparent's name, so the object must sit at least three levels deep.
        return transform.parent.parent.parent.name;
    }

    public void SetRandomMatchSnapshot(RandomMatchSnapshot _randomMatchSnapshot, int _missionIndex)
    {
        MissionIndex = _missionIndex;
        this.RandomMatchSnapshot = _randomMatchSnapshot;
    }

    /// <summary>
    /// Returns the mission to its free, unscaled state and destroys its UI button.
    /// </summary>
    public void Reset()
    {
        MissionIndex = 0;
        if (uiBtn != null)
            Destroy(uiBtn.gameObject);
        transform.localScale = Vector3.one;
        this.RandomMatchSnapshot = null;
    }

}
