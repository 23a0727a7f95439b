using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Reborn.TaskManaging
{
    /// <summary>
    /// Manages Tasks
    /// </summary>
    public partial class TaskManager<T> : MonoBehaviour where T : struct, IConvertible
    {
        public event TaskEventHandler OnTaskComplete;
        public event TaskEventHandler OnTaskQuickComplete;
        public event TaskEventHandler OnTaskCancel;
        public event TaskEventHandler OnTaskAdded;
        public event TaskEventHandler OnManualTask;
        public static TaskManager<T> Instance { get; private set; }

        /// <summary>
        /// Monobehaviour code
        /// </summary>
        #region MonobehaviourMethods
        protected virtual void Awake()
        {
            // Cheat mode can only stay on in a development build. In other builds it is forced off
            // here before any task is created.
            if (!Debug.isDebugBuild)
                cheatMode = false;
            // The newest instance replaces any earlier one; there is no check for an existing
            // instance.
            Instance = this;
            elapsedTime = 0f;
        }

        private void Update()
        {
            // Accumulates the elapsed time
            elapsedTime += Time.deltaTime * Time.timeScale;

            // Evaluate tasks every interval
            if (elapsedTime >= evaluateInterval)
            {
                // The counter resets to zero rather than subtracting the interval, so any
                // overshoot is dropped. With an interval of 1 and a frame ending at 1.2, the next
                // evaluation still needs a full second.
                elapsedTime = 0f;

                _EvaluateTasks();
            }
        }

        protected virtual void OnDestroy()
        {
            // Clearing the event fields drops every subscriber, so listeners never keep a
            // destroyed manager reachable.
            Instance = null;
            OnTaskAdded = null;
            OnTaskCancel = null;
            OnTaskComplete = null;
            OnManualTask = null;
            OnTaskQuickComplete = null;
        }


        #endregion


        /// <summary>
        /// Loads the task manager data and links its active tasks to the game entities
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="_gameEntities"></param>
        public TaskManagerData<T> Load(TaskManagerData<T> _data, Dictionary<string, AbstractEntity> _gameEntities)
        {
            taskManagerData = _data;

            // Loads Task Properties from the 'pathTaskProperties' Folder in the Resources folder
            LoadTaskPropertiesCollection();

            // ids of the tasks to remove
            List<string> notOkIdsToRemove = new List<string>();

            foreach (KeyValuePair<string, Task<T>> pair in taskManagerData.activeTasks)
            {
                string _keyTarget = pair.Value.targetId;
                string _keySource = pair.Value.sourceId;
                string _propertyId = pair.Value.propertyId;

                // according to the task's target/source ids, find the linked entities in our game data
                // if there's no linked entity with its id, its task should be removed
                AbstractEntity target;
                if (!_gameEntities.ContainsKey(_keyTarget))
                {
                    // Removals are collected and applied after the loop, because removing from
                    // activeTasks while enumerating it would throw.
                    notOkIdsToRemove.Add(pair.Key);

                    // next task
                    continue;
                }

                target = _gameEntities[_keyTarget];

                // source is not mandatory -> so no need to remove the task from the active ones if none found
                AbstractEntity source = null;
                // A null or empty source id means the task has no source. A source id that is set
                // but matches no entity still drops the task.
                if (!string.IsNullOrEmpty(_keySource))
                {
                    if (!_gameEntities.ContainsKey(_keySource))
                    {
                        notOkIdsToRemove.Add(pair.Key);

                        // next task
                        continue;
                    }

                    source = _gameEntities[_keySource];
                }

                string error = null;
                if (!IsTaskIntegrityOK(source, target, pair.Value, out error))
                {
                    notOkIdsToRemove.Add(pair.Key);

                    // next task
                    continue;
                }

                // Searches the Task Properties (if there is one) in the Resources/TaskProperties folder by its ID.                
                TaskProperties<T> properties = null;
                if (!string.IsNullOrEmpty(_propertyId))
                {
                    // The indexer throws KeyNotFoundException if the id is not in the loaded
                    // collection, for example when pathTaskProperties is empty and nothing was
                    // loaded.
                    properties = taskPropertiesCollection[_propertyId];
                }

                // Initializes the Task
                pair.Value.Initialize(target, source, properties);
            }

            // Removes all impossible/not-found Tasks (i.e. tasks with unknown id of the target or the source)
            foreach (string id in notOkIdsToRemove)
                taskManagerData.RemoveActiveTask(id);

            return taskManagerData;
        }

        /// <summary>
        /// Returns if a task integrity is correct : each time a source or target is missing and that it's needed
        /// for the task to be running, we have to erase the task data
        /// returns true if ok
        /// </summary>
        public virtual bool IsTaskIntegrityOK(AbstractEntity source, AbstractEntity target, Task<T> task, out string error)
        {
            error = null;
            return true;
        }

        private void LoadTaskPropertiesCollection()
        {
            // Loads only if needed
            if (taskPropertiesCollection == null || taskPropertiesCollection.Count == 0)
            {
                // Quit the method if the task property folder was not set
                if (string.IsNullOrEmpty(pathTaskProperties))
                    return;

                // Loads all task properities located in the pathTaskProperties
                TaskProperties<T>[] props = Resources.LoadAll<TaskProperties<T>>(pathTaskProperties);

                // Trys to insert every fetched task property in the task properties collection (using Task's ID for doing it).
                foreach (TaskProperties<T> tp in props)
                {
                    // Properties are keyed by GetId(). When two assets share an id, the one loaded
                    // later replaces the earlier one without an error.
                    taskPropertiesCollection[tp.GetId()] = tp;
                }
            }
        }

        public void ResetTaskManager()
        {
            taskToProcess.Clear();
            // This clears the cached properties, so the next Load reads them from Resources again.
            // Active tasks are left untouched.
            taskPropertiesCollection.Clear();
        }

        public void ClearSubscriptions()
        {
            OnTaskComplete = null;
            OnTaskQuickComplete = null;
            OnTaskCancel = null;
            OnTaskAdded = null;
            OnManualTask = null;
        }

        /// <summary>
        /// Goes through all active tasks in the task manager and checks their progress.
        /// 
        /// if the task is ready to be completed, the task status changes :
        ///     - if the task has autocomplete, the task is completed
        ///     - otherwise, the tasks waits for a manual confirmation, and an event is triggered
        ///     
        /// else : the task is ready to be processed
        /// -> the task process goes through the taskToProcess list to choose which process has to be applied to the task
        /// depending on the new status of the task.
        /// </summary>
        public void _EvaluateTasks()
        {
            // Clears old info
            taskToProcess.Clear();

            // Gets all current tasks
            Dictionary<string, Task<T>>.ValueCollection tasksActive = GetAllActiveTasks().Values;
            int size = tasksActive.Count;

            for (int index = 0; index < size; index++)
            {
                // Gets current task
                Task<T> task = tasksActive.ElementAt(index);

                // Checks if the task is not null
                if (task == null)
                {
                    // A null entry ends the whole evaluation, not only this task: tasks after it
                    // are not checked and nothing gathered so far is processed this tick.
                    return;
                }
                // Check if the task has an automatic completion or if a manual confirmation is needed.
                if (task.autoComplete)
                {
                    // The completion is automatic:
                    if (task.GetProgress() >= 1f)
                        task.ChangeStatus(Status.COMPLETED, false);
                }
                else
                {
                    // The completion is manual:
                    if (task.GetProgress() >= 1f && task.status == Status.PROGRESS)
                    {
                        task.ChangeStatus(Status.WAITING_MANUAL_COMPLETE, false);

                        // Triggers the event for manual complete
                        if (OnManualTask != null)
                            OnManualTask(task);
                    }
                }

                // Continues the evaluation only if the task status is correct for advancing.
                if (task.status == Status.PROGRESS || task.status == Status.PAUSED || task.status == Status.FREEZED || task.status == Status.WAITING_MANUAL_COMPLETE)
                    continue;
                
                // Add to the tasks to process list
                taskToProcess.Add(task.GetId());
            }

            // Processes the gathered tasks
            IEnumerator<string> itc = taskToProcess.GetEnumerator();
            // Removal from the active dictionary happens only here, after the scan is finished, so
            // the scan never modifies the collection it walks. Each key was gathered this tick, so
            // the lookup below finds it unless an event handler removed it first.
            while (itc.MoveNext())
            {
                string key = itc.Current;
                Task<T> task = GetAllActiveTasks()[key];
                TaskProperties<T> properties = task.GetTaskProperties();

                Status taskStatus = task.status;

                // Quickly completes the task
                if (taskStatus == Status.QUICK_COMPLETED)
                    QuickCompleteTask(key, task, properties);
                else if (taskStatus == Status.CANCELLED)
                    CancelTask(key, task, properties);
                else if (taskStatus == Status.COMPLETED)
                    CompleteTask(key, task, properties);
            }
        }

        /// <summary>
        /// Creates a task.
        /// </summary>
        /// <param name="_target">Creation target.</param>
        /// <param name="_time">Task Time.</param>
        /// <param name="_type">Task Type.</param>
        /// <param name="_autoComplete">Task AutoComplete.</param>
        /// <param name="_taskProperties">Task Properties.</param>
        /// <param name="_pauseOtherTasks">Pause Other Tasks.</param>
        /// <param name="_source">Task Source.</param>
        public Task<T> CreateTask(AbstractEntity _target, double _time, T _type, bool _autoComplete = true,
            TaskProperties<T> _taskProperties = null, bool _pauseOtherTasks = false, AbstractEntity _source = null)
        {
            if (cheatMode)
            {
                // In cheat mode every new task takes a fixed duration of 2, whatever duration was
                // asked for.
                _time = 2;
            }
            // Verifications
            List<Task<T>> tasks = GetActiveTasks(_target, Status.PROGRESS);
            int numTasks = tasks.Count;
            // Only PROGRESS tasks count against the limit, so paused, frozen or waiting tasks on
            // the same target never block a new one.
            int maxActiveTasks = _target.GetMaxActivesTasks();

            // Adding
            if (numTasks < maxActiveTasks)
            {
                Task<T> task = new Task<T>(_target, _time, _type, _autoComplete, _taskProperties, _source);

                // Save on active list
                GetAllActiveTasks().Add(task.GetId(), task);

                // Put the previous task on pause if there is any active task
                if (numTasks > 0)
                {
                    tasks = GetActiveTasks(_target);
                    tasks.Remove(task);
                    numTasks = tasks.Count;

                    if (_pauseOtherTasks)
                        tasks[numTasks - 1].ChangeStatus(Status.PAUSED, true);
                }

                // Callbacks
                if (OnTaskAdded != null)
                    OnTaskAdded(task);

                return task;
            }

            // Task not added
            return null;
        }

        // ====================================================================================================================

        /// <summary>
        /// Remove a Task from the TaskManager active tasks collection.
        /// </summary>
        private void RemoveActiveTask(string _keyTask)
        {
            GetAllActiveTasks().Remove(_keyTask);
        }

        /// <summary>
        /// Actives the next task. Used when a task was removed or quick complete.
        /// </summary>
        /// <param name="_target">Task Target.</param>
        private void ActiveNextTask(AbstractEntity _target)
        {
            // Verications
            if (_target == null)
                return;

            // Active the next task
            if (GetActiveTasks(_target, Status.PAUSED).Count > 0)
            {
                // The task taken as "next" is whichever paused task of the target comes first in
                // dictionary order; FREEZED or WAITING_MANUAL_COMPLETE tasks keep their status.
                Task<T> task = GetActiveTasks(_target, Status.PAUSED)[0];
                task.ChangeStatus(Status.PROGRESS, false);
            }
        }

        private void QuickCompleteTask(string _key, Task<T> _task, TaskProperties<T> _properties)
        {
            _task.SetProgress(1.0f);

            // Remove from active list
            RemoveActiveTask(_key);

            // The task is already out of the active dictionary here, so GetActiveTasks returns
            // only the remaining ones. The next task starts before the task's action runs and
            // before listeners are told.
            ActiveNextTask(_task.GetTarget());

            if (_properties != null)
                _properties.DoTaskAction(_task);

            if (OnTaskQuickComplete != null)
                OnTaskQuickComplete(_task);

            // A quick completion raises both events, first the quick one and then the normal
            // completion, so completion listeners also see quick completions.
            if (OnTaskComplete != null)
                OnTaskComplete(_task);
        }

        private void CancelTask(string _key, Task<T> _task, TaskProperties<T> _properties)
        {
            // Remove from active list
            RemoveActiveTask(_key);

            ActiveNextTask(_task.GetTarget());

            if (OnTaskCancel != null)
                OnTaskCancel(_task);
        }

        /// <summary>
        /// Completes the task.
        /// </summary>
        /// <param name="_key">Key.</param>
        private void CompleteTask(string _key, Task<T> _task, TaskProperties<T> _properties)
        {
            // Remove from active list
            RemoveActiveTask(_key);

            ActiveNextTask(_task.GetTarget());

            if (_properties != null)
                _properties.DoTaskAction(_task);

            if (OnTaskComplete != null)
                OnTaskComplete(_task);
        }

        // ====================================================================================================================

        /// <summary>
        /// Pauses All Tasks (From Tasks Search).
        /// </summary>
        public void PauseAllTasks()
        {
            Dictionary<string, Task<T>> tasks = GetAllActiveTasks();
            foreach (string key in tasks.Keys)
            {

                if (tasks[key].status == Status.PROGRESS)
                    tasks[key].ChangeStatus(Status.PAUSED, false);
            }
        }

        /// <summary>
        /// Resume All Tasks (From Tasks Search).
        /// </summary>
        public void UnpauseAllTasks()
        {
            Dictionary<string, Task<T>> tasks = GetAllActiveTasks();
            foreach (string key in tasks.Keys)
            {
                // Only PAUSED tasks resume, including tasks that CreateTask paused on purpose.
                if (tasks[key].status == Status.PAUSED)
                    tasks[key].ChangeStatus(Status.PROGRESS, false);
            }
        }

        /// <summary>
        /// Gets the task by identifier.
        /// </summary>
        /// <returns>The task by identifier.</returns>
        /// <param name="_taskId">Task identifier.</param>
        public Task<T> GetTask(string _taskId)
        {
            Dictionary<string, Task<T>> tasks = GetAllActiveTasks();
            if (tasks.ContainsKey(_taskId))
            {
                return tasks[_taskId];
            }
            return null;
        }

        /// <summary>
        /// Gets all active tasks.
        /// </summary>
        /// <returns>The all active tasks.</returns>
        public Dictionary<string, Task<T>> GetAllActiveTasks()
        {
            return taskManagerData.activeTasks;
        }

        /// <summary>
        /// Gets all completed tasks.
        /// </summary>
        public Dictionary<string, Task<T>> GetCompletedTasks()
        {
            return taskManagerData.completedTasks;
        }

        /// <summary>
        /// Gets a task result by target
        /// </summary>
        public List<Task<T>> GetActiveTasks(AbstractEntity _target)
        {
            // Results
            List<Task<T>> results = new List<Task<T>>();

            // Generates a list of tasks from the dictionary (given a target).
            foreach (Task<T> data in GetAllActiveTasks().Values)
            {
                // _target is not checked for null, so a null target throws here, unlike the
                // overloads that take a status or a type.
                if (data.GetTarget() != null && data.GetTarget().GetId() == _target.GetId())
                {
                    if (data.status == Status.PROGRESS || data.status == Status.PAUSED || data.status == Status.FREEZED || data.status == Status.WAITING_MANUAL_COMPLETE)
                        results.Add(data);
                }
            }

            return results;
        }

        /// <summary>
        /// Gets a task result by type
        /// </summary>
        public List<Task<T>> GetActiveTasks(T _type)
        {
            // Results
            List<Task<T>> results = new List<Task<T>>();

            // Generates a list of tasks from the dictionary (given a type).
            foreach (Task<T> data in GetAllActiveTasks().Values)
            {
                // Tasks match on type alone, whatever their status, so the result can include
                // tasks in any end state that have not been processed yet.
                if (data.type.Equals(_type))
                    results.Add(data);
            }

            return results;
        }

        /// <summary>
        /// Gets the active tasks.
        /// </summary>
        /// <returns>The active tasks.</returns>
        /// <param name="_target">Task Target</param>
        /// <param name="_status">Task status</param>
        public List<Task<T>> GetActiveTasks(AbstractEntity _target, Status _status)
        {
            // Results
            List<Task<T>> results = new List<Task<T>>();

            // Generates a list of tasks from the dictionary (given a target and status).
            foreach (Task<T> data in GetAllActiveTasks().Values)
            {
                if (data == null || _target == null || data.GetTarget() == null)
                    continue;

                if (data.GetTarget().GetId() == _target.GetId() && data.status == _status)
                    results.Add(data);
            }

            return results;
        }

        /// <summary>
        /// Gets a task result by target and type
        /// </summary>
        public List<Task<T>> GetActiveTasks(AbstractEntity _target, T _type)
        {
            // Results
            List<Task<T>> results = new List<Task<T>>();

            // Generates a list of tasks from the dictionary (given a target and type).
            foreach (Task<T> data in GetAllActiveTasks().Values)
            {
                if (data == null || _target == null || data.GetTarget() == null)
                    continue;

                if (data.GetTarget().GetId() == _target.GetId() && data.type.Equals(_type))
                {
                    if (data.status == Status.PROGRESS || data.status == Status.PAUSED || data.status == Status.FREEZED || data.status == Status.WAITING_MANUAL_COMPLETE)
                        results.Add(data);
                }
            }

            return results;
        }

        /// <summary>
        /// Returns the first task of the given type
        /// </summary>
        /// <param name="_target"></param>
        /// <param name="_type"></param>
        public Task<T> GetFirstActiveTask(AbstractEntity _target, T _type)
        {
            return GetFirstActiveTaskImpl(_target, _type);
        }

        /// <summary>
        /// Implementation of the task search algorithm.
        /// </summary>
        /// <param name="_target">Target.</param>
        /// <param name="_type">Type.</param>
        protected Task<T> GetFirstActiveTaskImpl(AbstractEntity _target, T _type)
        {
            // Checks if target is null
            if (_target == null)
                return null;

            // Searches the tasks of the dictionary (given a target and type).
            foreach (Task<T> data in GetAllActiveTasks().Values)
            {
                if (data.GetTarget() != null && data.GetTarget().GetId() == _target.GetId() && data.type.Equals(_type))
                {
                    // Returns the first match in dictionary order. When several tasks share a
                    // target and type, which one comes back depends on the order they were added
                    // and removed.
                    if (data.status == Status.PROGRESS || data.status == Status.PAUSED || data.status == Status.FREEZED || data.status == Status.WAITING_MANUAL_COMPLETE)
                        return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true if the given entity (target) has at least one task of the given task type
        /// </summary>
        public bool HasTaskType(AbstractEntity _target, T _taskType)
        {
            return GetFirstActiveTask(_target, _taskType) != null;
        }

        /// <summary>
        /// Result if the task of given type has more progress than the specified.
        /// </summary>
        public bool IsFirstActiveTaskProgressGreaterOrEqualThan(AbstractEntity _target, T _type, float _progress)
        {
            Task<T> task = GetFirstActiveTaskImpl(_target, _type);
            return task != null && task.GetProgress() >= _progress;
        }

        /// <summary>
        /// Gets a task result by source
        /// </summary>
        public List<Task<T>> GetActiveTasksFromSource(AbstractEntity _source)
        {
            // Results
            List<Task<T>> results = new List<Task<T>>();

            // Generates a list of tasks from the dictionary (given a source).
            foreach (Task<T> task in GetAllActiveTasks().Values)
            {
                if (task.GetSource() == null)
                    continue;

                // _source is not checked for null; a null source throws once a task with a source
                // is reached.
                if (task.GetSource().GetId() == _source.GetId())
                {
                    if (task.status == Status.PROGRESS 
                        || task.status == Status.PAUSED 
                        || task.status == Status.FREEZED 
                        || task.status == Status.WAITING_MANUAL_COMPLETE)
                        results.Add(task);
                }
            }

            return results;
        }

        /// <summary>
        /// Gets a task result by source and type
        /// </summary>
        public List<Task<T>> GetActiveTasksFromSource(AbstractEntity _source, T _type)
        {
            return GetActiveTasksFromSourceImpl(_source, _type);
        }
        public int CountActiveTasksFromSource(AbstractEntity _source, T _type)
        {
            return GetActiveTasksFromSourceImpl(_source, _type).Count;
        }
        protected List<Task<T>> GetActiveTasksFromSourceImpl(AbstractEntity _source, T _type)
        {
            // Results
            List<Task<T>> results = new List<Task<T>>();

            // Generates a list of tasks from the dictionary (given a source and type).
            foreach (Task<T> task in GetAllActiveTasks().Values)
            {
                if (task.GetSource() == null)
                    continue;

                if (task.GetSource().GetId() == _source.GetId() && task.type.Equals(_type))
                {
                    if (task.status == Status.PROGRESS 
                        || task.status == Status.PAUSED 
                        || task.status == Status.FREEZED 
                        || task.status == Status.WAITING_MANUAL_COMPLETE)
                        results.Add(task);
                }
            }

            return results;
        }

        public List<AbstractEntity> GetAllTargets()
        {
            List<AbstractEntity> allTargets = new List<AbstractEntity>();

            foreach (var task in GetAllActiveTasks().Values)
            {
                // Contains compares references, so two distinct objects with the same id both
                // appear in the result.
                if (task.GetTarget() != null && !allTargets.Contains(task.GetTarget()))
                {
                    allTargets.Add(task.GetTarget());
                }
            }

            return allTargets;
        }
    }
}
