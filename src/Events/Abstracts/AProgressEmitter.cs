/*
 * Base classes for progress-reporting types: the first raises OnProgressUpdated, and the second
 * adds OnProgressComplete, which carries a payload. Subclasses call the protected Invoke methods,
 * which build event arguments only when a handler is attached, because the null-conditional call
 * skips evaluating its arguments.
 */
using GarsaNo.Events.Enums;
using GarsaNo.Events.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;

namespace GarsaNo.Events.Abstracts
{

    public abstract class AProgressEmitter<TException> : IProgressEmitter<TException> where TException : Exception
    {
        
        public event EventHandler<IProgressEventArgs<TException>> OnProgressUpdated;

        protected void InvokeOnProgressUpdated(float Progress, EventType Type = EventType.Notification, TException Exception = null)
        {
            // Progress is rounded to four decimal places, so 0.123456 is reported as 0.1235.
            OnProgressUpdated?.Invoke(this, new ProgressEventArgs<TException>((float)Math.Round(Progress,4), Exception, Type));
        }

        /// <summary>
        /// Lets a subclass check for listeners before preparing a report.
        /// </summary>
        protected bool IsOnProgressUpdatedSubscribedTo() => !(OnProgressUpdated is null);
        
    }


    public abstract class AProgressEmitter<TPayload, TException> : AProgressEmitter<TException> , IProgressEmitter<TPayload, TException> where TException : Exception
    {


        public event EventHandler<IProgressCompletedEventArgs<TPayload, TException>> OnProgressComplete;
        
        protected void InvokeOnProgressComplete([NotNull] TPayload Emit, EventType Type = EventType.Notification, TException Exception = null)
        {
            OnProgressComplete?.Invoke(this, new ProgressCompletedEventArgs<TPayload, TException>(Emit, Exception, Type));
        }
    }
}
