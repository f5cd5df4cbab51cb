/*
 * Tests ThrowHelper's null checks, message templates and mapping from ExceptionTypeTarget to
 * exception types, then range checks, MicrosoftMemory buffer renting and cache keys, and
 * SystemNumerics min/max helpers. Several assertions pin exact outputs (messages, ParamName
 * values, a hash result), so changing formats or formulas in those helpers will fail them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;

using GarsaNo.Extensions.System;
using GarsaNo.Extensions.System.Collections.Generic;
using GarsaNo.Extensions.Utilities;
using GarsaNo.Utilities;
using GarsaNo.Utilities.Enums;

using Xunit;

namespace GarsaNo.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void ThrowHelperAssertsAndMapsExceptions()
        {
            // ParamName receives the operation name "Save", and the message is built from the
            // template with "Name" filled in; a non-null argument is returned unchanged.
            string Nothing = null;
            var Null = Assert.Throws<ArgumentNullException>(() =>
                ThrowHelper.AssertArgumentNotNull(Nothing, ThrowHelper.GetParameters(ExceptionMessageTemplate.ArgumentNullMessage, "Name"), "Save"));
            Assert.Equal("Save", Null.ParamName);
            Assert.StartsWith("Argument Null Exception Argument Name Cannot Be Null.", Null.Message);
            Assert.Equal("kept", ThrowHelper.AssertArgumentNotNull("kept"));

            // ArgumentType and UnknownEnum share types with Argument and ArgumentOutOfRange; the
            // count check fails as soon as an enum member is added without a mapping here.
            var Expected = new Dictionary<ExceptionTypeTarget, Type>
            {
                [ExceptionTypeTarget.Argument] = typeof(ArgumentException),
                [ExceptionTypeTarget.ArgumentNull] = typeof(ArgumentNullException),
                [ExceptionTypeTarget.ArgumentOutOfRange] = typeof(ArgumentOutOfRangeException),
                [ExceptionTypeTarget.ArgumentType] = typeof(ArgumentException),
                [ExceptionTypeTarget.InvalidOperation] = typeof(InvalidOperationException),
                [ExceptionTypeTarget.IO] = typeof(IOException),
                [ExceptionTypeTarget.NotSupported] = typeof(NotSupportedException),
                [ExceptionTypeTarget.Overflow] = typeof(OverflowException),
                [ExceptionTypeTarget.UnknownEnum] = typeof(ArgumentOutOfRangeException),
            };
            Assert.Equal(Enum.GetValues(typeof(ExceptionTypeTarget)).Length, Expected.Count);
            foreach (var Pair in Expected)
            {
                // IsType requires the exact type, so a subclass would fail.
                Assert.IsType(Pair.Value, ThrowHelper.GetException(Pair.Key, "m", "Op"));
            }

            Assert.Equal("Unexpected End of Stream.", ThrowHelper.GetParameters(ExceptionMessageTemplate.EOFMessage, "Stream").GetMessage());
            // A null message parameter set yields an empty string.
            Assert.Equal(string.Empty, ThrowHelper.GetMessage(null));
        }

        [Fact]
        public void CheckRangeThrowBoundsValues()
        {
            // A value in range is returned; an optional third argument picks the exception kind,
            // and for the tuple any element outside the bounds (9 here) throws.
            Assert.Equal(5, 5.CheckRangeThrow(0, 9));
            Assert.Throws<ArgumentOutOfRangeException>(() => 10.CheckRangeThrow(0, 9));
            Assert.Throws<OverflowException>(() => 10.CheckRangeThrow(0, 9, ExceptionTypeTarget.Overflow));
            Assert.Throws<ArgumentOutOfRangeException>(() => (1, 9).CheckRangeThrow(0, 3));
            // A negative chunk size throws, with ParamName "Chunk".
            Assert.Equal("Chunk", Assert.Throws<ArgumentOutOfRangeException>(() => IListExtensions.Chunk(new List<int> { 1 }, -1)).ParamName);
        }

        [Fact]
        public void MicrosoftMemoryRentsAndReturnsBuffers()
        {
            // A rented buffer may be longer than asked for and is given back with ReturnBuffer.
            int[] Buffer = MicrosoftMemory.RentBuffer<int>(10);
            Assert.True(Buffer.Length >= 10);
            Buffer[0] = 42;
            MicrosoftMemory.ReturnBuffer(Buffer);

            int[] Seen = null;
            // Even after a buffer holding 42 was returned, the span handed to the callback with
            // the true flag reads all zeros.
            MicrosoftMemory.RentBuffer<int>(10, Pool => Seen = Pool.ToArray(), true);
            Assert.All(Seen, Each => Assert.Equal(0, Each));

            Assert.Empty(MicrosoftMemory.RentBuffer<int>(0));
            MicrosoftMemory.ResetPool<int>();
            Assert.True(MicrosoftMemory.RentBuffer<int>(3).Length >= 3);

            // Keys are repeatable for the same type and member and differ by type, including tuple
            // element types.
            Assert.Equal(MicrosoftMemory.GetorCreateCacheKey(typeof(int), "Member"), MicrosoftMemory.GetorCreateCacheKey(typeof(int), "Member"));
            Assert.NotEqual(MicrosoftMemory.GetorCreateCacheKey(typeof(int), "Member"), MicrosoftMemory.GetorCreateCacheKey(typeof(long), "Member"));
            Assert.NotEqual(MicrosoftMemory.GetorCreateCacheKey(typeof((int, int)), "Member"), MicrosoftMemory.GetorCreateCacheKey(typeof((long, long)), "Member"));
            // A length above int.MaxValue cannot be rented and throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => MicrosoftMemory.RentBuffer<int>((ulong)int.MaxValue + 1));
        }

        [Fact]
        public void SystemNumericsFindsMinMax()
        {
            // Min and max are taken per component, so each result can mix vectors; for X, 1, -3
            // and 0 give -3 and 1.
            var V3 = SystemNumerics.GetMinMax(new[] { new Vector3(1, 5, -2), new Vector3(-3, 2, 8), new Vector3(0, 9, 1) });
            Assert.Equal((new Vector3(-3, 2, -2), new Vector3(1, 9, 8)), V3);
            var V2 = SystemNumerics.GetMinMax(new[] { new Vector2(1, 5), new Vector2(-3, 2), new Vector2(0, 9) });
            Assert.Equal((new Vector2(-3, 2), new Vector2(1, 9)), V2);
            var V4 = SystemNumerics.GetMinMax(new[] { new Vector4(1, 5, -2, 4), new Vector4(-3, 2, 8, -4), new Vector4(0, 9, 1, 0) });
            Assert.Equal((new Vector4(-3, 2, -2, -4), new Vector4(1, 9, 8, 4)), V4);

            var T2 = SystemNumerics.GetMinMax(new List<(float, float)> { (1, 5), (-3, 2), (0, 9) });
            Assert.Equal(((-3f, 2f), (1f, 9f)), T2);
            var T3 = SystemNumerics.GetMinMax(new List<(float, float, float)> { (1, 5, -2), (-3, 2, 8), (0, 9, 1) });
            Assert.Equal(((-3f, 2f, -2f), (1f, 9f, 8f)), T3);
            var T4 = SystemNumerics.GetMinMax(new List<(float, float, float, float)> { (1, 5, -2, 4), (-3, 2, 8, -4), (0, 9, 1, 0) });
            Assert.Equal(((-3f, 2f, -2f, -4f), (1f, 9f, 8f, 4f)), T4);

            // An empty list has no min or max and throws; CombineHashes is pinned to an exact
            // value, so changing its formula breaks this line.
            Assert.Throws<InvalidOperationException>(() => SystemNumerics.GetMinMax(new List<(float, float)>()));
            Assert.Equal(35, SystemNumerics.CombineHashes(1, 2));
        }
    }
}
