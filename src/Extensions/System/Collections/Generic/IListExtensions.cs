/*
 * Splits a list into arrays of ChunkLength items, with the last one holding whatever remains.
 */
using GarsaNo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace GarsaNo.Extensions.System.Collections.Generic
{
    public static class IListExtensions
    {
        #region  Has

        public static IReadOnlyList<T[]> Chunk<T>([NotNull] this IList<T> This, int ChunkLength)
        {
            // A null list gives no chunks instead of throwing.
            if (This == null) {
                return Array.Empty<T[]>();
            }

            ChunkLength.CheckRangeThrow(Low:0,High:int.MaxValue,Source:"Chunk");//throws ArgumentOutOfRangeException

            // A remainder adds one chunk: Count 10 and ChunkLength 4 give 10 % 4 = 2, so 10 / 4 +
            // 1 = 3 chunks of 4, 4 and 2 items.
            int Chunks = Convert.ToSingle(This.Count) % Convert.ToSingle(ChunkLength) > 0 ?  (This.Count / ChunkLength) + 1 : This.Count / ChunkLength;
            var Result = new T[Chunks][];

            for (int i = 0; i < Chunks; i++)
            {
                Result[i] = This.Skip(i * ChunkLength).Take(ChunkLength).ToArray();
            }

            return Result;
        }
        #endregion
    }
}
