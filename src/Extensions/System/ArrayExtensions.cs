/*
 * Fills an array in place with one value and returns the same array for chaining; the default
 * value takes the Array.Clear path, and any other value takes a per-element loop.
 */
using System;
using GarsaNo.Utilities;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace GarsaNo.Extensions.System 
{
    public static class ArrayExtensions 
    {

        public static T[] Zero<T>([NotNull] this T[] This, T Value = default)
        {
            ThrowHelper.AssertArgumentNotNull(This);
            if (EqualityComparer<T>.Default.Equals(Value, default(T)))
                Array.Clear(This, 0, This.Length);
            else
                for (var i = 0; i < This.Length; ++i)
                    This[i] = Value;
            return This;
        }
    }
}
