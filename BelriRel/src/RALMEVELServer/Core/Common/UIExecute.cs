using System;
using System.Threading;

namespace RALMEVELServer.Core.Common
{
    /// <summary>
    /// Runs work on the UI thread. Initialize, called by App.OnStartup, takes the thread that starts the
    /// application and its synchronization context.
    /// </summary>
    public static class UIExecute
    {
        private static SynchronizationContext uiContext;
        private static int uiThreadId;

        public static void Initialize()
        {
            uiContext = SynchronizationContext.Current;
            uiThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it to end; on the UI thread itself, or when no
        /// context was taken, it runs at once.
        /// </summary>
        public static void Run(Action action)
        {
            if (uiContext == null || Thread.CurrentThread.ManagedThreadId == uiThreadId)
            {
                action();
            }
            else
            {
                uiContext.Send(state => action(), null);
            }
        }
    }
}
