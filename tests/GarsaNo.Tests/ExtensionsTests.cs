/*
 * Covers a set of extension methods: padding streams and collections to a boundary, ForEach,
 * SequenceToString, Chunk and CopyTo on sequences, multiset comparison across numeric types, enum
 * descriptions, random single-precision draws, slicing of ISlice, and the debugger view proxies.
 * ByteSlice and Colour are small local types that give these extensions something to work on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

using GarsaNo.Collections;
using GarsaNo.Diagnostics.Debugging.ViewProxies;
using GarsaNo.Events;
using GarsaNo.Events.Enums;
using GarsaNo.Extensions.DataModel;
using GarsaNo.Extensions.System;
using GarsaNo.Extensions.System.Collections;
using GarsaNo.Extensions.System.Collections.Generic;
using GarsaNo.Extensions.System.IO;
using GarsaNo.ObjectModel.Memory.Interfaces;

using Xunit;

namespace GarsaNo.Tests
{
    public class ExtensionsTests
    {
        #region Caller types

        /// <summary>
        /// Red carries a Description attribute and Blue has none, which must give an empty string.
        /// </summary>
        private enum Colour
        {
            [Description("Bright red")] Red,
            Blue,
        }

        private sealed class ByteSlice : ISlice<byte>
        {
            private readonly byte[] _Bytes;

            public ByteSlice(params byte[] Bytes) => _Bytes = Bytes;

            public ReadOnlySpan<byte> Content => _Bytes;
            public IEnumerator<byte> GetEnumerator() => ((IEnumerable<byte>)_Bytes).GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        #endregion

        [Fact]
        public void AlignToBoundaryPadsAndZeroFills()
        {
            // Five bytes padded to a multiple of 4 gain three fill bytes (8 total); the list goes
            // from 3 to 4, and the contiguous collection from 5 to 8.
            var Stream = new MemoryStream();
            Stream.Write(new byte[5], 0, 5);
            Stream.AlignToBoundary(4, 0xFF);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0xFF, 0xFF, 0xFF }, Stream.ToArray());

            var List = new List<byte> { 1, 2, 3 };
            List.AlignToBoundary(4, 9);
            Assert.Equal(new byte[] { 1, 2, 3, 9 }, List);

            var Contiguous = new ContiguousCollection<byte>(new byte[5]);
            Contiguous.AlignToBoundary(8, 7);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 7, 7, 7 }, Contiguous);

            // Without a fill value the set gains a 0, growing from one element to the boundary of
            // 2.
            var Set = new HashSet<byte> { 1 };
            Set.AlignToBoundary(2);
            Assert.Equal(new byte[] { 0, 1 }, Set.OrderBy(Each => Each));

            // Four bytes already fit the default boundary, so nothing is added.
            var Aligned = new List<byte> { 1, 2, 3, 4 };
            Aligned.AlignToBoundary();
            Assert.Equal(4, Aligned.Count);

            // Despite its name, Zero fills with the given value and returns the same array.
            Assert.Equal(new[] { 7, 7, 7 }, new int[3].Zero(7));
        }

        [Fact]
        public void EnumerableHelpersVisitJoinChunkAndCopy()
        {
            IEnumerable<int> Numbers = new List<int> { 1, 2, 3 };
            int Sum = 0;
            Numbers.ForEach(Each => { Sum += Each; });
            Assert.Equal(6, Sum);
            // The selector form of ForEach returns the projected values, while the action form
            // only visits them.
            Assert.Equal(new[] { 2, 4, 6 }, Numbers.ForEach(Each => Each * 2));

            IEnumerable Untyped = new ArrayList { 1, 2, 3 };
            // Sum goes from 6 to 12; the parameterless selector ignores the element and yields one
            // result per item.
            Untyped.ForEach(Each => { Sum += (int)Each; });
            Assert.Equal(12, Sum);
            Assert.Equal(new[] { "1", "2", "3" }, Untyped.ForEach(Each => Each.ToString()));
            Assert.Equal(new[] { 0, 0, 0 }, Untyped.ForEach(() => 0));

            Span<int> Span = new[] { 1, 2 };
            // Span adds 1+2 and the read-only span adds 3, bringing Sum to 18.
            Span.ForEach(Each => Sum += Each);
            ReadOnlySpan<int> ReadOnly = new[] { 3 };
            ReadOnly.ForEach(Each => Sum += Each);
            Assert.Equal(18, Sum);

            Assert.Equal("1, 2, 3", Numbers.SequenceToString(", "));
            Assert.Equal("123", Numbers.SequenceToString());
            Assert.Equal("1, 2", ((Span<int>)new[] { 1, 2 }).SequenceToString(", "));
            Assert.Equal("3", ReadOnly.SequenceToString());
            // A null element renders as empty text but still gets a separator, so null then "a"
            // gives ", a".
            Assert.Equal(", a", ((IEnumerable<string>)new[] { null, "a" }).SequenceToString(", "));
            Assert.Equal("a", new[] { "a", null }.SequenceToString());

            // Seven items in chunks of 3 give 3, 3 and a final chunk of 1.
            var Chunks = Enumerable.Range(1, 7).ToList().Chunk(3);
            Assert.Equal(new[] { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7 } }, Chunks);

            var Target = new int[5];
            // The extension is called statically so List's own CopyTo is not chosen; the copy
            // starts at offset 1.
            IReadOnlyCollectionExtensions.CopyTo(new List<int> { 1, 2, 3 }, Target, 1);
            Assert.Equal(new[] { 0, 1, 2, 3, 0 }, Target);
            // The one-argument call resolves to the extension; three items do not fit in two
            // slots, and ParamName names the method.
            Assert.Equal("CopyTo", Assert.Throws<ArgumentOutOfRangeException>(() => new List<int> { 1, 2, 3 }.AsReadOnly().CopyTo(new int[2])).ParamName);
            Assert.Throws<ArgumentNullException>(() => Numbers.ForEach((Action<int>)null));
        }

        [Fact]
        public void IsEquivalentToAndToNumericCompareAcrossTypes()
        {
            // Comparison is order-free and value-based across numeric types (1 matches 1 as int, 2
            // matches 2.0); counts must match, duplicates count, and nulls pair with nulls.
            Assert.True(new[] { 1, 2, 3 }.IsEquivalentTo(new object[] { 3L, 2.0, 1 }));
            Assert.False(new[] { 1, 2, 3 }.IsEquivalentTo(new long[] { 3, 2, 4 }));
            Assert.True(new[] { "a", null }.IsEquivalentTo(new[] { null, "a" }));
            Assert.False(new[] { 1, 2 }.IsEquivalentTo(new long[] { 1, 2, 3 }));
            Assert.False(new[] { 1, 1, 2 }.IsEquivalentTo(new[] { 1, 3, 2 }));
            Assert.True(new[] { 1, 2 }.IsEquivalentTo(Enumerable.Range(1, 2)));
            Assert.True(new object[] { 1, null }.IsEquivalentTo(new object[] { null, 1 }));

            Assert.True(new ArrayList { 1, 2, 3 }.IsEquivalentTo(new ArrayList { 3L, 2.0, 1 }));
            Assert.False(new ArrayList { 1, 2, 3 }.IsEquivalentTo(new ArrayList { 3L, 2L, 4L }));
            Assert.False(new ArrayList { 1, 2 }.IsEquivalentTo(new ArrayList { 1, 2, 3 }));
            Assert.False(new ArrayList { 1, 1, 2 }.IsEquivalentTo(new ArrayList { 1, 3, 2 }));
            Assert.True(new ArrayList { 1, 2 }.IsEquivalentTo(Enumerable.Range(1, 2)));
            Assert.True(new ArrayList { 1, null }.IsEquivalentTo(new ArrayList { null, 1 }));

            // The scalar form compares 5 and 5L by value.
            Assert.Equal(42, "42".ToNumeric<int>());
            Assert.True(5.IsEquivalentTo(5L));
            Assert.False(5.IsEquivalentTo(6.0));
        }

        [Fact]
        public void GetDescriptionReadsTheAttribute()
        {
            Assert.Equal("Bright red", Colour.Red.GetDescription());
            Assert.Equal(string.Empty, Colour.Blue.GetDescription());
        }

        [Fact]
        public void NextSingleDrawsFiniteSeededValues()
        {
            // The seeded draws take both signs, so the range is not the non-negative one of
            // NextDouble; over 990 of 1000 must be distinct, and equal seeds give equal values.
            var Random = new Random(7);
            float[] Draws = Enumerable.Range(0, 1000).Select(_ => RandomExtensions.NextSingle(Random)).ToArray();
            Assert.All(Draws, Each => Assert.True(float.IsFinite(Each)));
            Assert.Contains(Draws, Each => Each < 0);
            Assert.Contains(Draws, Each => Each > 0);
            Assert.True(Draws.Distinct().Count() > 990);
            Assert.Equal(RandomExtensions.NextSingle(new Random(3)), RandomExtensions.NextSingle(new Random(3)));
        }

        [Fact]
        public void SliceCutsACallersSlice()
        {
            // Slice(1) runs from the offset to the end, Slice(1, 2) takes two items, and a null
            // slice gives an empty span.
            var Slice = new ByteSlice(10, 20, 30, 40);
            Assert.Equal(new byte[] { 20, 30, 40 }, Slice.Slice(1).ToArray());
            Assert.Equal(new byte[] { 20, 30 }, Slice.Slice(1, 2).ToArray());
            Assert.True(((ISlice<byte>)null).Slice(1).IsEmpty);
        }

        [Fact]
        public void DebuggerViewsShowTheirSource()
        {
            // The view keeps its items in a private _Items property, read by reflection here,
            // which returns an int array of the source contents.
            var View = new ReadOnlyCollectionDebugView<int>(new ContiguousCollection<int>(new[] { 4, 5 }));
            var Items = typeof(ReadOnlyCollectionDebugView<int>).GetProperty("_Items", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(new[] { 4, 5 }, (int[])Items.GetValue(View));

            Assert.Equal(new[] { 1, 2 }, new EnumerableResultsDebugView<int>(new[] { 1, 2 }));

            var Progress = new ProgressEventArgsDebugView<IOException>(new ProgressEventArgs<IOException>(0.25f, null, EventType.Exception));
            Assert.Equal(0.25f, Progress.Progress);
            Assert.Equal(EventType.Exception, Progress.Type);

            // A null source throws with ParamName ".ctor".
            Assert.Equal(".ctor", Assert.Throws<ArgumentNullException>(() => new EnumerableResultsDebugView<int>(null)).ParamName);
        }
    }
}
