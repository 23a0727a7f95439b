/*
 * The states a task can be in, from PROGRESS and PAUSED through DONE.
 */
namespace Reborn.TaskManaging
{
    /// <summary>State of a task.</summary>
    public enum Status
    {
        PROGRESS,
        PAUSED,
        FREEZED,
        WAITING_MANUAL_COMPLETE,
        COMPLETED,
        QUICK_COMPLETED,
        CANCELLED,
        DONE
    }
}
