/*
 * Keeps items in one backing array and offers list operations, bulk adds and an optional
 * multi-threaded search. Count is how many slots are in use, and every slot past it holds a
 * default value. Growth rounds up to a power of two, while trimming and the span add size the
 * array exactly; all resizing goes through _SetCapacity, which replaces the array. IndexOf
 * compares Count with a per-type threshold to choose between a plain scan and a partitioned search
 * on worker tasks. EnableParallelLookup measures that threshold once per T by timing both paths,
 * then caches it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using GarsaNo.Collections.Interfaces;

using GarsaNo.Concurrency;
using GarsaNo.Diagnostics.Debugging.ViewProxies;
using GarsaNo.Extensions.System;
using GarsaNo.Extensions.System.Collections.Generic;
using GarsaNo.Extensions.System.Threading.Tasks;
using GarsaNo.Utilities;
using GarsaNo.Utilities.Enums;


namespace GarsaNo.Collections
{
    [DebuggerDisplay("Count = {Count}", Type = "IContiguousCollection")]
    [DebuggerTypeProxy(typeof(ReadOnlyCollectionDebugView<>))]
    public sealed partial class ContiguousCollection<T> : IContiguousCollection<T>
    {
        /// <summary>
        /// Initial capacity used by the parameterless and bool constructors.
        /// </summary>
        private const ushort _DefaultCapacity = 2;

        /// <summary>
        /// Static fields of a generic class exist once per closed type, so this map and its lock
        /// are per T and only ever hold the key typeof(T). A measured threshold is therefore shared
        /// by all collections of the same T.
        /// </summary>
        private static readonly Dictionary<Type, uint> _LookUpDelimiters = new Dictionary<Type, uint>();
        private static readonly object _LookupDelimiterLock = new object();

        /// <summary>
        /// Half the processor count, floored at one: 8 processors give 4, and a single processor
        /// gives 0 and so 1. IndexOf uses it as the number of partitions, and EnableParallelLookup
        /// multiplies the measured ratio by it.
        /// </summary>
        private static readonly uint _EffectiveProcessorCount = ((uint)Environment.ProcessorCount / 2) > 0 ? ((uint)Environment.ProcessorCount / 2) : 1;

        private static readonly EqualityComparer<T> _EqualityComparer = EqualityComparer<T>.Default;
        private static readonly T[] _Empty = Array.Empty<T>();

        /// <summary>
        /// Set per instance from T; IndexOf applies its null shortcut only when this is false, that
        /// is, for reference types.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool _IsValueTypeCollection = typeof(T).IsValueType;

        /// <summary>
        /// Item count above which IndexOf searches in parallel. It is null while parallel lookup is
        /// off, and a lifted comparison with null is false, so IndexOf then always scans
        /// sequentially.
        /// </summary>
        private uint? _LookupDelimiter;

        /// <summary>
        /// Backing array; its length always equals Capacity, and slots at Count and beyond hold
        /// default values.
        /// </summary>
        private T[] _Content;
        #region Constructors

        /// <summary>
        /// Wraps the given array as is, without copying, and counts every slot; null gives an empty
        /// collection. The chained constructor runs first, so any parallel lookup measurement
        /// happens on an empty array before this one is assigned.
        /// </summary>
        internal ContiguousCollection([NotNull] T[] Collection, bool EnableParallelLookup = false) : this(0, EnableParallelLookup)
        {
            _Content = Collection ?? _Empty;
            Count = Capacity = (uint)_Content.Length;
        }

        /// <summary>Constructs an empty <see cref="ContiguousCollection{T}"/> with the specified Capacity.</summary>
        public ContiguousCollection(uint Capacity, bool EnableParallelLookup = false)
        {
            this.Capacity = Capacity;

            // A zero capacity shares the static empty array instead of allocating.
            _Content = Capacity > 0 ? new T[Capacity] : _Empty;

            this.EnableParallelLookup(EnableParallelLookup);
        }

        /// <summary>Constructs a <see cref="ContiguousCollection{T}"/> from the speciefied <paramref name="Collection"/>.</summary>
        public ContiguousCollection([NotNull]IEnumerable<T> Collection, bool EnableParallelLookup = false) : this(0, EnableParallelLookup) =>
            AddRange(Collection);

        /// <summary>Constructs an empty <see cref="ContiguousCollection{T}"/> with the default <see cref="_DefaultCapacity"/>.</summary>
        public ContiguousCollection(bool EnableParallelLookup) : this(_DefaultCapacity, EnableParallelLookup) {}

        /// <summary>Constructs an empty <see cref="ContiguousCollection{T}"/> with the default <see cref="_DefaultCapacity"/>.</summary>
        public ContiguousCollection() : this(_DefaultCapacity) {}
        #endregion

        #region Enumeration

        /// <summary>
        /// Reads through GetArray on every step and checks against the current Count, so it sees
        /// later replacements of the backing array. Changes made during enumeration are not
        /// detected; they just change what is returned.
        /// </summary>
        private class Enumerator : IEnumerator<T>
        {
            private readonly ContiguousCollection<T> _Collection;

            private uint _Index;

            internal Enumerator(ContiguousCollection<T> Collection) => _Collection = Collection;

            object IEnumerator.Current => Current;

            public T Current { get; private set; }

            public void Dispose() { }

            public bool MoveNext()
            {
                ContiguousCollection<T> Collection = _Collection;

                if (Collection.Count > _Index)
                {
                    Current = Collection.GetArray()[_Index];
                    _Index++;

                    return true;
                }

                return false;
            }

            public void Reset() => (_Index, Current) = (0, default);
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Throws NotSupported, naming the calling member, when IsReadOnly is true. Every mutator
        /// except TrimExcess calls this first.
        /// </summary>
        private void _AssertNotReadOnly([CallerMemberName] string Caller = "")
        {
            if (IsReadOnly)
            {
                ThrowHelper.Throw(ExceptionTypeTarget.NotSupported,
                                  ThrowHelper.GetMessage(ExceptionMessageTemplate.UnsupportedOperationMessage, "Modify ReadOnly Collection"),
                                  Caller);
            }
        }

        /// <summary>
        /// Grows when TargetCapacity is at or above Capacity, so Add, which passes the current
        /// Count, reallocates once the array is exactly full: Count 2 with Capacity 2 grows to 4.
        /// Requests past MaxArrayLength throw before anything is allocated.
        /// </summary>
        private void _EnsureCapacity(uint TargetCapacity)
        {
            if (TargetCapacity >= Capacity)
            {
                if (TargetCapacity > Constants.MaxArrayLength)
                {
                    ThrowHelper.Throw(ExceptionTypeTarget.Overflow,
                                      ThrowHelper.GetMessage(ExceptionMessageTemplate.ArraySizeLimitMessage, nameof(ContiguousCollection<T>)),
                                      nameof(_EnsureCapacity));
                }

                _GrowNextPowOf(TargetCapacity);
            }
        }

        /// <summary>
        /// Rounds up to the next power of two strictly above TargetCapacity by smearing the highest
        /// set bit into all lower bits and adding one. For example, 5 (101) becomes 7 (111) and
        /// then 8, 4 becomes 7 and then 8, and 0 becomes 1. The result is capped at MaxArrayLength,
        /// and a collection already at that limit throws instead of growing.
        /// </summary>
        private void _GrowNextPowOf(uint TargetCapacity)
        {
            if (Capacity == Constants.MaxArrayLength)
            {
                ThrowHelper.Throw(ExceptionTypeTarget.Overflow,
                                  ThrowHelper.GetMessage(ExceptionMessageTemplate.ArraySizeLimitMessage, nameof(ContiguousCollection<T>)),
                                  nameof(_GrowNextPowOf));
            }

            TargetCapacity |= (TargetCapacity >> 1);
            TargetCapacity |= (TargetCapacity >> 2);
            TargetCapacity |= (TargetCapacity >> 4);
            TargetCapacity |= (TargetCapacity >> 8);
            TargetCapacity |= (TargetCapacity >> 16);

            TargetCapacity++;

            if (TargetCapacity > Constants.MaxArrayLength)
            {
                TargetCapacity = Constants.MaxArrayLength;
            }

            _SetCapacity(TargetCapacity);
        }

        /// <summary>
        /// Allocates an array of exactly TargetCapacity and copies as many leading items as fit. It
        /// then clears the old array, so a reference obtained earlier through GetArray reads
        /// default values after a resize.
        /// </summary>
        private void _SetCapacity(uint TargetCapacity)
        {
            if (TargetCapacity > Constants.MaxArrayLength)
            {
                ThrowHelper.Throw(ExceptionTypeTarget.Overflow,
                                  ThrowHelper.GetMessage(ExceptionMessageTemplate.ArraySizeLimitMessage, nameof(Capacity)),
                                  nameof(ContiguousCollection<T>));
            }

            Capacity = TargetCapacity;

            T[] New = new T[Capacity];
            Array.Copy(_Content, 0, New, 0, _Content.Length > Capacity ? (int)Capacity : _Content.Length);
            Array.Clear(_Content, 0, _Content.Length);

            _Content = New;
        }
        #endregion

        #region IContiguousCollection

        /// <summary>
        /// Runs under the static per-T lock, so the threshold for a type is measured at most once.
        /// Disabling only drops the threshold; the cached measurement is kept for the next enable.
        /// </summary>
        public void EnableParallelLookup(bool Enable)
        {
            lock (_LookupDelimiterLock)
            {
                // Asking for the current state returns at once, so the constructors' default false
                // costs only the lock.
                if (UsingParallelLookup == Enable)
                {
                    return;
                }

                if (Enable)
                {
                    // The first enable for this T appends default(T), times 10000 rounds of both
                    // search paths, and then removes the appended item again.
                    if (!_LookUpDelimiters.TryGetValue(typeof(T), out uint LookupDelimiter))
                    {
                        T dummy = default;
                        Stopwatch stopwatch = new Stopwatch();

                        TimeSpan same_cpu = new TimeSpan();
                        TimeSpan secondary_cpu = new TimeSpan();

                        Add(dummy);
                        for (int i = 0; i < 10000; i++)
                        {
                            // Count can never exceed uint.MaxValue, so this pass always scans
                            // sequentially; any non-empty collection exceeds 0, so the next pass
                            // always partitions.
                            _LookupDelimiter = uint.MaxValue;
                            Test(stopwatch, this, ref dummy, ref same_cpu);
                            _LookupDelimiter = 0;
                            Test(stopwatch, this, ref dummy, ref secondary_cpu);
                        }

                        RemoveAt((int)Count - 1);

                        // Integer ratio of parallel to sequential ticks, times
                        // _EffectiveProcessorCount: 30000 against 1000 ticks with 4 effective
                        // processors gives 30 × 4 = 120, so collections with more than 120 items
                        // then search in parallel.
                        LookupDelimiter = Convert.ToUInt32(secondary_cpu.Ticks / same_cpu.Ticks) * _EffectiveProcessorCount;
                        
                        _LookUpDelimiters.Add(typeof(T), LookupDelimiter);
                    }

                    _LookupDelimiter = LookupDelimiter;
                }
                else
                {
                    _LookupDelimiter = null;
                }

                UsingParallelLookup = Enable;
            }
        }

        /// <inheritdoc cref="IContiguousCollection{T}.GetArray"/>
        public ref readonly T[] GetArray() => ref _Content;

        #region ICollection

        /// <inheritdoc cref=" System.Collections.Generic.ICollection{T}.Count"/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int IReadOnlyCollection<T>.Count => (int)Count;

        /// <inheritdoc cref=" System.Collections.Generic.ICollection{T}.Count"/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int ICollection<T>.Count => (int)Count;

        /// <inheritdoc cref="IContiguousCollection{T}.Count"/>
        public uint Count { get; private set; }

        /// <inheritdoc cref="IContiguousCollection{T}.Capacity"/>
        public uint Capacity { get; private set; }

        /// <inheritdoc cref="IContiguousCollection{T}.UsingParallelLookup"/>
        public bool UsingParallelLookup { get; private set; }

        #endregion

        #region List

        public bool IsReadOnly => _Content.IsReadOnly;

        /// <inheritdoc cref="IReadOnlyContiguousCollection{T}.this[uint]"/>
        public T this[uint Index]
        {
            // The index must lie in the used range 0..Count-1, not anywhere within Capacity.
            get => _Content[Index.CheckRangeThrow<uint>(0, Count - 1)];

            set => _Content[Index.CheckRangeThrow<uint>(0, Count - 1)] = value;
        }

        /// <summary>List accessor by signed index.</summary>
        public T this[int index]
        {
            // A negative index casts to a large unsigned value (-1 becomes 4294967295) before the
            // unsigned accessor checks it.
            get => this[(uint)index];

            set => this[(uint)index] = value;
        }

        /// <inheritdoc cref="IList{T}.IndexOf(T)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int IndexOf(T item)
        {
            // Plain forward scan for the sequential path; it returns the position within Slice.
            int IndexOf(ReadOnlySpan<T> Slice, T Item)
            {
                for (int i = 0; i < Slice.Length; i++)
                {
                    if (_EqualityComparer.Equals(Slice[i], Item))
                    {
                        return i;
                    }
                }

                return -1;
            }

            int Result = -1;

            // For reference types, a null item returns -1 without any search, even when nulls are
            // stored. Value types, nullable ones included, always search.
            if (_IsValueTypeCollection || item != null)
            {
                if (Count > 0)
                {
                    // When parallel lookup is off, _LookupDelimiter is null, this comparison is
                    // false, and the sequential path is taken.
                    if (Count > _LookupDelimiter)
                    {
                        // Each partition gets Count / _EffectiveProcessorCount items plus
                        // _EffectiveProcessorCount more, so truncation can never create an extra
                        // partition. Count 10 with 4 effective processors gives LPC 2 and
                        // partitions of 6: (4,6), then (0,4).
                        uint LPC = Count / _EffectiveProcessorCount;
                        IEnumerable<(int Start, int Length)> Partitions = GetPartitions(Count, LPC + _EffectiveProcessorCount);

                        using var TokenSournce = new CancellationTokenSource();
                        CancellationToken Token = TokenSournce.Token;
                        // Result is shared by all tasks and only written while holding this lock.
                        object ResultLock = new object();

                        Partitions
                            .ForEach(Partition => Task.Run(() =>
                            {
                                // Searches the slice with the static overload, which returns -1
                                // once Token is cancelled; adding Partition.Start turns the match
                                // into an absolute index.
                                int FindIndex = ContiguousCollection<T>.IndexOf(new ReadOnlySpan<T>(_Content, Partition.Start, Partition.Length), item, Token);

                                if (FindIndex > -1)
                                {
                                    lock (ResultLock)
                                    {
                                        // Partitions finish in any order, so only the smallest
                                        // absolute index is kept.
                                        if (Result < 0 || Partition.Start + FindIndex < Result)
                                        {
                                            Result = Partition.Start + FindIndex;
                                        }
                                    }

                                    //only the first partition's match is sure to be the first occurrence.
                                    if (Partition.Start == 0)
                                    {
                                        TokenSournce.Cancel();
                                    }
                                }
                            }))
                            .WaitAll(Token);
                    }
                    else
                    {
                        Result = IndexOf(new ReadOnlySpan<T>(_Content, 0, (int)Count), item);
                    }
                }
            }

            return Result;
        }

        /// <inheritdoc cref="IList{T}.Insert(int, T)"/>
        public void Insert(int index, T item)
        {
            _AssertNotReadOnly();

            // The index may equal Count, which appends.
            index.CheckRangeThrow(0, (int)Count);

            // Grows once Count + 1 reaches Capacity, so Count 3 with Capacity 4 grows to 8 before
            // inserting.
            _EnsureCapacity(Count + 1u);

            if (index < Count)
            {
                // Moves the Count - index items from index one slot to the right: Count 3 with
                // index 1 moves slots 1..2 to 2..3.
                Array.Copy(_Content, index, _Content, index + 1, Count - index);
            }

            _Content[index] = item;

            Count++;
        }

        /// <inheritdoc cref="IList{T}.RemoveAt(int)"/>
        public void RemoveAt(int index)
        {
            _AssertNotReadOnly();

            index.CheckRangeThrow(0, (int)Count - 1);

            // Count drops first, so Count - index below is the number of items after index. Count
            // 4 with index 1 moves slots 2..3 down to 1..2, then clears slot 3.
            Count--;

            if (index < Count)
            {
                Array.Copy(_Content, index + 1, _Content, index, Count - index);
            }

            // Clearing the vacated last slot keeps every slot past Count at default and drops its
            // reference.
            _Content[Count] = default;
        }
        #endregion

        /// <inheritdoc cref="ICollection{T}.Add(T)"/>
        public void Add(T item)
        {
            _AssertNotReadOnly();

            _EnsureCapacity(Count);

            _Content[Count] = item;

            Count++;
        }

        /// <inheritdoc cref="ICollection{T}.Add(T)"/>
        public void AddRange([NotNull] ReadOnlySpan<T> Span)
        {
            _AssertNotReadOnly();

            _ = Span.AssertArgumentNotNull();

            // Unlike the other adds, this sizes the array to exactly Count plus the span length,
            // with no power-of-two rounding.
            uint RequestedCapacity = Count + (uint)Span.Length;

            if (RequestedCapacity > Capacity)
            {
                _SetCapacity(RequestedCapacity);
            }

            Span.CopyTo(new Span<T>(_Content, (int)Count, Span.Length));

            Count += (uint)Span.Length;
        }

        /// <inheritdoc cref="ICollection{T}.Add(T)"/>
        public void AddRange([NotNull] T[] Collection)
        {
            _AssertNotReadOnly();

            _AddRange(Collection.AssertArgumentNotNull());
        }

        /// <summary>
        /// Shared by the array overloads: grows as needed, copies the whole array after the used
        /// part and advances Count.
        /// </summary>
        private void _AddRange(T[] Collection)
        {
            uint ArrayLength = (uint)Collection.Length;

            _EnsureCapacity(ArrayLength + Count);

            Array.Copy(Collection, 0, _Content, Count, Collection.Length);

            Count += ArrayLength;
        }

        /// <inheritdoc cref="ICollection{T}.Add(T)"/>
        public void AddRange([NotNull] IEnumerable<T> Collection)
        {
            _AssertNotReadOnly();

            _ = Collection.AssertArgumentNotNull();

            // Count is reset to StartCount + AddCount at the end. The array and enumerable paths
            // already advance Count themselves, but the ICollection path copies straight into the
            // array and does not, so this final assignment makes all paths agree.
            uint StartCount = Count;
            uint AddCount;

            switch (Collection)
            {
                case T[] array:
                    AddCount = AddArray(array);
                    break;

                // Grows for the collection's Count, then lets the collection copy itself into the
                // slots just past Count.
                case ICollection<T> collection:
                    AddCount = AddCollection(collection);
                    break;

                case IEnumerable<T> enumerable:
                    AddCount = AddEnumerable(enumerable);
                    break;

                default:
                    throw new InvalidOperationException();
            }

            Count = StartCount + AddCount;

            uint AddArray(T[] array)
            {
                _AddRange(array);

                return (uint)array.Length;
            }

            uint AddCollection(ICollection<T> collection)
            {
                uint CollectionCount = (uint)collection.Count;

                _EnsureCapacity(CollectionCount + Count);

                collection.CopyTo(_Content, (int)Count);

                return CollectionCount;
            }

            // Adds one item at a time, so the array may grow several times along the way.
            uint AddEnumerable(IEnumerable<T> enumerable)
            {
                uint Added = 0;

                foreach (T item in enumerable)
                {
                    Add(item);
                    Added++;
                }

                return Added;
            }
        }

        /// <inheritdoc cref="ICollection{T}.Clear"/>
        public void Clear()
        {
            _AssertNotReadOnly();

            if (Count > 0)
            {
                // Clears the whole array, not just the used part, and keeps Capacity.
                Array.Clear(_Content, 0, _Content.Length);
                Count = 0;
            }
        }

        /// <summary>
        /// Shrinks the array to exactly Count. An empty collection drops to the shared empty array
        /// with Capacity 0, and its next Add then grows to 1.
        /// </summary>
        public void TrimExcess()
        {
            if (Count > 0)
            {
                if (Capacity > Count)
                {
                    _SetCapacity(Count);
                }
            }
            else
            {
                _Content = _Empty;
                Capacity = 0;
            }
        }

        /// <inheritdoc cref="ICollection{T}.Contains(T)"/>
        public bool Contains(T item) => IndexOf(item) > -1;

        /// <inheritdoc cref="ICollection{T}.CopyTo(T[], int)"/>
        public void CopyTo(T[] array, int arrayIndex) => Array.Copy(_Content, 0, array, arrayIndex, Count);

        /// <inheritdoc cref="ICollection{T}.Remove(T)"/>
        public bool Remove(T item)
        {
            _AssertNotReadOnly();

            // Only the first match that IndexOf finds is removed.
            int Index = IndexOf(item);

            if (Index > -1)
            {
                RemoveAt(Index);

                return true;
            }

            return false;
        }

        /// <inheritdoc cref="ICollection{T}"/>
        public IEnumerator<T> GetEnumerator() => new Enumerator(this);

        /// <inheritdoc cref="ICollection{T}"/>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion

        #region Threading Helpers

        /// <summary>
        /// Times a single IndexOf call for dummy and adds the time to timeSpan; resetting the
        /// stopwatch keeps each call's measurement separate.
        /// </summary>
        internal static void Test(Stopwatch stopwatch, IContiguousCollection<T> This, ref T dummy, ref TimeSpan timeSpan)
        {
            stopwatch.Start();
            This.IndexOf(dummy);
            stopwatch.Stop();

            timeSpan += stopwatch.Elapsed;
            stopwatch.Reset();
        }

        /// <summary>
        /// Returns -1 both when nothing matches and when cancellation stops the scan early, so a
        /// cancelled partition contributes no result.
        /// </summary>
        internal static int IndexOf(ReadOnlySpan<T> Slice, T Item, CancellationToken Token)
        {
            for (int i = 0; i < Slice.Length; i++)
            {
                if (Token.IsCancellationRequested)
                {
                    break;
                }

                if (_EqualityComparer.Equals(Slice[i], Item))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Cuts 0..Count into slices of LPC working backwards from the end; the slice yielded last
        /// starts at 0 and holds the remainder. Count 10 with LPC 6 yields (4,6), then (0,4), and
        /// Count 0 yields nothing.
        /// </summary>
        internal static IEnumerable<(int Start, int Length)> GetPartitions(long Count, long LPC)
        {
            long End = Count;

            while (End > 0)
            {
                bool LPC_LTE_END = End > LPC;
                long Start = LPC_LTE_END ? End - LPC : 0;
                long Length = LPC_LTE_END ? LPC : End;

                yield return ((int)Start, (int)Length);

                End -= LPC;
            }
        }
        #endregion
    }
}
