/*
 * Returns the id of a task component that is typed by a convertible struct.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Reborn.TaskManaging
{
    public abstract partial class TaskProperties<T> : MonoBehaviour where T : struct, System.IConvertible
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
        public string GetId()
		{
			return id;
		}
	}
}
