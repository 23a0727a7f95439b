/*
 * Task manager that subscribes to GameFSM's online-initialized event in Awake and unsubscribes in
 * OnDestroy. It adds an integrity check for statue tasks.
 */
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GFFTaskManager : TaskManager<TaskTypes> {

    protected override void Awake()
    {
        base.Awake();
        GameFSM.OnOnlineInitialized += GameFSM_OnOnlineInitialized;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameFSM.OnOnlineInitialized -= GameFSM_OnOnlineInitialized;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
        }
        
    }

    private void GameFSM_OnOnlineInitialized()
    {
    }


    /// <summary>
    /// Building and preconfiguring statue tasks fail when the source is not a Sculptor and get an
    /// error message. Every other task type passes with a null error.
    /// </summary>
    public override bool IsTaskIntegrityOK(AbstractEntity source, AbstractEntity target, Task<TaskTypes> task, out string error)
    {
        error = null;
        var success = true;

        if(task.type==TaskTypes.BUILDING_STATUE || task.type == TaskTypes.PRECONFIGURE_STATUE) {
            var fej = (source as Sculptor);
            if(fej==null) {

                success = false;
                error = string.Format("The task is of type {0} but the source {1} isn't an sculptor building", task.type, source.name);

            }
        }

        return success;
    }
}
