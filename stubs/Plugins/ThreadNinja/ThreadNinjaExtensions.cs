// Stand-in for Thread Ninja (CielaSpike): StartCoroutineAsync runs the coroutine in the frame loop, as a plain coroutine of the behaviour.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
    public static class ThreadNinjaMonoBehaviourExtensions
    {
        public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
        {
            return behaviour.StartCoroutine(routine);
        }
    }
}
