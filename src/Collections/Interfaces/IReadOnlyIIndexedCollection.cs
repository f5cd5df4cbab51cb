/*
 * Read-only collection of indexed items, with lookups by stored index, by an IEquatable match, by
 * item equality or by a predicate.
 */
using System;
using System.Collections.Generic;

using GarsaNo.ObjectModel.Interfaces;

namespace GarsaNo.Collections.Interfaces
{
    public interface IReadOnlyIIndexedCollection<T> : IReadOnlyCollection<T> where T : IIndexed
    {
        T ElementWithIndexOrDefault(uint Index);

        uint? IndexOfElement(IEquatable<T> Match);

        bool TryGetValue(T Match, out T Value);

        bool TryGetValue(Predicate<T> Predicate, out T Value);
    }
}
