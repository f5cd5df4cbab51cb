/*
 * Holds objects that each carry a unique unsigned Index handed out by the collection itself.
 * IndexedObjectAdd takes the next index under one lock, builds the object outside any lock through
 * the caller's delegate, and stores it under a second lock. Objects can therefore arrive out of
 * order, and the collection is then flagged unsorted. Enumeration first moves misplaced objects to
 * the position equal to their Index, but only when no add is between taking its index and storing
 * its object. Clear bumps a counter, and an add that was in flight when it happened neither stores
 * its object nor gives back its index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

using GarsaNo.Collections.Interfaces;

using GarsaNo.Diagnostics.Debugging.ViewProxies;
using GarsaNo.ObjectModel.Interfaces;
using GarsaNo.Utilities;
using GarsaNo.Utilities.Enums;

namespace GarsaNo.Collections
{
    [DebuggerDisplay("Count = {Count}", Type = "IIIndexedCollection")]
    [DebuggerTypeProxy(typeof(ReadOnlyCollectionDebugView<>))]
    public sealed class IIndexedCollection<T> : IIIndexedCollection<T> where T : IIndexed
    {
        private static readonly EqualityComparer<T> _EqualityComparer = EqualityComparer<T>.Default;

        /// <summary>
        /// False once an object was stored at a position other than its Index; _Sort sets it back
        /// to true.
        /// </summary>
        private bool _Sorted = true;

        private readonly ContiguousCollection<T>     _Collection     = new ContiguousCollection<T>();
        private readonly object                      _CollectionLock = new object();

        /// <summary>
        /// Next index to hand out when no returned index is waiting; Clear resets it to 0.
        /// </summary>
        private uint    _CurrentIndex;
        /// <summary>
        /// Incremented by each Clear. An add compares its snapshot with this to learn whether a
        /// Clear happened in between.
        /// </summary>
        private uint    _ClearCount;
        /// <summary>
        /// Indices whose add failed; they are handed out again before _CurrentIndex advances.
        /// </summary>
        private readonly Stack<uint> _ReturnedIndices = new Stack<uint>();
        private readonly object _CurrentIndexLock = new object();

        /// <summary>
        /// Collects, in parallel, every object whose position differs from its Index into the
        /// buffer, under a lock because the buffer count is shared. It then writes each of them
        /// back at its own Index: objects with Index 1 and 0 stored in that order are both
        /// collected and written to positions 1 and 0. It is called only from GetEnumerator, with
        /// both locks held.
        /// </summary>
        private void _Sort()
        {
            MicrosoftMemory.RentBuffer<T>(_Collection.Count, (T[] Buffer) =>
            {
                object BufferLock = new object();
                uint UnsortedCount = 0;

                Parallel.ForEach(_Collection, (Item, PState, PIndex) =>
                {
                    if (_Collection[(uint)PIndex].Index != PIndex)
                    {
                        lock (BufferLock)
                        {
                            Buffer[UnsortedCount++] = Item;
                        }
                    }
                });

                T item;

                for (uint i = 0; i < UnsortedCount; i++)
                {
                    item = Buffer[i];

                    _Collection[item.Index] = item;
                }
            });

            _Sorted = true;
        }

        #region IIndexedCollection

        /// <remarks>Will lock until the collection is not being modified.</remarks>
        public int Count
        {
            get
            {
                lock (_CollectionLock)
                {
                    return (int)_Collection.Count;
                }
            }
        }

        /// <inheritdoc cref="IIIndexedCollection{T}.IndexedObjectAdd{TTarget}(Func{uint, TTarget})"/>
        public TTarget IndexedObjectAdd<TTarget>(Func<uint, TTarget> IndexerDelegate) where TTarget : T
        {
            _ = IndexerDelegate.AssertArgumentNotNull();

            uint Index = 0;
            uint ClearCount;
            TTarget NewObject;

            lock (_CurrentIndexLock)
            {
                //an index that a failed add handed back is given out first, so that no index is left out.
                Index = _ReturnedIndices.Count > 0 ? _ReturnedIndices.Pop() : _CurrentIndex++;

                // Snapshot of the clear counter, taken under the same lock as the index.
                ClearCount = _ClearCount;
            }

            try
            {
                // The delegate runs outside both locks, so slow construction doesn't block other
                // adds or readers.
                NewObject = IndexerDelegate(Index);

                // The object must report the index it was given; otherwise this throws, and the
                // catch below gives the index back.
                if (NewObject.Index != Index)
                {
                    ThrowHelper.Throw(ExceptionTypeTarget.InvalidOperation,
                                      ThrowHelper.GetMessage(ExceptionMessageTemplate.ArgumentOutOfRangeMessage, NewObject.Index),
                                      nameof(IndexedObjectAdd));
                }
            }
            catch
            {
                lock (_CurrentIndexLock)
                {
                    // After a Clear, _CurrentIndex restarts at 0, so pushing an index from before
                    // the Clear would hand it out twice.
                    if (ClearCount == _ClearCount)
                    {
                        _ReturnedIndices.Push(Index);
                    }
                }

                throw;
            }

            lock (_CollectionLock)
            {
                //a Clear since the index was given out has removed this object already.
                if (ClearCount != _ClearCount)
                {
                    return NewObject;
                }

                // Adds on other threads can finish in any order; an object stored at a position
                // other than its Index marks the collection for sorting.
                if (_Collection.Count != Index)
                {
                    _Sorted = false;
                }

                _Collection.Add(NewObject);
            }

            return NewObject;
        }

        /// <inheritdoc cref="IIIndexedCollection{T}.Clear(bool)"/>
        public void Clear(bool Trim = true)
        {
            // Takes _CollectionLock before _CurrentIndexLock, the same order as GetEnumerator;
            // using one order for nested locks keeps the two from deadlocking each other.
            lock (_CollectionLock)            
            {
                _Collection.Clear();

                if (Trim)
                {
                    _Collection.TrimExcess();
                }

                lock (_CurrentIndexLock)
                {
                    _CurrentIndex = 0;
                    _ReturnedIndices.Clear();
                    _ClearCount++;
                }
            }
        }

        /// <inheritdoc cref="IReadOnlyIIndexedCollection{T}.ElementWithIndexOrDefault(uint)"/>
        public T ElementWithIndexOrDefault(uint Index)
        {
            // Scans positions linearly for a matching Index without taking a lock, and returns
            // default(T) when none matches.
            for (uint Iter = 0; Iter < _Collection.Count; Iter++)
            {
                T Item = _Collection[Iter];

                if (Item.Index == Index)
                {
                    return _Collection[Iter];
                }
            }

            return default;
        }

        /// <inheritdoc cref="IReadOnlyIIndexedCollection{T}.IndexOfElement(IEquatable{T})"/>
        public uint? IndexOfElement(IEquatable<T> Match)
        {
            // Returns the matched object's Index rather than its position; the result is null when
            // Match is null or nothing matches.
            if (Match != null)
            {
                for (uint Iter = 0; Iter < _Collection.Count; Iter++)
                {
                    if (Match.Equals(_Collection[Iter]))
                    {
                        return _Collection[Iter].Index;
                    }
                }
            }

            return default;
        }

        /// <inheritdoc cref="IReadOnlyIIndexedCollection{T}.TryGetValue(T, out T)"/>
        public bool TryGetValue(T Match, out T Value)
        {
            Value = default;

            for (uint Iter = 0; Iter < _Collection.Count; Iter++)
            {
                // Uses the default equality comparer and returns the first stored object equal to
                // Match.
                if (_EqualityComparer.Equals(_Collection[Iter], Match))
                {
                    Value = _Collection[Iter];

                    return true;
                }
            }

            return false;
        }

        /// <inheritdoc cref="IReadOnlyIIndexedCollection{T}.TryGetValue(Predicate{T}, out T)"/>
        public bool TryGetValue(Predicate<T> Predicate, out T Value)
        {
            _ = Predicate.AssertArgumentNotNull();

            Value = default;

            for (uint Iter = 0; Iter < _Collection.Count; Iter++)
            {
                if (Predicate(_Collection[Iter]))
                {
                    Value = _Collection[Iter];

                    return true;
                }
            }

            return false;
        }

        #endregion

        #region ICollection<T>

        /// <inheritdoc cref="IEnumerable{T}.GetEnumerator"/>
        public IEnumerator<T> GetEnumerator()
        {
            // Iterator bodies run lazily, so these locks and the sort happen on the first
            // MoveNext, not when GetEnumerator is called.
            lock (_CollectionLock)
            {
                lock (_CurrentIndexLock)
                {
                    //while an add is between its index and its object, its index is missing and a sort can't place the others.
                    if (!_Sorted && _Collection.Count == _CurrentIndex - _ReturnedIndices.Count)
                    {
                        _Sort();
                    }
                }
            }

            uint Iter = 0;

            // Items are read without a lock and Count is checked again on each step, so adds or a
            // Clear during enumeration change what is yielded.
            while (Iter < _Collection.Count)
            {
                yield return _Collection[Iter];

                Iter++;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion
    }
}
