/*
 * Fields of the heroes residence: its HeroFigtherSO list, the HeroesResidenceTemplate entry,
 * coming-soon templates and a garbage list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HeroesResidenceWindow
{
    public List<GameObject> comingSoonTemplates;
    public List<GameObject> garbage;
    public List<HeroFigtherSO> heroes;
    public HeroesResidenceTemplate template;
}
