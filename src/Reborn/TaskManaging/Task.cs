/*
 * Tracks timed tasks whose progress comes from server time. Each task stores a start date and a
 * length, and GetProgress divides the elapsed server seconds by that length, caching the fraction
 * in progress. Paused or frozen tasks return the cached fraction instead, and resuming from PAUSED
 * moves the start back so the fraction carries on from where it stopped. Status changes can
 * trigger TaskManager<T>.Instance._EvaluateTasks, while progress and length edits raise
 * OnTaskChange. Static helpers turn remaining seconds into display strings, and TaskManagerData
 * keeps active and completed tasks in string-keyed dictionaries.
 */
using System;
using System.Collections.Generic;
using Reborn;
using Reborn.TaskManaging;
using UnityEngine;

namespace Reborn.TaskManaging {
    public partial class Task<T> where T : struct, IConvertible {
        public string id;
        public double lengthInSeconds;
        public DateTime creationDate;
        public DateTime startDate;
        public Status status;
        public string targetId;
        public string sourceId;
        public string propertyId;
        public double progress;
        public bool autoComplete;
        public T type;

        /// <summary>
        /// Only SetProgress and ChangeLength raise this, so status changes reach listeners only
        /// through task evaluation.
        /// </summary>
        public event Action<Task<T>> OnTaskChange;

        public Task() {
        }

        public Task(AbstractEntity _target, double _time, T _type, bool _autoComplete = true, TaskProperties<T> _taskProperties = null, AbstractEntity _source = null) {
            lengthInSeconds = _time;
            startDate = DateTime.MinValue;
            autoComplete = _autoComplete;
            // Start is the current server time, and creationDate copies it, so a new task is
            // created and started at the same instant.
            SetStartDate(0d);
            creationDate = startDate;
            id = Guid.NewGuid().ToString();
            // Initialize calls GetId on the target, so a null target throws here.
            Initialize(_target, _source, _taskProperties);
            type = _type;
            progress = 0d;
            status = Status.PROGRESS;
        }

        /// <summary>
        /// Keeps both the object references and their ids. A null source or properties leaves
        /// sourceId or propertyId unchanged.
        /// </summary>
        public void Initialize(AbstractEntity _target, AbstractEntity _source, TaskProperties<T> _taskProperties = null) {
            target = _target;
            source = _source;
            taskProperties = _taskProperties;
            targetId = _target.GetId();
            if (source != null) {
                sourceId = source.GetId();
            }
            if (taskProperties != null) {
                propertyId = taskProperties.GetId();
            }
        }

        public string GetId() {
            return id;
        }

        /// <summary>
        /// Gives -1 unless the task is completed. Otherwise it gives the seconds since the end
        /// date, so an end at 10:00:00 read at 10:00:05 gives 5.
        /// </summary>
        public float GetOverflowSeconds() {
            float overflow = -1f;
            if (status == Status.COMPLETED || status == Status.QUICK_COMPLETED) {
                DateTime endDate = GetUtcEndDate();
                overflow = (float)(TimeManager.Instance.GetServerTime() - endDate).TotalSeconds;
            }
            return overflow;
        }

        public float GetLength() {
            return (float)(GetUtcEndDate() - GetUtcStartDate()).TotalSeconds;
        }

        /// <summary>
        /// The fraction is written back to progress, and ChangeStatus relies on that when resuming.
        /// For example, a 100 s task started 30 s ago gives 0.3, and clamping holds it at 1 once
        /// past the end. A start date in the future resets the start to now, sets the status to
        /// PROGRESS and returns 0.
        /// </summary>
        public float GetProgress() {
            if (status == Status.PAUSED || status == Status.FREEZED) {
                return (float)progress;
            }
            DateTime start = GetUtcStartDate();
            DateTime end = GetUtcEndDate();
            DateTime now = TimeManager.Instance.GetServerTime();
            TimeSpan length = end - start;
            TimeSpan elapsed = now - start;
            if (elapsed.TotalSeconds < 0d) {
                startDate = TimeManager.Instance.GetServerTime();
                progress = 0d;
                status = Status.PROGRESS;
                return 0f;
            }
            progress = elapsed.TotalSeconds / length.TotalSeconds;
            progress = Mathf.Clamp01((float)progress);
            return (float)progress;
        }

        public void ChangeStatus(Status _newStatus, bool _evaluateNow = true) {
            if (status == Status.PAUSED && _newStatus == Status.PROGRESS) {
                // Moves the start back by the part already done, so 0.4 of a 100 s task sets the
                // start 40 s ago and GetProgress resumes at 0.4. Other transitions, such as from
                // FREEZED, leave the start as it is.
                SetStartDate(-lengthInSeconds * progress);
            }
            status = _newStatus;
            if (_evaluateNow) {
                TaskManager<T>.Instance._EvaluateTasks();
            }
        }

        /// <summary>
        /// The value is not clamped. Moving the start back means GetProgress gives the same
        /// fraction afterwards, so 0.5 of 60 s puts the start 30 s in the past.
        /// </summary>
        public void SetProgress(float _newProgress) {
            progress = _newProgress;
            SetStartDate(-lengthInSeconds * progress);
            if (OnTaskChange != null) {
                OnTaskChange(this);
            }
        }

