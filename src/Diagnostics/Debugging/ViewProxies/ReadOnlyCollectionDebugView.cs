/*
 * Debugger proxy that shows a read-only collection as a flat list of its items.
 */
using GarsaNo.Extensions.System.Collections.Generic;
using GarsaNo.Utilities;
using System.Collections.Generic;
using System.Diagnostics;

namespace GarsaNo.Diagnostics.Debugging.ViewProxies
{
    public sealed class ReadOnlyCollectionDebugView<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IReadOnlyCollection<T> _ReadOnlyCollection;
        public ReadOnlyCollectionDebugView(IReadOnlyCollection<T> ReadOnlyCollection) => this._ReadOnlyCollection = ThrowHelper.AssertArgumentNotNull(ReadOnlyCollection,Source:".ctor");//throws ArgumentNullException

        /// <summary>
        /// RootHidden lists the array's elements directly under the collection. Each read builds a
        /// new array sized to Count and fills it with the CopyTo extension.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        private T[] _Items
        {
            get
            {
                T[] Target = new T[_ReadOnlyCollection.Count];
                _ReadOnlyCollection.CopyTo(Target,0);
                return Target;
            }
        }
    }
}
