// Replaces Microsoft.Bcl.Async (not served): TaskEx.Run, which on .NET 4.5 and later is Task.Run.
using System;

namespace System.Threading.Tasks
{
    public static class TaskEx
    {
        /// <summary>Queues the action on the thread pool and returns the task that runs it.</summary>
        public static Task Run(Action action)
        {
            return Task.Run(action);
        }
    }
}
