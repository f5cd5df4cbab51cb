/*
 * Tracks started tasks with a CountdownEvent so a caller can block until all of them have ended,
 * and it also serves as their cancellation source. The event holds a base count of 1. Each added
 * task raises the count, and a continuation lowers it when the task ends. Wait or Dispose removes
 * the base count and blocks until the count reaches zero.
 */
using GarsaNo.Concurrency.Interfaces;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace GarsaNo.Concurrency
{
    public sealed class TaskWaiter : CancellationTokenSource, ITaskWaiter
    {
        readonly CountdownEvent _CountDownEvent = new CountdownEvent(1);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void _Signal(Task _)=>_CountDownEvent.Signal();

        public void Add(Task Task)
        {
            if (!(Task is null))
            {
                _CountDownEvent.AddCount();
                // The continuation uses CancellationToken.None so it still runs after this source
                // is cancelled. It fires on any outcome, so every added task gives back its count.
                Task.ContinueWith(_Signal, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            }
        }

        public Task Run(Action action)
        {
            Task Running = Task.Run(action, Token);
            Add(Running);
            return Running;
        }

        public Task Run(Func<Task> function)
        {
            Task Running = Task.Run(function, Token);
            Add(Running);
            return Running;

        }

        public void Wait()
        {
            if (!_CountDownEvent.Signal())
            {
                _CountDownEvent.Wait(Token);
            }
            // Restores the base count so the same waiter can collect and wait on a new batch of
            // tasks.
            _CountDownEvent.Reset(1);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_CountDownEvent.Signal())
            {
                _CountDownEvent.Wait();
            }
            _CountDownEvent.Dispose();
            base.Dispose(disposing);
        }

        #region ITaskWaiter

        

        bool ITaskWaiter.IsCancellationRequested=>this.IsCancellationRequested;


        CancellationToken ITaskWaiter.Token=>this.Token;


        void ITaskWaiter.Cancel()=>Cancel();
        void ITaskWaiter.Cancel(bool throwOnFirstException)=>Cancel(throwOnFirstException);
        void ITaskWaiter.CancelAfter(int millisecondsDelay)=>CancelAfter(millisecondsDelay);
        void ITaskWaiter.CancelAfter(TimeSpan delay)=>CancelAfter(delay);

        #endregion ITaskWaiter

    }
}
