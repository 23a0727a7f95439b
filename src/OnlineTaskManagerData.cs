using Reborn.TaskManaging;

public class OnlineTaskManagerData : TaskManagerData<TaskTypes>
{
    public string uploadId;
    public string lastDeviceNameModifier;

    public OnlineTaskManagerData(TaskManagerData<TaskTypes> value)
    {
        uploadId = string.Empty;
        lastDeviceNameModifier = string.Empty;
        activeTasks = value.activeTasks;
        completedTasks = value.completedTasks;
    }
}
