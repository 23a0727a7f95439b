/*
 * Holds the window's level name, power and difficulty texts, its difficulty icons and
 * DIFFICULTY_KEY_PREFIX.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RandomMissionWindow
{
    public Text difficulty;
    public string DIFFICULTY_KEY_PREFIX;
    public Image[] difficultyIcons;
    public Text levelNameTxt;
    public Text power;
}
