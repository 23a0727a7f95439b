/// <summary>
/// Kind of a task of the task manager (TaskManager&lt;TaskTypes&gt;). A building's construction is its
/// upgrade from level 0.
/// </summary>
public enum TaskTypes
{
    NONE,
    UPGRADE,
    PRODUCTION,
    TRAINING,
    LEVELING_UP,
    HEALING,
    BUILDING_STATUE,
    PRECONFIGURE_STATUE,
    ACCEPT_STATUE,
    CONSTRUCTION,
    TRAINING_LOSS,
    JAISSON,
    __UNDEFINED__,
    ___COMPLETE_STUDIO_TASK___,
    ___COMPLETE_SCULPTURE_TASK___
}
