/*
 * Exercises ContiguousCollection as a growable list with uint and int indexers, its optional
 * parallel lookup, the factory that wraps an existing array, and IIndexedCollection, where each
 * item is built by a callback that receives the next index. The IIndexedCollection tests check
 * that items stay in index order even when callbacks finish out of order or run on many threads.
 * Each test builds its own collection, so no state is shared between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using GarsaNo.Collections;
using GarsaNo.Factories;
using GarsaNo.ObjectModel.Interfaces;

using Xunit;

namespace GarsaNo.Tests
{
    public class CollectionsTests
    {
        #region Caller types

        /// <summary>
        /// Equality with another Item compares both Index and Name, while CompareTo and IDistinct
        /// equality use only ID, which is Index; the TryGetValue check with a different name
        /// depends on the name being part of equality.
        /// </summary>
        private sealed class Item : IIndexed, IEquatable<Item>
        {
            public Item(uint Index, string Name) => (this.Index, this.Name) = (Index, Name);

            public uint Index { get; }
            public string Name { get; }
            public uint ID => Index;

            public int CompareTo(object Other) => CompareTo(Other as IDistinct<uint>);
            public int CompareTo(IDistinct<uint> Other) => ID.CompareTo(Other.ID);
            public bool Equals(IDistinct<uint> Other) => Other != null && ID == Other.ID;
            public bool Equals(Item Other) => Other != null && Index == Other.Index && Name == Other.Name;
            public override bool Equals(object Other) => Equals(Other as Item);
            /// <summary>
            /// Items with the same index but different names share a hash code, which is allowed
            /// because Equals also requires equal indexes.
            /// </summary>
            public override int GetHashCode() => (int)Index;
        }

        #endregion

        [Fact]
        public void ContiguousCollectionActsAsList()
        {
            var Numbers = new ContiguousCollection<int>();
            // Trace: 0,3,…,27; Insert puts 100 at slot 2; RemoveAt(0) drops 0; Remove(9) succeeds,
            // Remove(4) finds nothing; then the four AddRange overloads (array, list, span, lazy
            // sequence) append seven values, giving the 17 items checked below.
            for (int i = 0; i < 10; i++) { Numbers.Add(i * 3); }
            Numbers.Insert(2, 100);
            Numbers.RemoveAt(0);
            Assert.True(Numbers.Remove(9));
            Assert.False(Numbers.Remove(4));
            Numbers.AddRange(new[] { 7, 8 });
            Numbers.AddRange(new List<int> { 1, 2 });
            Numbers.AddRange(new ReadOnlySpan<int>(new[] { 4 }));
            Numbers.AddRange(Enumerable.Range(50, 3));

            Assert.Equal(new[] { 3, 100, 6, 12, 15, 18, 21, 24, 27, 7, 8, 1, 2, 4, 50, 51, 52 }, Numbers);
            Assert.Equal(3, Numbers.IndexOf(12));
            Assert.False(Numbers.Contains(5));

            // Both the uint and the int indexer read and write the same slots.
            Numbers[1u] = 101;
            Numbers[2] = 60;
            Assert.Equal(101, Numbers[1]);
            Assert.Equal(60, Numbers[2u]);

            // The copy starts at offset 1 of an 18-slot array, so the 17 items fill slots 1 to 17
            // and slot 0 stays 0.
            var Copy = new int[18];
            Numbers.CopyTo(Copy, 1);
            Assert.Equal(Numbers, Copy.Skip(1));

            // Growth has left spare room beyond the 17 items; TrimExcess cuts Capacity to exactly
            // Count, and GetArray returns the backing array, whose length follows Capacity.
            Assert.Equal(32u, Numbers.Capacity);
            Numbers.TrimExcess();
            Assert.Equal(17u, Numbers.Capacity);
            Assert.Equal(Numbers.Capacity, (uint)Numbers.GetArray().Length);

            // An index equal to Count is already out of range, and ParamName holds the method name
            // "AddRange", not the argument's name.
            Assert.Throws<ArgumentOutOfRangeException>(() => Numbers[Numbers.Count]);
            Assert.Throws<ArgumentOutOfRangeException>(() => Numbers.RemoveAt((int)Numbers.Count));
            Assert.Throws<ArgumentOutOfRangeException>(() => Numbers.Insert(-1, 0));
            Assert.Equal("AddRange", Assert.Throws<ArgumentNullException>(() => Numbers.AddRange((int[])null)).ParamName);

            // Clear keeps the capacity; only the following TrimExcess brings it to zero.
            Numbers.Clear();
            Numbers.TrimExcess();
            Assert.Equal(0u, Numbers.Count);
            Assert.Equal(0u, Numbers.Capacity);
        }

        [Fact]
        public void ParallelLookupFindsItemsAndKeepsCallersItems()
        {
            // The true flag turns on parallel lookup at construction. With 200000 copies of 7,
            // IndexOf must still report the first match, 0, not whichever slot a worker reaches
            // first.
            var Large = new ContiguousCollection<int>(Enumerable.Range(0, 200000), true);
            Assert.True(Large.UsingParallelLookup);
            Assert.Equal(200000u, Large.Count);
            Assert.Equal(123456, Large.IndexOf(123456));
            Assert.Equal(-1, Large.IndexOf(-5));
            Assert.Equal(0, new ContiguousCollection<int>(Enumerable.Repeat(7, 200000), true).IndexOf(7));

            var Words = new ContiguousCollection<string>(new[] { "alpha", "beta", "gamma" }, true);
            Assert.Equal(new[] { "alpha", "beta", "gamma" }, Words);
            Assert.Equal(2, Words.IndexOf("gamma"));

            // Switching parallel lookup on and off after construction leaves the contents and
            // their order unchanged.
            var Longs = new ContiguousCollection<long>(new long[] { 0, 1, 2 });
            Longs.EnableParallelLookup(true);
            Assert.Equal(new long[] { 0, 1, 2 }, Longs);
            Longs.EnableParallelLookup(false);
            Assert.False(Longs.UsingParallelLookup);
        }

        [Fact]
        public void WrapArrayWrapsAndGrows()
        {
            // The wrapped array's length becomes the capacity (3), so Add(8) has to grow storage
            // before appending.
            var Wrapped = CollectionsFactory.WrapArray(new[] { 5, 6, 7 });
            Assert.Equal(3u, Wrapped.Count);
            Assert.Equal(3u, Wrapped.Capacity);
            Assert.Equal(2, Wrapped.IndexOf(7));
            Wrapped.Add(8);
            Assert.Equal(new[] { 5, 6, 7, 8 }, Wrapped);
        }

        [Fact]
        public void IIndexedCollectionKeepsIndexOrder()
        {
            var Items = new IIndexedCollection<Item>();
            // Forty concurrent adds each get a distinct index from 0 to 39, and enumeration yields
            // them in index order whatever order the threads finished in.
            Parallel.For(0, 40, _ => Items.IndexedObjectAdd(Index => new Item(Index, "item" + Index)));

            Assert.Equal(40, Items.Count);
            Assert.Equal(Enumerable.Range(0, 40).Select(i => (uint)i), Items.Select(Each => Each.Index));
            Assert.Equal("item7", Items.ElementWithIndexOrDefault(7).Name);
            Assert.Null(Items.ElementWithIndexOrDefault(999));

            Assert.True(Items.TryGetValue(new Item(5, "item5"), out Item Found));
            Assert.Equal(5u, Found.Index);
            Assert.False(Items.TryGetValue(new Item(5, "other"), out _));
            Assert.True(Items.TryGetValue(Each => Each.Name == "item9", out Found));
            Assert.Equal(9u, Found.Index);
            Assert.Equal(12u, Items.IndexOfElement(new Item(12, "item12")));

            // A callback that returns an item whose Index differs from the one it was given throws
            // InvalidOperationException, and that index is not used up: the next add still
            // receives 40.
            Assert.Throws<InvalidOperationException>(() => Items.IndexedObjectAdd(Index => new Item(Index + 1, "wrong")));
            Assert.Equal(40u, Items.IndexedObjectAdd(Index => new Item(Index, "next")).Index);
            Assert.Equal("next", Items.Last().Name);

            // Clear resets the index counter, so the next item gets index 0 again.
            Items.Clear();
            Assert.Equal(0u, Items.IndexedObjectAdd(Index => new Item(Index, "first")).Index);
        }

        [Fact]
        public async Task IIndexedCollectionSortsItemsAddedOutOfOrder()
        {
            // The first add receives index 0 and then blocks inside its callback; the second gets
            // index 1 and completes first, so only "early" is visible until the gate opens and
            // "late" is placed ahead of it.
            var Items = new IIndexedCollection<Item>();
            using var Started = new ManualResetEventSlim();
            using var Gate = new ManualResetEventSlim();
            Task First = Task.Run(() => Items.IndexedObjectAdd(Index => { Started.Set(); Gate.Wait(); return new Item(Index, "late"); }));
            Started.Wait();
            Items.IndexedObjectAdd(Index => new Item(Index, "early"));
            Assert.Equal(new[] { "early" }, Items.Select(Each => Each.Name));
            Gate.Set();
            await First;

            Assert.Equal(new[] { "late", "early" }, Items.Select(Each => Each.Name));

            // Clear runs while a callback still holds an index from before the clear; that item is
            // not added once it returns, and numbering restarts at 0.
            Started.Reset();
            Gate.Reset();
            First = Task.Run(() => Items.IndexedObjectAdd(Index => { Started.Set(); Gate.Wait(); return new Item(Index, "cleared"); }));
            Started.Wait();
            Items.Clear();
            Gate.Set();
            await First;
            Assert.Empty(Items);
            Assert.Equal(0u, Items.IndexedObjectAdd(Index => new Item(Index, "first")).Index);
        }
    }
}
