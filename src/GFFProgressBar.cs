using Reborn.TaskManaging;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Defines the <see cref="GFFProgressBar" />.
/// </summary>
public partial class GFFProgressBar : GFFUIFloat
{
    /// <summary>
    /// Defines the TaskSwitchHandler.
    /// </summary>
    /// <param name="_selectedTask">.</param>
    public delegate void TaskSwitchHandler(Task<TaskTypes> _selectedTask);

    /// <summary>
    /// Defines the TaskSwitchEventHandler.
    /// </summary>
    /// <param name="_source">.</param>
    public delegate void TaskSwitchEventHandler(AbstractEntity _source);

    /// <summary>
    /// Defines the OnTaskSwitch.
    /// </summary>
    public event TaskSwitchHandler OnTaskSwitch;

    /// <summary>
    /// The entitiesWithProgressBar.
    /// </summary>
    private static Dictionary<string, GFFProgressBar> entitiesWithProgressBar = new Dictionary<string, GFFProgressBar>();

    /// <summary>
    /// Defines the activeTasks.
    /// </summary>
    private List<Task<TaskTypes>> activeTasks;

    /// <summary>
    /// Defines the primaryTasks.
    /// </summary>
    private List<Task<TaskTypes>> primaryTasks;

    /// <summary>
    /// Defines the selectedTask.
    /// </summary>
    private Task<TaskTypes> selectedTask;

    /// <summary>
    /// Defines the secondaryTasks.
    /// </summary>
    private List<Task<TaskTypes>> secondaryTasks;

    /// <summary>
    /// Defines the isSingleTask.
    /// </summary>
    private bool isSingleTask;

    /// <summary>
    /// Defines the sourceId.
    /// </summary> 
    private string sourceId;

    /// <summary>
    /// Gets a value indicating whether secondaryIcon.
    /// </summary>
    private bool secondaryIcon
    {
        // True only when a second icon exists and is a different Image from the first, so a bar
        // sharing one Image for both slots never overwrites the primary icon with the secondary
        // one.
        get
        {
            return icon1 != icon2 && icon2 != null;
        }
    }

