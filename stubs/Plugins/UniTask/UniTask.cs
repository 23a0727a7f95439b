// Stand-in for UniTask (Cysharp.Threading.Tasks): an awaitable task that an async method can return and a caller can Forget; built on System.Threading.Tasks.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        /// <summary>
        /// Backed by a Task, so one UniTask here may be awaited any number of times; the library
        /// lets a UniTask be awaited only once.
        /// </summary>
        internal readonly Task task;

        public UniTask(Task task)
        {
            this.task = task;
        }

        public TaskAwaiter GetAwaiter()
        {
            return (task ?? Task.CompletedTask).GetAwaiter();
        }

        // Runs on without waiting; a fault is logged rather than lost.
        public void Forget()
        {
            if (task != null)
                task.ContinueWith(t => UnityEngine.Debug.LogException(t.Exception.InnerException ?? t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        private AsyncTaskMethodBuilder builder;

        public static AsyncUniTaskMethodBuilder Create()
        {
            return new AsyncUniTaskMethodBuilder { builder = AsyncTaskMethodBuilder.Create() };
        }

        public UniTask Task => new UniTask(builder.Task);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => builder.Start(ref stateMachine);

        public void SetStateMachine(IAsyncStateMachine stateMachine) => builder.SetStateMachine(stateMachine);

        public void SetResult() => builder.SetResult();

        public void SetException(Exception exception) => builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}

namespace System.Runtime.CompilerServices
{
    // Not in net48: the compiler finds it by name, so that an async method may return UniTask.
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    internal sealed class AsyncMethodBuilderAttribute : Attribute
    {
        public AsyncMethodBuilderAttribute(Type builderType)
        {
            BuilderType = builderType;
        }

        public Type BuilderType { get; }
    }
}
