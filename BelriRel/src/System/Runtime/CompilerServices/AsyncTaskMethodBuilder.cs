/*
 * Implements Task-returning async methods with a TaskCompletionSource. Start runs the state
 * machine's first MoveNext synchronously on the caller. SetResult or SetException then completes
 * the Task. Create must be used to obtain a builder, because a default instance has a null tcs.
 */
using System.Threading.Tasks;

namespace System.Runtime.CompilerServices
{
    internal struct AsyncTaskMethodBuilder
    {
        private TaskCompletionSource<object> tcs;

        public Task Task
        {
            get { return tcs.Task; }
        }

        public static AsyncTaskMethodBuilder Create()
        {
            AsyncTaskMethodBuilder builder;
            builder.tcs = new TaskCompletionSource<object>();
            return builder;
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetResult()
        {
            tcs.SetResult(null);
        }

        public void SetException(Exception exception)
        {
            tcs.SetException(exception);
        }
    }
}
