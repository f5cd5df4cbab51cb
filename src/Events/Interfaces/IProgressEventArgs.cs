/*
 * Event that carries a progress value alongside the event's type and exception.
 */
using System;

namespace GarsaNo.Events.Interfaces
{
    public interface IProgressEventArgs<out TException> : IEvent<TException> where TException : Exception
    {
        float Progress { get; }
    }
}
