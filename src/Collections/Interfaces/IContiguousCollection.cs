/*
 * Declares a list with an unsigned count and index, a visible capacity, bulk adds from
 * enumerables, arrays and spans, a parallel-search switch, and read-only reference access to the
 * backing array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GarsaNo.Collections.Interfaces
{
    public interface IContiguousCollection<T> : IReadOnlyContiguousCollection<T>, IList<T>
    {
        new T this[uint Index] { get; set; }

        new uint Count { get; }

        uint Capacity { get; }

        void AddRange([NotNull] IEnumerable<T> Collection);

        void AddRange([NotNull] T[] Collection);

        void AddRange([NotNull] ReadOnlySpan<T> Span);

        void EnableParallelLookup(bool Enable);

        bool UsingParallelLookup { get; }

        ref readonly T[] GetArray();
    }
}
