// Stand-in for Xamarin.Forms: the one main-thread loop. The platform side runs it; the app's work
// (handlers, async continuations, Device.BeginInvokeOnMainThread) is queued on it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Xamarin.Forms.Internals
{
    public sealed class MainLoop : SynchronizationContext
    {
        readonly object gate = new object();
        readonly Queue<(SendOrPostCallback callback, object state)> queue = new Queue<(SendOrPostCallback, object)>();
        int operations;
        Thread thread;

        /// <summary>async void methods the app has started and not finished.</summary>
        public int RunningOperations => Volatile.Read(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (gate) { queue.Enqueue((d, state)); Monitor.PulseAll(gate); }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == thread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(s => { try { d(s); } catch (Exception e) { error = e; } finally { done.Set(); } }, state);
                done.Wait();
                if (error != null) throw error;
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
            lock (gate) Monitor.PulseAll(gate);
        }

        /// <summary>
        /// Runs queued work on the calling thread until the app is idle: nothing queued and every running
        /// async operation waits for the user (userWaits: alerts and dialogs shown). False if the time ran out.
        /// </summary>
        public bool RunUntilIdle(Func<int> userWaits, TimeSpan timeout)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            thread = Thread.CurrentThread;
            var deadline = DateTime.UtcNow + timeout;
            try
            {
                while (true)
                {
                    (SendOrPostCallback callback, object state) item;
                    lock (gate)
                    {
                        if (queue.Count == 0)
                        {
                            if (RunningOperations <= userWaits()) return true;
                            var left = deadline - DateTime.UtcNow;
                            if (left <= TimeSpan.Zero || !Monitor.Wait(gate, left)) return false;
                            continue;
                        }
                        item = queue.Dequeue();
                    }
                    item.callback(item.state);
                }
            }
            finally { SetSynchronizationContext(previous); }
        }
    }
}
