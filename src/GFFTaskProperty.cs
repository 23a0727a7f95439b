/*
 * Task properties whose completion action plays the configured sound in 2D on the UI score mixer,
 * when one is set.
 */
using Reborn.TaskManaging;
using UnityEngine;

public abstract partial class GFFTaskProperty : TaskProperties<TaskTypes> {
    public override void DoTaskAction(Task<TaskTypes> _task)
    {
        if (audioClipWhenCompleted != null)
            SoundManager.Instance.Play2DSound(audioClipWhenCompleted, SoundManager.SoundMangerAudiomixers.SOUND_UISCORE);
    }

}
