using System.Runtime.CompilerServices;
using UnityEngine;

namespace Reborn.TaskManaging
{
    public abstract partial class TaskProperties<T> : MonoBehaviour where T : struct, System.IConvertible
	{
		public string id;

		/// <summary>What completing a task of these properties does; the base does nothing.</summary>
		public virtual void DoTaskAction(Task<T> _task)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public string GetId()
		{
			return id;
		}
	}
}
