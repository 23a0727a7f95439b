using System;
using System.Collections.Generic;
using UnityEngine;

namespace Reborn.TaskManaging
{
    /// <summary>
    /// TaskManager's settings (set on its prefab) and the state it keeps: the loaded data, the
    /// task properties read from Resources, and the tasks picked for processing.
    /// </summary>
    public partial class TaskManager<T> : MonoBehaviour where T : struct, IConvertible
    {
        public delegate void TaskEventHandler(Task<T> _task);

        /// <summary>Resources folder holding the task properties.</summary>
        public string pathTaskProperties;
        /// <summary>Seconds between two evaluations of the tasks.</summary>
        public float evaluateInterval = 1f;
        /// <summary>Development builds only: every new task takes two seconds.</summary>
        public bool cheatMode;

        private float elapsedTime;
        private TaskManagerData<T> taskManagerData;
        private readonly Dictionary<string, TaskProperties<T>> taskPropertiesCollection = new Dictionary<string, TaskProperties<T>>();
        private readonly List<string> taskToProcess = new List<string>();
    }
}