        /// <summary>
        /// The start stays fixed, so the end moves and the progress is recalculated. A task started
        /// 30 s ago that grows from 60 s to 120 s drops from 0.5 to 0.25.
        /// </summary>
        public void ChangeLength(float _newLength) {
            lengthInSeconds = _newLength;
            if (OnTaskChange != null) {
                OnTaskChange(this);
            }
        }

        public AbstractEntity GetTarget() {
            return target;
        }

        public AbstractEntity GetSource() {
            return source;
        }

        public TaskProperties<T> GetTaskProperties() {
            return taskProperties;
        }

        public DateTime GetUtcStartDate() {
            return startDate;
        }

        public DateTime GetUtcCreationDate() {
            return creationDate;
        }

        public DateTime GetLocalStartDate() {
            return GetUtcStartDate().ToLocalTime();
        }

        public DateTime GetUtcEndDate() {
            return GetUtcStartDate().AddSeconds(lengthInSeconds);
        }

        public DateTime GetLocalEndDate() {
            return GetLocalStartDate().AddSeconds(lengthInSeconds);
        }

        public int GetRemainingSeconds() {
            return (int)GetRemainingTime();
        }

        /// <summary>
        /// One second is added, so a 60 s task at 0.5 gives 31 and a finished task gives 1 rather
        /// than 0.
        /// </summary>
        public double GetRemainingTime() {
            return (1f - GetProgress()) * lengthInSeconds + 1d;
        }

        public double GetTimeInSecondsFromCreation() {
            return (TimeManager.Instance.GetServerTime() - creationDate).TotalSeconds;
        }

        /// <summary>
        /// A negative offset puts the start in the past, and that is how ChangeStatus and
        /// SetProgress carry progress over.
        /// </summary>
        private void SetStartDate(double _offsetInSeconds = 0d) {
            startDate = TimeManager.Instance.GetServerTime().AddSeconds(_offsetInSeconds);
        }

        public string GetAutoFormatedDate(float _addedTime = 0f) {
            if (status == Status.WAITING_MANUAL_COMPLETE) {
                return "100%";
            }
            return GetFormatedDate(_addedTime + GetRemainingSeconds());
        }

        public string GetSpecialAutoFormatedTime(float _addedTime = 0f) {
            return GetSpecialFormatedTime(_addedTime + GetRemainingSeconds());
        }

        /// <summary>
        /// Shows the two largest nonzero units, for example 3725 s gives "1h2m", 90 s gives
        /// "1m30s", 120 s gives "2m" and 45 s gives "45s".
        /// </summary>
        public static string GetFormatedDate(float _seconds) {
            TimeSpan time = TimeSpan.FromSeconds(_seconds);
            string formatted = string.Empty;
            if (time.Days > 0) {
                formatted = string.Format("{0:D1}d{1:D1}h", time.Days, time.Hours);
            } else if (time.Hours > 0) {
                formatted = string.Format("{0:D1}h{1:D1}m", time.Hours, time.Minutes);
            } else if (time.Minutes > 0) {
                if (time.Seconds > 0) {
                    formatted = string.Format("{0:D1}m{1:D1}s", time.Minutes, time.Seconds);
                } else {
                    formatted = string.Format("{0:D1}m", time.Minutes);
                }
            } else if (time.Minutes == 0) {
                formatted = string.Format("{0:D1}s", time.Seconds);
            }
            return formatted;
        }

        /// <summary>
        /// Pads each unit to two digits and adds a day prefix only when there are days, so 90061 s
        /// gives "1d 01h 01m 01s" and 75 s gives "00h 01m 15s".
        /// </summary>
        public static string GetSpecialFormatedTime(float _seconds) {
            TimeSpan time = TimeSpan.FromSeconds(_seconds);
            string formatted = string.Empty;
            int days = time.Days;
            int hours = time.Hours;
            if (days > 0) {
                formatted = days + "d ";
            }
            if (hours < 10) {
                formatted += "0";
            }
            formatted = formatted + hours + "h ";
            if (time.Minutes < 10) {
                formatted += "0";
            }
            formatted = formatted + time.Minutes + "m ";
            if (time.Seconds < 10) {
                formatted += "0";
            }
            formatted = formatted + time.Seconds + "s";
            return formatted;
        }

        public override string ToString() {
            string targetText = null;
            if (GetTarget() != null) {
                targetText = GetTarget().GetId();
            }
            // GetProgress here can change startDate, progress and status, as it does anywhere
            // else.
            return string.Format("[Task] ID:{0} Type:{1} StartDate:{2} EndDate:{3} Progress:{4} Target:{5}", GetId(), type, GetUtcStartDate(), GetUtcEndDate(), GetProgress(), targetText);
        }
    }
}

namespace Reborn.TaskManaging {
    /// <summary>
    /// Both dictionaries must be assigned before these methods run, because none of them checks for
    /// null. Removing a missing key does nothing.
    /// </summary>
    public class TaskManagerData<T> where T : struct, IConvertible {
        public Dictionary<string, Task<T>> activeTasks;
        public Dictionary<string, Task<T>> completedTasks;

        public void RemoveActiveTask(string _taskKey) {
            activeTasks.Remove(_taskKey);
        }

        public void ClearActiveTasks() {
            activeTasks.Clear();
        }

        public void ClearCompletedTasks() {
            completedTasks.Clear();
        }
    }
}
