/*
 * Declares a building type that adds no members or behavior of its own beyond Building.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Core;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SeasonEventSpin : Building
{
}
