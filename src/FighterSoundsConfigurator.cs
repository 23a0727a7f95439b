/*
 * Loads a combat or city FX/sound container from Resources and assigns it to the fighter component
 * that is passed in. The path is built from inspector strings.
 */
using System;
using UnityEngine;

public partial class FighterSoundsConfigurator : MonoBehaviour
{
    public string soundsPath = "Sounds/";
    public string combatSoundsFolderName;
    public string combatSoundsContainer;
    public string citySoundsFolderName;
    public string citySoundsContainer;

    public void LoadCombatSounds (UnityEngine.Object _abstractFXSounds)
    {
        // The cast throws InvalidCastException for any other type. The strings are joined with no
        // separator, so "Sounds/" + "Orc/" + "Hits" gives "Sounds/Orc/Hits".
        AbstractFighterFXAndSound _abstractFighterFXAndSound = (AbstractFighterFXAndSound)_abstractFXSounds;
        FXHitContainerCombat _abstractFXContainer = Resources.Load<FXHitContainerCombat>(soundsPath + combatSoundsFolderName + combatSoundsContainer);
        _abstractFighterFXAndSound.fxContainer = _abstractFXContainer;
    }

    public void LoadCitySounds(UnityEngine.Object _abstractFXSounds)
    {
        FighterCityController _abstractFighterFXAndSound = (FighterCityController)_abstractFXSounds;
        FXHitContainerCity _abstractFXContainer = Resources.Load<FXHitContainerCity>(soundsPath + citySoundsFolderName + citySoundsContainer);
        // If nothing exists at the path, Resources.Load returns null and fxContainer is set to
        // null.
        _abstractFighterFXAndSound.fxContainer = _abstractFXContainer;
    }
}
