/*
 * Holds a developer hero panel: hero unlock data, a row template and a list of game objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DeveloperHeroesPanel
{
    public HeroFightersUnlocks heroes;
    public List<GameObject> garbage;
    public HeroesResidenceTemplate template;
}
