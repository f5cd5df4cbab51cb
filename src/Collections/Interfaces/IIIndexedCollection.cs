/*
 * Adds to the read-only indexed view an add that builds each object from a given index, plus a
 * Clear.
 */
using System;

using GarsaNo.ObjectModel.Interfaces;

namespace GarsaNo.Collections.Interfaces
{
    public interface IIIndexedCollection<T> : IReadOnlyIIndexedCollection<T> where T : IIndexed
    {
        TTarget IndexedObjectAdd<TTarget>(Func<uint, TTarget> IndexerDelegate) where TTarget : T;

        void Clear(bool Trim = true);
    }
}
