using UnityEngine;
using UnityEngine.UI;

using System.Runtime.CompilerServices;

/// <summary>
/// Base class to extend from having already implemented the level up pausing behaviour.
/// </summary>
public abstract class CityTutorial : TutorialConsumableStage
{
    protected bool isPaused = false;

    protected bool waitingForLaunch = false;

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void TrySafeLaunch(int _xpAdded)
    {
        if (consumed)
            return;

        // Comparing the level at the XP before this gain with the current level tells whether this
        // gain caused a level-up; if so, launch waits until the level-up window closes.
        if (CityManager.GetCityLevel(GameFSM.userSaveGame.GetUserInfo().GetXp() - _xpAdded) < CityManager.GetCityLevel())
        {
            // Tutorial would start, due to this city level up.
            CityHud.Instance.levelUpWindow.OnClose += HandleOnLevelUpClosed;
            waitingForLaunch = true;
        }
        else
            StartTutorial();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void HandleOnLevelUpClosed()
    {
        // Unsubscribed first so one close event triggers at most one launch or resume.
        CityHud.Instance.levelUpWindow.OnClose -= HandleOnLevelUpClosed;

        // A pending launch takes precedence over resuming a paused tutorial.
        if (waitingForLaunch)
        {
            StartTutorial();
            waitingForLaunch = false;
        }
        else if (isPaused)
        {
            Resume();
            isPaused = false;
        }
    }
}
