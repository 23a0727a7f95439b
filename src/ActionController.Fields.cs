using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The fields that ActionController's pieces and its subclasses read and write.
/// </summary>
public partial class ActionController
{
    public partial class SerializableAction
    {
        public ActionController actionController;
        public string actionControllerResourcesPath;
        public float value;
    }

    // Weights an action gives the AI for a target (0: not valid).
    public enum EvaluateResult
    {
        VALID = 1,
        HIGHER = 2,
        VERY_HIGH = 3
    }

    public AudioClip actionSound;
    public string triggerName = "action";
    public string animationSelectorParameter = "animationSelector";
    public int animationSelectionIndex = DEFAULT_ANIM_INDEX;

    protected Hashtable context;
    protected Action endCallback;
    protected bool hasFinished;
}
