/*
 * Computes the per-component minimum and maximum over collections of 2-, 3- and 4-component float
 * vectors, taking either System.Numerics vectors in an IList or float tuples in an IEnumerable,
 * and also combines two hash codes. Each GetMinMax rents a float buffer from MicrosoftMemory and
 * splits it into three equal spans: the running minimum, the running maximum and the element being
 * compared. It seeds both running spans with the first element and folds every later element
 * through _GetVectorMinMax. Results leave the rent callback through captured locals, and
 * RentBuffer returns the buffer to the pool after the callback ends. The tuple overloads get their
 * enumerator from _GetEnumerator, which has already moved onto the first element.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

namespace GarsaNo.Utilities
{
    public static class SystemNumerics
    {
        /// <summary>
        /// Returns an enumerator already advanced onto the first element, so callers read Current
        /// as their seed before their own MoveNext loop. MemberName is passed to the null assertion
        /// as the source named in its ArgumentNullException.
        /// </summary>
        private static IEnumerator<T> _GetEnumerator<T>(IEnumerable<T> Enumerable, [global::System.Runtime.CompilerServices.CallerMemberName] string MemberName = "")
        {
            ThrowHelper.AssertArgumentNotNull(Enumerable, new ExceptionMessageParameters(Enums.ExceptionMessageTemplate.ArgumentNullMessage, typeof(IEnumerable<T>).FullName), MemberName);
            var Enumerator = Enumerable?.GetEnumerator();
            // An empty sequence throws InvalidOperationException built from the
            // InvalidStateMessage template, and the member named in its text is _GetEnumerator
            // rather than the caller.
            if (!Enumerator.MoveNext()) { ThrowHelper.Throw(Enums.ExceptionTypeTarget.InvalidOperation, ThrowHelper.GetMessage(Enums.ExceptionMessageTemplate.InvalidStateMessage, $"Empty {typeof(IEnumerable<T>).FullName} Enumerator"), nameof(_GetEnumerator)); }
            return Enumerator;
        }

        /// <summary>
        /// Rotates h1 left by 5 bits, adds h1 and XORs in h2, and the addition wraps in the default
        /// unchecked context. Example: h1 = 1 and h2 = 2 give a rotation of 32, plus 1 is 33, XOR 2
        /// is 35.
        /// </summary>
        public static int CombineHashes(int h1, int h2) => (((h1 << 5) | ((int)((uint)h1 >> 27))) + h1) ^ h2;



        #region [====== Get Min Max ======]
        /// <summary>
        /// Updates MinSpan and MaxSpan in place, one component at a time; the loop runs over
        /// CompareSpan.Length, so both target spans must be at least that long.
        /// </summary>
        private static void _GetVectorMinMax(Span<float> MinSpan, Span<float> MaxSpan, ReadOnlySpan<float> CompareSpan)
        {
            for (int i = 0; i < CompareSpan.Length; i++)
            {
                // Math.Min and Math.Max on float return NaN when either operand is NaN, so a NaN
                // component makes that component's minimum and maximum NaN from then on.
                MinSpan[i] = Math.Min(CompareSpan[i], MinSpan[i]);
                MaxSpan[i] = Math.Max(CompareSpan[i], MaxSpan[i]);
            }
        }
        /// <summary>
        /// Gets the minimum and maximum values for each component in a vector collection.
        /// </summary>
        /// <returns>A tuple containing the Min and Max of the collection</returns>
        public static (Vector4 Min, Vector4 Max) GetMinMax(IList<Vector4> Values)
        {
            // The Zero defaults are only what is returned if the callback never assigns them; with
            // at least one element both are overwritten.
            Vector4 Min = Vector4.Zero, Max = Vector4.Zero;
            // Twelve floats hold three 4-float spans. The rented array may be longer and may still
            // hold values from an earlier renter, but every slot read below is written first, so
            // the buffer is returned without clearing.
            MicrosoftMemory.RentBuffer<float>(12, (Pool) =>
            {
                var MinSpan = new Span<float>(Pool, 0, 4);
                var MaxSpan = new Span<float>(Pool, 4, 4);
                var CompareSpan = new Span<float>(Pool, 8, 4);
                // The first element seeds both the minimum and the maximum, so the list must hold
                // at least one element.
                MinSpan[0] = Values[0].X; MinSpan[1] = Values[0].Y; MinSpan[2] = Values[0].Z; MinSpan[3] = Values[0].W;
                MaxSpan[0] = Values[0].X; MaxSpan[1] = Values[0].Y; MaxSpan[2] = Values[0].Z; MaxSpan[3] = Values[0].W;

                // Starts at index 1 because element 0 is already the seed. Example: (1,5,0,0) then
                // (3,2,0,4) leaves Min (1,2,0,0) and Max (3,5,0,4).
                for (int ij = 1; ij < Values.Count; ij++)
                {
                    CompareSpan[0] = Values[ij].X; CompareSpan[1] = Values[ij].Y; CompareSpan[2] = Values[ij].Z; CompareSpan[3] = Values[ij].W;
                    _GetVectorMinMax(MinSpan, MaxSpan, CompareSpan);
                }
                Min = new Vector4(MinSpan[0], MinSpan[1], MinSpan[2], MinSpan[3]);
                Max = new Vector4(MaxSpan[0], MaxSpan[1], MaxSpan[2], MaxSpan[3]);
            });
            // RentBuffer runs the callback synchronously before returning, so Min and Max already
            // hold the results here.
            return (Min, Max);
        }
        /// <summary>
        /// Gets the minimum and maximum values for each component in a vector collection.
        /// </summary>
        /// <returns>A tuple containing the Min and Max of the collection</returns>
        public static ((float X, float Y, float Z, float W) Min, (float X, float Y, float Z, float W) Max) GetMinMax(IEnumerable<(float X, float Y, float Z, float W)> Values)
        {
            (float X, float Y, float Z, float W) Min = default, Max = default;
            // Null or empty input throws here, before any buffer is rented, and the enumerator
            // comes back positioned on the first element.
            var Enumerator = _GetEnumerator(Values, "GetMinMax");
            MicrosoftMemory.RentBuffer<float>(12, (Pool) =>
            {
                var MinSpan = new Span<float>(Pool, 0, 4);
                var MaxSpan = new Span<float>(Pool, 4, 4);
                var CompareSpan = new Span<float>(Pool, 8, 4);
                // Current is the first element, already reached inside _GetEnumerator, so it seeds
                // both running spans without another MoveNext.
                MinSpan[0] = Enumerator.Current.X; MinSpan[1] = Enumerator.Current.Y; MinSpan[2] = Enumerator.Current.Z; MinSpan[3] = Enumerator.Current.W;
                MaxSpan[0] = Enumerator.Current.X; MaxSpan[1] = Enumerator.Current.Y; MaxSpan[2] = Enumerator.Current.Z; MaxSpan[3] = Enumerator.Current.W;

                // Visits the second element onward, since the first was consumed by the seed
                // above.
                while (Enumerator.MoveNext())
                {
                    CompareSpan[0] = Enumerator.Current.X; CompareSpan[1] = Enumerator.Current.Y; CompareSpan[2] = Enumerator.Current.Z; CompareSpan[3] = Enumerator.Current.W;
                    _GetVectorMinMax(MinSpan, MaxSpan, CompareSpan);
                }
                Min = (MinSpan[0], MinSpan[1], MinSpan[2], MinSpan[3]);
                Max = (MaxSpan[0], MaxSpan[1], MaxSpan[2], MaxSpan[3]);
            });
            return (Min, Max);
        }
        /// <summary>
        /// Gets the minimum and maximum values for each component in a vector collection.
        /// </summary>
        /// <returns>A tuple containing the Min and Max of the collection</returns>
        public static (Vector3 Min, Vector3 Max) GetMinMax(IList<Vector3> Values)
        {
            Vector3 Min = Vector3.Zero, Max = Vector3.Zero;
            // Nine floats hold three 3-float spans: the minimum at offset 0, the maximum at 3 and
            // the compared element at 6.
            MicrosoftMemory.RentBuffer<float>(9, (Pool) =>
            {
                var MinSpan = new Span<float>(Pool, 0, 3);
                var MaxSpan = new Span<float>(Pool, 3, 3);
                var CompareSpan = new Span<float>(Pool, 6, 3);
                MinSpan[0] = Values[0].X; MinSpan[1] = Values[0].Y; MinSpan[2] = Values[0].Z;
                MaxSpan[0] = Values[0].X; MaxSpan[1] = Values[0].Y; MaxSpan[2] = Values[0].Z;

                for (int ij = 1; ij < Values.Count; ij++)
                {
                    CompareSpan[0] = Values[ij].X; CompareSpan[1] = Values[ij].Y; CompareSpan[2] = Values[ij].Z;
                    _GetVectorMinMax(MinSpan, MaxSpan, CompareSpan);
                }
                Min = new Vector3(MinSpan[0], MinSpan[1], MinSpan[2]);
                Max = new Vector3(MaxSpan[0], MaxSpan[1], MaxSpan[2]);
            });
            return (Min, Max);
        }
        /// <summary>
        /// Gets the minimum and maximum values for each component in a vector collection.
        /// </summary>
        /// <returns>A tuple containing the Min and Max of the collection</returns>
        public static ((float X, float Y, float Z) Min, (float X, float Y, float Z) Max) GetMinMax(IEnumerable<(float X, float Y, float Z)> Values)
        {
            (float X, float Y, float Z) Min = default, Max = default;
            var Enumerator = _GetEnumerator(Values, "GetMinMax");
            MicrosoftMemory.RentBuffer<float>(9, (Pool) =>
            {
                var MinSpan = new Span<float>(Pool, 0, 3);
                var MaxSpan = new Span<float>(Pool, 3, 3);
                var CompareSpan = new Span<float>(Pool, 6, 3);
                MinSpan[0] = Enumerator.Current.X; MinSpan[1] = Enumerator.Current.Y; MinSpan[2] = Enumerator.Current.Z;
                MaxSpan[0] = Enumerator.Current.X; MaxSpan[1] = Enumerator.Current.Y; MaxSpan[2] = Enumerator.Current.Z;

                while (Enumerator.MoveNext())
                {
                    CompareSpan[0] = Enumerator.Current.X; CompareSpan[1] = Enumerator.Current.Y; CompareSpan[2] = Enumerator.Current.Z;
                    _GetVectorMinMax(MinSpan, MaxSpan, CompareSpan);
                }
                Min = (MinSpan[0], MinSpan[1], MinSpan[2]);
                Max = (MaxSpan[0], MaxSpan[1], MaxSpan[2]);
            });
            return (Min, Max);
        }
        /// <summary>
        /// Gets the minimum and maximum values for each component in a vector collection.
        /// </summary>
        /// <returns>A tuple containing the Min and Max of the collection</returns>
        public static (Vector2 Min, Vector2 Max) GetMinMax(IList<Vector2> Values)
        {
            Vector2 Min = Vector2.Zero, Max = Vector2.Zero;
            // Six floats hold three 2-float spans at offsets 0, 2 and 4.
            MicrosoftMemory.RentBuffer<float>(6, (Pool) =>
            {
                var MinSpan = new Span<float>(Pool, 0, 2);
                var MaxSpan = new Span<float>(Pool, 2, 2);
                var CompareSpan = new Span<float>(Pool, 4, 2);
                MinSpan[0] = Values[0].X; MinSpan[1] = Values[0].Y;
                MaxSpan[0] = Values[0].X; MaxSpan[1] = Values[0].Y;

                // Example: (4,1), (2,3), (5,0) gives Min (2,0) and Max (5,3).
                for (int ij = 1; ij < Values.Count; ij++)
                {
                    CompareSpan[0] = Values[ij].X; CompareSpan[1] = Values[ij].Y;
                    _GetVectorMinMax(MinSpan, MaxSpan, CompareSpan);
                }
                Min = new Vector2(MinSpan[0], MinSpan[1]);
                Max = new Vector2(MaxSpan[0], MaxSpan[1]);
            });
            return (Min, Max);
        }
        /// <summary>
        /// Gets the minimum and maximum values for each component in a vector collection.
        /// </summary>
        /// <returns>A tuple containing the Min and Max of the collection</returns>
        public static ((float X, float Y) Min, (float X, float Y) Max) GetMinMax(IEnumerable<(float X, float Y)> Values)
        {
            (float X, float Y) Min = default, Max = default;
            var Enumerator = _GetEnumerator(Values, "GetMinMax");
            MicrosoftMemory.RentBuffer<float>(6, (Pool) =>
            {
                var MinSpan = new Span<float>(Pool, 0, 2);
                var MaxSpan = new Span<float>(Pool, 2, 2);
                var CompareSpan = new Span<float>(Pool, 4, 2);
                MinSpan[0] = Enumerator.Current.X; MinSpan[1] = Enumerator.Current.Y;
                MaxSpan[0] = Enumerator.Current.X; MaxSpan[1] = Enumerator.Current.Y;

                while (Enumerator.MoveNext())
                {
                    CompareSpan[0] = Enumerator.Current.X; CompareSpan[1] = Enumerator.Current.Y;
                    _GetVectorMinMax(MinSpan, MaxSpan, CompareSpan);
                }
                Min = (MinSpan[0], MinSpan[1]);
                Max = (MaxSpan[0], MaxSpan[1]);
            });
            return (Min, Max);
        }
        #endregion
    }
    
}
