using System;
using System.Collections.Concurrent;
using System.Threading;

namespace BelriRel.Tests
{
    /// <summary>
    /// A thread with its own synchronization context that runs posted work one item at a time, as a
    /// WPF UI thread does; the view models capture it as the program's UI thread. Errors thrown by posted
    /// work are kept in Errors, as the dispatcher hands them to App's handler.
    /// </summary>
    public sealed class UiThread : SynchronizationContext, IDisposable
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;
        public readonly ConcurrentQueue<Exception> Errors = new ConcurrentQueue<Exception>();

        public UiThread()
        {
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (Action work in queue.GetConsumingEnumerable())
                {
                    try { work(); } catch (Exception ex) { Errors.Enqueue(ex); }
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == thread)
            {
                d(state);
                return;
            }
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                queue.Add(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        /// <summary>Runs the action on this thread and waits for it.</summary>
        public void Invoke(Action action)
        {
            Send(state => action(), null);
        }

        public void Dispose()
        {
            queue.CompleteAdding();
        }
    }
}