    /// <summary>
    /// The Awake.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Setup();
    }

    /// <summary>
    /// The Setup.
    /// </summary>
    private void Setup()
    {
        // Setup runs from Awake, InitBar and SetActiveTask, so it must stay idempotent; it only
        // looks up the Slider once.
        if (mySlider == null)
        {
            mySlider = GetComponent<Slider>();

            if (mySlider == null)
            {
                // Without a Slider the bar cannot show progress, so it hides itself instead of
                // failing later on mySlider.value.
                gameObject.SetActive(false);
                return;
            }
        }
    }

    /// <summary>
    /// The OnEnable.
    /// </summary>
    private void OnEnable()
    {
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete += HandleOnTaskComplete;
        }
        else
        {
            // With no task manager there is nothing to listen to, so the bar hides and clears its
            // source.
            gameObject.SetActive(false);
            Reset();
            return;
        }

        if (taskSwitchButton != null)
        {
            taskSwitchButton.OnClickEvent += SecondaryTaskIconClicked;
        }

        // Progress and remaining time refresh once per second rather than every frame.
        InvokeRepeating("ManualUpdate", 0f, 1f);
        // Manual tasks are treated like completed ones, so both events lead to TaskFinished.
        TaskManager<TaskTypes>.Instance.OnManualTask += HandleOnTaskComplete;
        TaskManager<TaskTypes>.Instance.OnTaskCancel += HandleOnTaskCancel;
    }

    /// <summary>
    /// The OnDisable.
    /// </summary>
    private void OnDisable()
    {
        if (TaskManager<TaskTypes>.Instance != null)
        {
            TaskManager<TaskTypes>.Instance.OnTaskComplete -= HandleOnTaskComplete;
            TaskManager<TaskTypes>.Instance.OnManualTask -= HandleOnTaskComplete;
            TaskManager<TaskTypes>.Instance.OnTaskCancel -= HandleOnTaskCancel;
        }

        if (taskSwitchButton != null)
        {
            taskSwitchButton.OnClickEvent -= SecondaryTaskIconClicked;
        }

        if (selectedTask != null)
        {
            // The selected task keeps a handler on this bar, so it is detached while disabled to
            // stop updates to a hidden bar.
            selectedTask.OnTaskChange -= OnTaskChanged;
        }

        CancelInvoke("ManualUpdate");
    }

    /// <summary>
    /// The OnDestroy.
    /// </summary>
    private void OnDestroy()
    {
        // Only floating bars are registered in the static map, so only they are removed here.
        if (!string.IsNullOrEmpty(sourceId) && floating)
        {
            entitiesWithProgressBar.Remove(source.GetId());
        }

        Unsuscribe();
    }

    /// <summary>
    /// The Unsuscribe.
    /// </summary>
    private void Unsuscribe()
    {
    }

    /// <summary>
    /// The Open.
    /// </summary>
    /// <param name="_target">The _target<see cref="Transform"/>.</param>
    public override void Open(Transform _target)
    {
        // A task that finished while the bar was closed is flushed before reopening, so the bar
        // does not show a done task.
        if (selectedTask != null && selectedTask.status == Status.COMPLETED)
        {
            TaskFinished(selectedTask);
        }

        base.Open(_target);
    }

    /// <summary>
    /// The InitBar.
    /// </summary>
    /// <param name="_source">The _source<see cref="AbstractEntity"/>.</param>
    /// <param name="_task">The _task<see cref="Task{TaskTypes}"/>.</param>
    public void InitBar(AbstractEntity _source, Task<TaskTypes> _task)
    {
        InitBar(_source, new List<Task<TaskTypes>>() { _task });
    }

    /// <summary>
    /// The InitBar.
    /// </summary>
    /// <param name="_source">The _source<see cref="AbstractEntity"/>.</param>
    /// <param name="_tasks">The _tasks<see cref="List{Task{TaskTypes}}"/>.</param>
    /// <param name="_secondaryTasks">The _secondaryTasks<see cref="List{Task{TaskTypes}}"/>.</param>
    public void InitBar(AbstractEntity _source, List<Task<TaskTypes>> _tasks, List<Task<TaskTypes>> _secondaryTasks = null)
    {
        source = _source;
        sourceId = source.GetId();
        Setup();
        primaryTasks = _tasks;
        secondaryTasks = _secondaryTasks;

        // An empty primary queue takes over a non-empty secondary queue; if both are empty the bar
        // resets and stays closed.
        if (primaryTasks == null || (primaryTasks != null && primaryTasks.Count == 0))
        {
            // In case primaryTasks is empty but not the secondary one, move it
            if (secondaryTasks != null && _secondaryTasks.Count > 0)
            {
                primaryTasks = _secondaryTasks;
                secondaryTasks = null;
            }
            else
            {
                Reset();
                return;
            }
        }

        // Null and empty secondary queues both mean a single queue: the second icon is hidden and
        // switching is disabled.
        isSingleTask = secondaryTasks == null || (secondaryTasks != null && secondaryTasks.Count == 0);

        if (icon2 != null)
        {
            icon2.transform.parent.gameObject.SetActive(!isSingleTask);
        }

        if (isSingleTask)
        {
            if (taskSwitchButton != null)
            {
                taskSwitchButton.interactable = false;
            }
        }
        else
        {
            if (taskSwitchButton != null)
            {
                taskSwitchButton.interactable = true;
            }

            if (secondaryIcon)
            {
                ConfigureTaskIcon(secondaryTasks, false);
            }
        }

        SetActiveTask(primaryTasks);

        // One bar per entity id is kept in the static map; a second bar for the same id is not
        // registered.
        if (floating && !entitiesWithProgressBar.ContainsKey(source.GetId()))
        {
            entitiesWithProgressBar.Add(source.GetId(), this);
        }

        Open(source.transform);
    }

    /// <summary>
    /// The ManualUpdate.
    /// </summary>
    private void ManualUpdate()
    {
        if (selectedTask != null && activeTasks != null)
        {
            ManualUpdate(selectedTask);
        }
    }

    /// <summary>
    /// The ManualUpdate.
    /// </summary>
    /// <param name="_task">The _task<see cref="Task{TaskTypes}"/>.</param>
    private void ManualUpdate(Task<TaskTypes> _task)
    {
        if (activeTasks != null)
        {
            mySlider.value = _task.GetProgress();
            textLabel.text = _task.GetAutoFormatedDate();
        }
    }

    /// <summary>
    /// The secondaryTaskIconClicked.
    /// </summary>
    /// <param name="_source">The _source<see cref="GameObject"/>.</param>
    private void SecondaryTaskIconClicked(GameObject _source)
    {
        // Listeners get the task selected before the switch, and they are told even when there is
        // only one queue.
        if (OnTaskSwitch != null)
        {
            OnTaskSwitch(selectedTask);
        }

        if (isSingleTask)
        {
            return;
        }

        // Switching toggles between the two queues; the one that stops being active moves to the
        // secondary icon.
        if (activeTasks != secondaryTasks && secondaryIcon)
        {
            SetActiveTask(secondaryTasks);
            ConfigureTaskIcon(primaryTasks, false);
            return;
        }

        SetActiveTask(primaryTasks);
        ConfigureTaskIcon(secondaryTasks, false);
    }

    /// <summary>
    /// The SetActiveTask.
    /// </summary>
    /// <param name="_tasks">The _tasks<see cref="List{Task{TaskTypes}}"/>.</param>
    private void SetActiveTask(List<Task<TaskTypes>> _tasks)
    {
        Setup();
        activeTasks = _tasks;

        if (selectedTask != null)
        {
            selectedTask.OnTaskChange -= OnTaskChanged;
        }

        // GetFirstTask sorts the list in place, so the order of primaryTasks or secondaryTasks
        // changes here.
        selectedTask = GetFirstTask(_tasks);
        // Only one task is listened to at a time; the previous one was unsubscribed above so no
        // handlers pile up.
        selectedTask.OnTaskChange += OnTaskChanged;
        ConfigureTaskIcon(_tasks, true);
    }

    /// <summary>
    /// The ConfigureTaskIcon.
    /// </summary>
    /// <param name="_tasks">The _tasks<see cref="List{Task{TaskTypes}}"/>.</param>
    /// <param name="_primary">The _primary<see cref="bool"/>.</param>
    private void ConfigureTaskIcon(List<Task<TaskTypes>> _tasks, bool _primary)
    {
        Task<TaskTypes> firstTask = GetFirstTask(_tasks);
        GFFTaskProperty taskProperties = (firstTask.GetTaskProperties() as GFFTaskProperty);

        if (_primary)
        {
            mySlider.value = firstTask.GetProgress();
            textLabel.text = firstTask.GetAutoFormatedDate();
            // The primary slot shows the shortest task's progress, time, icon and the queue size.
            icon1.sprite = taskProperties.icon;
            SetTasksQty(qty1, _tasks.Count);
        }
        else
        {
            if (secondaryIcon)
            {
                icon2.sprite = taskProperties.icon;
            }

            SetTasksQty(qty2, _tasks.Count);
        }
    }

    /// <summary>
    /// The HandleOnTaskComplete.
    /// </summary>
    /// <param name="_task">The _task<see cref="Task{TaskTypes}"/>.</param>
    private void HandleOnTaskComplete(Task<TaskTypes> _task)
    {
        TaskFinished(_task);
    }

    /// <summary>
    /// The HandleOnTaskCancel.
    /// </summary>
    /// <param name="_task">The _task<see cref="Task{TaskTypes}"/>.</param>
    private void HandleOnTaskCancel(Task<TaskTypes> _task)
    {
        TaskFinished(_task);
    }

    /// <summary>
    /// The HandleOnSelectedBuilding.
    /// </summary>
    /// <param name="_building">The _building<see cref="Building"/>.</param>
    private void HandleOnSelectedBuilding(Building _building)
    {
        if (activeTasks != null && source == _building)
        {
            Close();
        }
    }

    /// <summary>
    /// The HandleOnUnselectBuilding.
    /// </summary>
    /// <param name="_building">The _building<see cref="Building"/>.</param>
    private void HandleOnUnselectBuilding(Building _building)
    {
        if (activeTasks != null && source == _building)
        {
            InitBar(source, primaryTasks, secondaryTasks);
        }
    }

    /// <summary>
    /// The OnTaskChanged.
    /// </summary>
    /// <param name="_task">The _task<see cref="Task{TaskTypes}"/>.</param>
    private void OnTaskChanged(Task<TaskTypes> _task)
    {
        ManualUpdate(_task);
    }

    /// <summary>
    /// The TaskFinished.
    /// </summary>
    /// <param name="_task">The _task<see cref="Task{TaskTypes}"/>.</param>
    private void TaskFinished(Task<TaskTypes> _task)
    {
        // A finished or cancelled task is dropped from whichever queue holds it; tasks of other
        // buildings are not in either list and change nothing.
        if (primaryTasks != null && primaryTasks.Contains(_task))
        {
            primaryTasks.Remove(_task);
        }

        if (secondaryTasks != null && secondaryTasks.Contains(_task))
        {
            secondaryTasks.Remove(_task);
        }

        // When the primary queue empties, the secondary queue becomes the only queue; when both
        // are empty the bar unregisters and resets.
        if (primaryTasks.Count == 0)
        {
            if (secondaryTasks != null && secondaryTasks.Count > 0)
            {
                InitBar(source, secondaryTasks);
            }
            else
            {
                if (entitiesWithProgressBar != null && !string.IsNullOrEmpty(sourceId) && entitiesWithProgressBar.ContainsKey(sourceId))
                {
                    entitiesWithProgressBar.Remove(sourceId);
                }
                Reset();
            }
        }

        // With one queue left, the bar is rebuilt so the switch button and the second icon are
        // turned off.
        if ((secondaryTasks != null && secondaryTasks.Count == 0) || secondaryTasks == null)
        { 
            if (primaryTasks != null && primaryTasks.Count != 0)
            {
                InitBar(source, primaryTasks);
            }
        }
        else if (primaryTasks != null && primaryTasks.Count != 0)
        {
            InitBar(source, primaryTasks, secondaryTasks);
        }
    }

    /// <summary>
    /// The Reset.
    /// </summary>
    public void Reset()
    {
        source = null;
        sourceId = null;
        selectedTask = null;
        Unsuscribe();
        Close();
    }

    /// <summary>
    /// The HasAnActiveTask.
    /// </summary>
    /// <returns>The <see cref="bool"/>.</returns>
    public bool HasAnActiveTask()
    {
        return selectedTask != null && selectedTask.status == Status.PROGRESS;
    }

    /// <summary>
    /// The EntityHasAProgressBar.
    /// </summary>
    /// <param name="_entity">The _entity<see cref="AbstractEntity"/>.</param>
    /// <returns>The <see cref="GFFProgressBar"/>.</returns>
    public static GFFProgressBar EntityHasAProgressBar(AbstractEntity _entity)
    {
        GFFProgressBar value = null;
        entitiesWithProgressBar.TryGetValue(_entity.GetId(), out value);
        return value;
    }

    /// <summary>
    /// The Close.
    /// </summary>
    public override void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The GetSelectedTask.
    /// </summary>
    /// <returns>The <see cref="Task{TaskTypes}"/>.</returns>
    public Task<TaskTypes> GetSelectedTask()
    {
        return selectedTask;
    }

    /// <summary>
    /// The SetTasksQty.
    /// </summary>
    /// <param name="_text">The _text<see cref="Text"/>.</param>
    /// <param name="_qty">The _qty<see cref="int"/>.</param>
    private void SetTasksQty(Text _text, int _qty)
    {
        if (_text != null)
        {
            // A count is shown only for more than one task, for example "x3"; for 0 or 1 the label
            // is hidden.
            if (_qty > 1)
            {
                _text.gameObject.SetActive(true);
                _text.text = "x" + _qty.ToString();
                return;
            }

            _text.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The GetFirstTask.
    /// </summary>
    /// <param name="_tasks">The _tasks<see cref="List{Task{TaskTypes}}"/>.</param>
    /// <returns>The <see cref="Task{TaskTypes}"/>.</returns>
    private Task<TaskTypes> GetFirstTask(List<Task<TaskTypes>> _tasks)
    {
        // Tasks are sorted by ascending length so the shortest one is shown. The difference is
        // cast to int, so lengths far apart can overflow the comparison.
        _tasks.Sort((Task<TaskTypes> x, Task<TaskTypes> y) => (int)(x.GetLength() - y.GetLength()));
        // The list must not be empty, or this throws.
        return _tasks[0];
    }
}
