/*
 * Adds the sculptor statues list, which starts empty rather than null, and the sculptor building
 * reference to the tutorial class.
 */
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class NewSculptorTutorial
{
    public List<SculptorStatue> m_sculptorStatues = new List<SculptorStatue>();
    public Sculptor sculptorBuilding;
}
