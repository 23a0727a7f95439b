/*
 * Holds six NotificationButtons for city events, a fighter to equip and a flag that limits the
 * checks to heroes.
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

public partial class GFFCityNotifications
{
    public NotificationButton armory;
    public FighterData fighterToEquip;
    public NotificationButton infirmary;
    public NotificationButton level;
    public bool onlyHeroes;
    public NotificationButton pendingGiftRewards;
    public NotificationButton pendingRewards;
    public NotificationButton weapon;
}
