/*
 * Completion event that adds a payload to the event's type and exception.
 */
using System;

namespace GarsaNo.Events.Interfaces
{
    public interface IProgressCompletedEventArgs<out TPayload, out TException> : IEvent<TException> where TException : Exception
    {
        TPayload Payload { get; }
    }
}
