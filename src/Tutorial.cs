/*
 * Runs tutorial stages one at a time through a singleton component. Init locates the instance and,
 * when the tutorial is enabled, creates the stage queue and hands each stage its saved progress
 * record, creating any that are missing; otherwise it deactivates the object. Stages queued by
 * TryStartModule are made active by StartNextModule without being dequeued, and EndModule removes
 * the head, records completion in game data, saves, starts the next stage and raises
 * OnTutorialComplete. Update forwards frame ticks to the active stage only. The queue is created
 * in Init, so Init must run before stages are queued.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using UnityEngine;

public partial class Tutorial : MonoBehaviour
{
    public static Tutorial Instance { get; private set; }
    public TutorialConsumableStage ActiveStage { get; private set; }

    public event TutorialCompleteDelegate OnTutorialComplete;

    [MethodImpl (MethodImplOptions.NoInlining)]
    private void Awake ()
    {
        // The first instance to wake wins; later copies leave Instance unchanged but are not
        // destroyed.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    private void OnDestroy ()
    {
        // Only the registered instance clears the reference, so destroying a duplicate does not
        // unregister the live one.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    private void Update ()
    {
        if (ActiveStage != null)
        {
            ActiveStage.Update ();
        }
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public static Tutorial Init ()
    {
        if (Instance == null)
        {
            // Falls back to a scene search when Init runs before Awake has registered the
            // instance.
            Instance = FindObjectOfType<Tutorial> ();
        }

        if (Instance != null)
        {
            if (GameFSM.Instance.enableTutorial)
            {

                Instance.queue = new Queue<TutorialConsumableStage> ();

                foreach(TutorialConsumableStage stage in Instance.stages)
                {
                    // A fresh TutorialSaveInfo is added for stages with no saved entry, so the
                    // indexer below always finds a record.
                    if (!GameFSM.gameData.tutorialStages.ContainsKey (stage.GetType ()))
                    {
                        GameFSM.gameData.AddTutorialStage (stage.GetType (), new TutorialSaveInfo ());
                    }

                    stage.Init (GameFSM.gameData.tutorialStages[stage.GetType ()], Instance);
                }
            }
            else
            {
                // With the tutorial disabled, no stage is initialized and the queue stays unset.
                Instance.gameObject.SetActive (false);
            }
        }

        return Instance;
    }


    [MethodImpl (MethodImplOptions.NoInlining)]
    public static void StartCoroutineTutorial (System.Collections.IEnumerator _routine)
    {
        // The coroutine runs on the singleton's object, so it stops if that object is deactivated
        // or destroyed.
        Instance.StartCoroutine (_routine);
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public void TryStartModule (TutorialConsumableStage _stage, bool skipQueue = false)
    {
        // The stage becomes active at once, replacing any current stage without ending it, and the
        // queue is left untouched.
        if (skipQueue)
        {
            ActiveStage = _stage;
            ActiveStage.TutorialBegin ();
        }
        else
        {
            queue.Enqueue (_stage);

            // A queued stage starts immediately only when nothing is active; otherwise it waits
            // for EndModule to call StartNextModule.
            if (ActiveStage == null)
            {
                StartNextModule ();
            }
        }
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public void AddedResources (TutorialConsumableStage _stage)
    {
        GameFSM.gameData.MarkTutorialStageAddedResources (_stage.GetType ());
        SaveGameManager.Instance.SaveGame ();
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public void EndModule (TutorialConsumableStage _stage, bool _holdQueue, bool _shouldEndThisStage, params Type[] _aditionalEndStages)
    {
        // Re-enables saving and achievements.
        SaveGameManager.Instance.ToggleSaving(true);

        AchievementsManager.Instance.ToggleAchievementsSystem (true);

        // Removes the head when it is the ending stage, the one StartNextModule made active; a
        // skipped-queue stage leaves it queued. With _holdQueue the head stays, so a later
        // StartNextModule would begin that same stage again.
        if (!_holdQueue && queue.Count > 0 && queue.Peek () == _stage)
        {
            queue.Dequeue ();
        }

        // Cleared here so that StartNextModule below can make the new head active.
        ActiveStage = null;

        // Without this flag the stage is not marked consumed, so isTutorialDone keeps returning
        // false for it.
        if (_shouldEndThisStage)
        {
            GameFSM.gameData.MarkTutorialStageAddedResources (_stage.GetType ());
            GameFSM.gameData.MarkTutorialStageConsumed (_stage.GetType ());
        }

        if (_aditionalEndStages != null)
        {
            // Extra types are marked consumed even when they are not in stages, getting a new
            // record if none exists.
            foreach (Type type in _aditionalEndStages)
            {
                if (!GameFSM.gameData.tutorialStages.ContainsKey (type))
                {
                    GameFSM.gameData.AddTutorialStage (type, new TutorialSaveInfo ());
                }
                GameFSM.gameData.MarkTutorialStageConsumed (type);
            }
        }

        // Saves only when something was marked above.
        if (_shouldEndThisStage || _aditionalEndStages != null)
        {
            SaveGameManager.Instance.SaveGame ();
        }

        // While the game is exiting, no further stage is activated.
        if (!_holdQueue && !GameFSM.Instance.IsExitting)
        {
            StartNextModule ();
        }

        // The event fires after the next stage may already have begun, and carries the ending
        // stage's type.
        if (OnTutorialComplete != null)
            OnTutorialComplete (_stage.GetType ());
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public bool isTutorialDone<T> () where T : TutorialConsumableStage
    {
        bool contains = GameFSM.gameData.tutorialStages.ContainsKey (typeof (T));
        bool consumed = contains && GameFSM.gameData.tutorialStages[typeof (T)].consumed;

        return contains && consumed;
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public T FindStage<T> () where T : TutorialConsumableStage
    {
        T stage = null;

        // Matches the exact type only, so subclasses of T are not found; with duplicates the last
        // one wins, and null is returned when none match.
        foreach (TutorialConsumableStage _stage in stages)
        {
            if (_stage.GetType () == typeof (T))
            {
                stage = (T)_stage;
            }
        }

        return stage;
    }

    [Serializable]
    public partial class TutorialSaveInfo
    {
        [MethodImpl (MethodImplOptions.NoInlining)]
        public TutorialSaveInfo ()
        {
        }
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    private void StartNextModule ()
    {
        if (queue.Count > 0)
        {
            // Peek keeps the head queued while it is active. During exit it becomes active, but
            // TutorialBegin is not called.
            ActiveStage = queue.Peek ();

            if (!GameFSM.Instance.IsExitting)
            {
                ActiveStage.TutorialBegin ();
            }
        }
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public bool IsSomeTutorialActive ()
    {
        bool someTutorialActive = false;

        // A stage started with skipQueue that is not listed in stages yields false.
        foreach (TutorialConsumableStage _stage in stages)
        {
            if (_stage == ActiveStage)
            {
                someTutorialActive = true;
                break;
            }
        }

        return someTutorialActive;
    }

    [MethodImpl (MethodImplOptions.NoInlining)]
    public bool IsActive ()
    {
        // Reads only this object's own active flag, which Init clears when the tutorial is
        // disabled.
        bool isActive = gameObject.activeSelf;

        return isActive;
    }
}
