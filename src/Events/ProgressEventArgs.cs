/*
 * Immutable event arguments for a progress update, holding the progress fraction, an optional
 * exception and an event type. The debugger shows them through ToString and the
 * ProgressEventArgsDebugView proxy.
 */
using GarsaNo.Diagnostics.Debugging.ViewProxies;
using GarsaNo.Events.Enums;
using GarsaNo.Events.Interfaces;
using GarsaNo.Utilities;
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarsaNo.Events
{

    [DebuggerDisplay("{ToString( ),nq}", Type = "IProgressEventArgs")]
    [DebuggerTypeProxy(typeof(ProgressEventArgsDebugView<>))]
    public sealed class ProgressEventArgs<T> : EventArgs, IProgressEventArgs<T> where T:Exception
    {
        #region .ctors

        public ProgressEventArgs( float Progress,  T Exception = null, EventType Type = EventType.Notification)
        {
            this.Progress=Progress;
            this.Exception=Exception;
            this.Type=Type;
        }

        #endregion .ctors

        public float Progress { get; }
        public T Exception  { get; }
        public EventType Type  { get; }

        /// <summary>
        /// Progress is formatted with the current culture's percent pattern, so 0.25 shows as 25.00
        /// with a percent sign, and the exception appears only by its Message.
        /// </summary>
        public override string ToString() => "{ Progress: " + string.Format(CultureInfo.CurrentCulture,"{0:p}",Progress) + ", Exception: " + (Exception is null ? "null" : Exception.Message) + " }";
    }
}
