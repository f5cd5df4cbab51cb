/*
 * Sources of progress events. The first raises progress updates; the second also raises a
 * completion event carrying a payload. Both are typed on the exception their events report.
 */
using System;

namespace GarsaNo.Events.Interfaces
{
    public interface IProgressEmitter<TException> where TException : Exception
    {
        event EventHandler<IProgressEventArgs<TException>> OnProgressUpdated;
    }

    public interface IProgressEmitter<TPayload, TException> : IProgressEmitter<TException> where TException : Exception
    {
        event EventHandler<IProgressCompletedEventArgs<TPayload, TException>> OnProgressComplete;
    }
}
