/*
 * Dialog and animation references for SpinCharacterController, an auto-close time and five advice
 * kinds. OnButtonPressed is static, so its subscribers hear every instance and must unsubscribe
 * themselves.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class SpinCharacterController
{
    public enum SpinCharaceterAdvice
    {
        TRY_AGAIN,
        START_PLAY,
        SPIN_AGAIN,
        END_MINIGAME,
        SWIPE_TUTO
    }

    public float autoCloseTime;

    public Animator CharacterAnimator;

    public DialogManager dialogManager;

    public bool isEnable;

    public AudioClip buttonClip;

    public Dialog currentDialog;

    public Transform dialogPivot;

    public Dialog dialogPrefab;

    public static event Action OnButtonPressed;
}
