using UnityEngine;

/// <summary>
/// Frames the battle for its intro: the combat camera goes back to the attacker's view.
/// </summary>
public class ScreenCenterController : MonoBehaviour
{
    public void CenterBattleIntro()
    {
        CombatManager.Instance.CombatCamera.SwitchToAttackerCamera(null);
    }
}
