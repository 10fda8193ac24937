// The phone's main (UI) thread, as Android's main looper (no real library): one thread running queued work,
// also the SynchronizationContext, so await continuations and BeginInvokeOnMainThread come back to it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Garderio.Stubs
{
    public class MainLoop : SynchronizationContext
    {
        /// <summary>The app's main loop, once the phone has made one.</summary>
        public static MainLoop Current { get; private set; }

        readonly Queue<Action> queue = new Queue<Action>();
        readonly Thread thread;
        bool stopped, busy;
        int operations;

        /// <summary>Runs after each piece of work (the platform's check of which pages are visible).</summary>
        public Action AfterWork;
        public DateTime LastWork { get; private set; } = DateTime.UtcNow;
        /// <summary>async void methods still running (they tell the context when they start and end).</summary>
        public int Operations => operations;
        public bool IsMainThread => Thread.CurrentThread == thread;

        public MainLoop()
        {
            Current = this;
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        /// <summary>Queues the action on the app's main loop (runs it at once when there is none).</summary>
        public static void Run(Action action)
        {
            if (Current == null || Current.stopped) action();
            else Current.Post(_ => action(), null);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue) { queue.Enqueue(() => d(state)); Monitor.Pulse(queue); }
        }

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);
        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the function on the main loop and waits for its result.</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsMainThread || stopped) return func();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ => { try { result = func(); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
                while (!done.Wait(100)) if (stopped) break;
            }
            if (error != null) throw new AggregateException(error);
            return result;
        }

        public void Stop()
        {
            lock (queue) { stopped = true; Monitor.Pulse(queue); }
        }

        /// <summary>Waits until nothing is queued or running (or only what waits for the user) for the quiet time.</summary>
        public bool WaitIdle(TimeSpan quiet, TimeSpan max, Func<bool> waitingForUser)
        {
            var end = DateTime.UtcNow + max;
            while (DateTime.UtcNow < end && !stopped)
            {
                bool pending;
                lock (queue) pending = busy || queue.Count > 0;
                if (!pending && (operations <= 0 || waitingForUser()) && DateTime.UtcNow - LastWork >= quiet) return true;
                Thread.Sleep(10);
            }
            return stopped;
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action work;
                lock (queue)
                {
                    while (queue.Count == 0 && !stopped) Monitor.Wait(queue);
                    if (stopped) return;
                    work = queue.Dequeue();
                    busy = true;
                }
                try { work(); AfterWork?.Invoke(); }
                catch (Exception e)
                {
                    Host.Say($"unhandled exception: {e.GetType().Name}: {e.Message}");
                    Console.Error.WriteLine(e);
                }
                finally { lock (queue) { busy = false; LastWork = DateTime.UtcNow; } }
            }
        }
    }
}
