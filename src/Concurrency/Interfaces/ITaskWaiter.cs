/*
 * Declares a disposable group of tasks that can be added or started from delegates, waited on
 * together, and cancelled at once or after a delay through one shared token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GarsaNo.Concurrency.Interfaces
{
    public interface ITaskWaiter : IDisposable
    {
        bool IsCancellationRequested { get; }

        CancellationToken Token { get; }

        void Add(Task Task);

        Task Run(Action action);

        Task Run(Func<Task> function);

        void Wait();

        void Cancel();

        void Cancel(bool throwOnFirstException);

        void CancelAfter(int millisecondsDelay);

        void CancelAfter(TimeSpan delay);
    }
}
