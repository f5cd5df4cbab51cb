/*
 * An event that reports its EventType and an exception of a chosen type.
 */
using System;

using GarsaNo.Events.Enums;

namespace GarsaNo.Events.Interfaces
{
    public interface IEvent<out TException> where TException : Exception
    {
        TException Exception { get; }

        EventType Type { get; }
    }
}
