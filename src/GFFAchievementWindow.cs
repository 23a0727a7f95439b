/*
 * Builds the achievement list window. Open clones a template row for each BASIC mission, in the
 * order given by GetListSort. It wires each row's events and counts completed missions.
 * RefreshOrder moves claimable rows to the top and completed rows to the bottom, then writes the
 * completed/total label. Close destroys the clones. Prize claims from rows are forwarded through
 * this window's OnClamePrize.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GFFAchievementWindow : GFFWindow
{
    public delegate void ClaimPrize();
    public event ClaimPrize OnClamePrize;

    public override void Open()
    {
        base.Open();

        // The count is made only during Open; RefreshOrder just prints it.
        allLevelsCompletedAchievements = 0;
        gridAchievement = predeterminateAchievement.transform.parent;

        // Resets the grid's anchored position to the origin.
        gridAchievement.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);

        achievementsInfo = new List<GFFAchievementInfo>();
        achievements = AchievementsManager.Instance.GetListByCategory(AchievementMission.GLOBAL_DIFFICULTY.BASIC, new string[0]);
        achievements = GetListSort(achievements);

        foreach (AchievementMission mission in achievements)
        {
            GameObject go = Instantiate(predeterminateAchievement.gameObject);
            go.transform.SetParent(gridAchievement, false);       
            go.GetComponent<GFFAchievementInfo>().Initialize(mission);
            achievementsInfo.Add(go.GetComponent<GFFAchievementInfo>());
            go.GetComponent<GFFAchievementInfo>().OnChangeStatus += RefreshOrder;
            go.GetComponent<GFFAchievementInfo>().OnClamePrize += ClaimPrizeHandler;

            if (mission.IsCompleted())
                allLevelsCompletedAchievements++;
        }

        RefreshOrder();

        // Cloning happens while the template is active, so the copies start active. Close
        // re-activates it so the next Open does the same.
        predeterminateAchievement.gameObject.SetActive(false);
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);

        // Removes index 0 until the list is empty.
        while (achievementsInfo.Count > 0)
        {
            Destroy(achievementsInfo[0].gameObject);
            achievementsInfo.RemoveAt(0);
        }

        predeterminateAchievement.gameObject.SetActive(true);
    }

    public void RefreshOrder()
    {
        int i;

        // Rows move to the top in list order, so the last complete row ends up first. For example,
        // complete rows A then B end as B, A.
        for (i = 0; i < achievementsInfo.Count; i++)
        {
            if (achievementsInfo[i].states == GFFAchievementInfo.States.complete)
            {
                achievementsInfo[i].gameObject.transform.SetAsFirstSibling();
            }
        }
        for (i = 0; i < achievementsInfo.Count; i++)
        {
            if (achievementsInfo[i].states == GFFAchievementInfo.States.totallyComplete)
            {
                achievementsInfo[i].gameObject.transform.SetAsLastSibling();
            }           
        }

        completedAchievemetns.text = string.Format( "{0}/{1}", allLevelsCompletedAchievements, achievements.Count);
    }

    public void ClaimPrizeHandler()
    {
        if (OnClamePrize != null)
            OnClamePrize();
    }

    /// <summary>
    /// Moves missions with progress above 0 to the front, sorted by descending progress, and
    /// appends the rest in their original order. For example, progress [0, 0.5, 0.8] gives [0.8,
    /// 0.5, 0]. It also removes the moved missions from _list.
    /// </summary>
    public List<AchievementMission> GetListSort(List<AchievementMission> _list)
    {
        List<AchievementMission> mylist = new List<AchievementMission>();
        List<int> myIndex = new List<int>();

        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].GetProgress() > 0)
            {
                mylist.Add(_list[i]);
                myIndex.Add(i);
            }
        }

        for (int i = 0; i < mylist.Count; i++)
        {
            if(_list.Contains(mylist[i]))
                _list.Remove(mylist[i]);
        }

        // Each later item with higher progress swaps into slot i, so slot i ends holding the
        // highest of the remaining items.
        for (int i = 0; i < mylist.Count; i++)
        {
            for (int j = i + 1; j < mylist.Count; j++)
            {
                AchievementMission mA = mylist[i];
                AchievementMission mB = mylist[j];

                AchievementMission m1 = mA;
                AchievementMission m2 = mB;

                if (m1 == null || m2 == null)
                    continue;
                else if (m2.GetProgress() > m1.GetProgress())
                {
                    AchievementMission temp = mylist[i];
                    mylist[i] = mylist[j];
                    mylist[j] = temp;
                }
            }
        }

        mylist.AddRange(_list);

        return mylist;
    }
}
