using System;
using UnityEngine;

/// <summary>
/// A participant of the combat turns: TurnsManager orders them by initiative and runs their steps.
/// </summary>
public interface ITurnTarget
{
    bool IsPlayer { get; }

    event EventHandler OnReadyToStartStep;

    bool ReadyToStartStep();
    void DoStartStepActions(bool _interrupted);
    void EndStep();
    void InterruptStep(ITurnTarget _who, string reason);
    bool SkipMyTurn();
    float GetInitiative();
    GameObject GetGameObject();
    bool IsIdle();
    bool IsDead();
}
