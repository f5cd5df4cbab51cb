/*
 * Writes PaddingValue bytes at the stream's current position until its length is a multiple of
 * Boundary.
 */
using System;
using GarsaNo.Utilities;
using System.Runtime.CompilerServices;
using GarsaNo.Extensions.System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace GarsaNo.Extensions.System.IO
{
    public static class StreamExtensions
    {
        public static void AlignToBoundary<T>([NotNull] this T This, UInt32 Boundary = 4, Byte PaddingValue = 0)
            where T : Stream
        {
			ThrowHelper.AssertArgumentNotNull(This);
			// Length 10 with boundary 4 gives (4 - 2) % 4 = 2 bytes, an aligned length gives 4 % 4
			// = 0, and boundary 0 writes nothing.
			var Padding = Boundary > 0 
				? (Boundary - (UInt32)(This.Length % Boundary)) % Boundary 
				: 0;
			if (Padding > 0)
			{
				var PaddingData = new byte[Padding].Zero(PaddingValue);
				This.Write(PaddingData, 0, PaddingData.Length);
			}
		}
    }
}
