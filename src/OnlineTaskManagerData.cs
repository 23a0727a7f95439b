/*
 * Extends the task-manager data with an upload ID, a device-name marker and an update time. It can
 * also take over the task dictionaries of plain TaskManagerData read from the backend.
 */
using System;
using System.Collections.Generic;
using Reborn.TaskManaging;

public class OnlineTaskManagerData : TaskManagerData<TaskTypes>
{
    public string uploadId;
    public string lastDeviceNameModifier;
    public DateTime lastUpdateDateTime;

    public OnlineTaskManagerData()
    {
        uploadId = string.Empty;
        lastDeviceNameModifier = string.Empty;
        activeTasks = new Dictionary<string, Task<TaskTypes>>();
        completedTasks = new Dictionary<string, Task<TaskTypes>>();
    }

    public OnlineTaskManagerData(TaskManagerData<TaskTypes> value)
    {
        uploadId = string.Empty;
        lastDeviceNameModifier = string.Empty;
        Deserialize(value);
    }

    /// <summary>Takes the tasks of data read from the backend.</summary>
    public void Deserialize(TaskManagerData<TaskTypes> value)
    {
        // Assigns the same dictionary references, so later changes made through either object are
        // shared.
        activeTasks = value.activeTasks;
        completedTasks = value.completedTasks;
    }
}
