/*
 * Read-only list view exposing the count and element access by unsigned index.
 */
using System.Collections.Generic;

namespace GarsaNo.Collections.Interfaces
{
    public interface IReadOnlyContiguousCollection<out T> : IReadOnlyList<T>
    {
        new uint Count { get; }

        T this[uint index] { get; }
    }
}
