/*
 * Debugger proxy for progress event arguments that reads Progress, Exception and Type through to
 * the wrapped instance on each access, so the debugger shows just those three values.
 */
using GarsaNo.Events.Enums;
using GarsaNo.Events.Interfaces;
using GarsaNo.Utilities;
using System;
using System.Diagnostics;

namespace GarsaNo.Diagnostics.Debugging.ViewProxies
{
    public sealed class ProgressEventArgsDebugView<T> : IProgressEventArgs<T> where T: Exception
    {

        /// <summary>
        /// Hidden so the wrapped object does not appear a second time in the view.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IProgressEventArgs<T> _ProgressEventArgs;
        
        public ProgressEventArgsDebugView(IProgressEventArgs<T> ProgressEventArgs) => this._ProgressEventArgs = ThrowHelper.AssertArgumentNotNull(ProgressEventArgs,Source:".ctor");//throws ArgumentNullException

        public float Progress => _ProgressEventArgs.Progress;
        public T Exception => _ProgressEventArgs.Exception;
        public EventType Type => _ProgressEventArgs.Type;
    }
}
