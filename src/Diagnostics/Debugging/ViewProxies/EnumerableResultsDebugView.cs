/*
 * Debugger proxy that shows a sequence as its enumerated items, passing enumeration straight to
 * the wrapped sequence; the constructor throws ArgumentNullException for null.
 */
using GarsaNo.Utilities;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace GarsaNo.Diagnostics.Debugging.ViewProxies
{
    public sealed class EnumerableResultsDebugView<T> : IEnumerable<T>
    {
        /// <summary>
        /// Hidden so the debugger lists only the items.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IEnumerable<T> _Enumerable;

        public EnumerableResultsDebugView(IEnumerable<T> Enumerable) => this._Enumerable = ThrowHelper.AssertArgumentNotNull(Enumerable,Source:".ctor");//throws ArgumentNullException

        public IEnumerator<T> GetEnumerator() => _Enumerable.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    }
}
