using UnityEngine;

namespace Reborn.TaskManaging
{
    /// <summary>
    /// What a kind of task does: its id (tasks keep it to find their properties again), the check
    /// before a task is made and the action when it completes.
    /// </summary>
    public abstract partial class TaskProperties<T> : MonoBehaviour where T : struct, System.IConvertible
    {
        public string id;

        public virtual bool CanCreateTask(AbstractEntity _target, int _level, out string _errorMsg)
        {
            _errorMsg = string.Empty;
            return true;
        }

        public virtual void DoTaskAction(Task<T> _task)
        {
        }
    }
}
