/*
 * Immutable event arguments for a finished operation, holding the result payload, an optional
 * exception and an event type; the last two default to null and Notification.
 */
using GarsaNo.Events.Enums;
using GarsaNo.Events.Interfaces;
using GarsaNo.Utilities;
using System;

namespace GarsaNo.Events
{

    public sealed class ProgressCompletedEventArgs<TPayload, TException> : EventArgs, IProgressCompletedEventArgs<TPayload, TException> 
        where TException : Exception
    {
        #region .ctors

        public ProgressCompletedEventArgs(TPayload Payload, TException Exception = null, EventType Type = EventType.Notification)
        {
            this.Payload = Payload;
            this.Exception = Exception;
            this.Type = Type;
        }

        #endregion .ctors

       
        #region IProgressCompletedEventArgs

        /// <summary>
        /// Stored as given; the constructor does not check it for null.
        /// </summary>
        public TPayload Payload { get; }
        
        #endregion IProgressCompletedEventArgs
        
        #region IProgressEventArgs
        public TException Exception { get; }
        public EventType Type { get; }

        #endregion IProgressEventArgs
    }
}
