/*
 * Draws two on-screen IMGUI buttons that each close the gladiator presentation window if it is
 * open, pick a random fighter from fighterStatue using hqLevel and typesToInclude, and reopen the
 * window with that fighter; "Show off" differs only by passing true as the second argument.
 */
using UnityEngine;

public partial class GladiatorPresentationWindowTester: MonoBehaviour
{
    private void OnGUI()
    {
        if (GUI.Button(new Rect(300, 0, 150, 75), "Complete"))
        {
            // Closing first makes each press replace the shown fighter rather than open over the
            // current window.
            if (CityHud.Instance.gladiatorPresentationWindow.IsOpened == true)
                CityHud.Instance.gladiatorPresentationWindow.Close();
            
            var _randomFighter = FighterManager.Instance.GetRandomStatueFighter(fighterStatue, hqLevel, typesToInclude);
            CityHud.Instance.OpenGladiatorPresentationWindow(_randomFighter, false, fighterStatue, true, false, false);
        }    
        
        if (GUI.Button(new Rect(450, 0, 150, 75), "Show off"))
        {
            if (CityHud.Instance.gladiatorPresentationWindow.IsOpened)
                CityHud.Instance.gladiatorPresentationWindow.Close();
            
            var _winner = FighterManager.Instance.GetRandomStatueFighter(fighterStatue, hqLevel, typesToInclude);
            CityHud.Instance.OpenGladiatorPresentationWindow(_winner, true, fighterStatue, true, false, false);
        }
    }
}
